/*
 * Base for hero UI controllers: Awake caches the UIComponent on the same object, and OnClose ends
 * it.
 */
using UnityEngine;

public class HeroBaseController : MonoBehaviour
{
    protected UIComponent root_;
    public HeroBaseController()
    {

    }

    void Awake()
    {
        root_ = gameObject.GetComponent<UIComponent>();
	}

    /// <summary>
    /// Overrides should call the base method so that End still runs on the cached component.
    /// </summary>
    public virtual void OnClose()
    {
        root_.End();
    }
}
