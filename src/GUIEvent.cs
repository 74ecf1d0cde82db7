/*
 * Keeps named events, each mapping listener IDs to callbacks, and fires every callback of an event
 * with the one GameObject given through SetGameObject. Listeners are added and removed by event
 * name plus ID. The constants are event names for use as keys; nothing in this class triggers them
 * itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class GUIEvent
{
    public delegate void FrameDelegate(GameObject go);

    public const string POST_INIT = "PostInit";
    public const string POST_START = "PostStart";
    public const string NEXT_FRAME = "NextFrame";
    public const string ON_RESUME = "OnResume";
    public const string END = "End";
    public const string DESTROY_IMPL = "DestroyImpl";
    public const string ON_PRE_PAGE = "OnPrePage";
    public const string ON_NEXT_PAGE = "OnNextPage";
    public const string ACTIVE_TAB = "ActiveTab";
    public const string INACTIVE_TAB = "InActiveTab";
    public const string PRE_CHANGE_TAB = "preChangeTab";

    private GameObject go_;

    /// <summary>
    /// Outer key is the event name and inner key the listener ID; an inner dictionary is created on
    /// first add and kept even after its last listener is removed.
    /// </summary>
    private Dictionary<string, Dictionary<string, FrameDelegate>> eventCache_ =
        new Dictionary<string, Dictionary<string, FrameDelegate>>();

    public GUIEvent()
    {
    }

    public void SetGameObject(GameObject go)
    {
        this.go_ = go;
    }

    public void AddEventListener(string eventName, FrameDelegate func, string ID)
    {
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }

        if (!eventCache_.ContainsKey(eventName))
        {
            eventCache_.Add(eventName, new Dictionary<string, FrameDelegate>());
        }

        // A second add under an existing ID is ignored, so the callback registered first stays.
        if (eventCache_[eventName].ContainsKey(ID))
        {
            return;
        }

        eventCache_[eventName].Add(ID, func);
    }

    public void RemoveEventListener(string eventName, string ID)
    {
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }

        if (eventCache_.ContainsKey(eventName) && eventCache_[eventName].ContainsKey(ID))
        {
            eventCache_[eventName].Remove(ID);
        }
    }

    public void RemoveAllListener()
    {
        eventCache_.Clear();
    }

    public void TrigerEvent(string eventName)
    {
        if (eventCache_.ContainsKey(eventName))
        {
            var del = eventCache_[eventName];

            if (del != null)
            {
                // Callbacks are copied out first, so a listener that adds or removes listeners of
                // this event while it runs does not break the loop.
                FrameDelegate[] arr = new FrameDelegate[del.Values.Count];

                del.Values.CopyTo(arr, 0);

                foreach (FrameDelegate c in arr)
                {
                    // go_ is null if SetGameObject was never called.
                    c(go_);
                }
            }
        }
    }
}
