using UnityEngine;

/// <summary>
/// Puts controllers on views and hands them back: the controller of a view is the object its
/// LSharpBehavior builds from the class named on it (see LSharpBehavior).
/// </summary>
public static class BaseBehavior
{
    /// <summary>
    /// Names the controller class on the view's LSharpBehavior (adding one if the view has none) and
    /// builds the controller.
    /// </summary>
    public static LSharpBehavior Create(GameObject go, string className)
    {
        LSharpBehavior behavior = GetBehavior(go);
        if (behavior.className != className)
        {
            behavior.className = className;
            behavior.SetController(null);
        }
        behavior.GetController();
        return behavior;
    }

    /// <summary>
    /// Makes an existing object the controller of the view.
    /// </summary>
    public static LSharpBehavior Create(GameObject go, object controller)
    {
        LSharpBehavior behavior = GetBehavior(go);
        behavior.SetController(controller);
        return behavior;
    }

    private static LSharpBehavior GetBehavior(GameObject go)
    {
        LSharpBehavior behavior = go.GetComponent<LSharpBehavior>();
        if (behavior == null)
        {
            behavior = go.AddComponent<LSharpBehavior>();
        }
        return behavior;
    }

    /// <summary>
    /// The controller of type T among the view's LSharpBehaviors, or null.
    /// </summary>
    public static T GetControllerObj<T>(this GameObject go) where T : class
    {
        foreach (LSharpBehavior behavior in go.GetComponents<LSharpBehavior>())
        {
            T controller = behavior.GetController() as T;
            if (controller != null)
            {
                return controller;
            }
        }
        return null;
    }
}
