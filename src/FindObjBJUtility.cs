using UnityEngine;

public static class FindObjBJUtility
{
    /// <summary>
    /// Where panels hang: the UI anchor.
    /// </summary>
    public static GameObject panelParent
    {
        get { return UIManager.GetInstance().GetUIAnchor(); }
    }

    /// <summary>
    /// The first object of that name under root, at any depth, active or not.
    /// </summary>
    public static GameObject FindChild(GameObject root, string name)
    {
        foreach (Transform child in root.transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = FindChild(child.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Hangs go under parent keeping its own local position, rotation and scale.
    /// </summary>
    public static void SetObjParent(GameObject go, GameObject parent)
    {
        NGUIUtility.ResetObjPos(go, parent);
    }
}
