/*
 * Attaches a component to a game object that calls a given delegate when the object is destroyed.
 * Create adds the component and registers the delegate on it.
 */
using UnityEngine;

public class GoDestroy : MonoBehaviour 
{
    SystemDelegate.VoidDelegate mDestroyDel;

    public static GoDestroy Create(GameObject holder,SystemDelegate.VoidDelegate destroyDel)
    {
        GoDestroy go = holder.AddComponent<GoDestroy>();
        go.Init(destroyDel);
        return go;
    }
    // Use this for initialization
    void Init(SystemDelegate.VoidDelegate initDel)
    {
        mDestroyDel += initDel;
        
    }
    public void OnDestroy()
    {
        if (mDestroyDel != null)
        {
            mDestroyDel();
        }
    }

}
