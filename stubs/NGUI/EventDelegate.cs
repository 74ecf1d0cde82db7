// Stand-in for NGUI's EventDelegate: a callback kept in the lists of buttons and tweens. One set in
// a view names its target component and the method to call on it.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;

    [System.NonSerialized]
    Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback == null && target != null && !string.IsNullOrEmpty(methodName))
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (method != null) mCallback = (Callback)method.CreateDelegate(typeof(Callback), target);
        }
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    // Runs over a copy, so callbacks may change the list.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
