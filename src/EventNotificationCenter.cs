/*
 * Routes named events to listeners held as one combined delegate per name. AddListener and
 * RemoveListener go through Add and Remove, which keep the delegate type of each name fixed.
 * Broadcast looks up the combined delegate with Find and calls it with its arguments. The single
 * instance is made on first use of GetInstance and shared by all callers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named events with up to three arguments. A listener gets an event only when its argument
/// types are the ones the event is broadcast with; each event name keeps one set of types.
/// </summary>
public class EventNotificationCenter
{
    public delegate void Callback();
    public delegate void Callback<T>(T arg1);
    public delegate void Callback<T, U>(T arg1, U arg2);
    public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

    private static EventNotificationCenter instance_;
    /// <summary>
    /// Each value is a multicast delegate of one Callback type; a name has no entry once its last
    /// listener is removed.
    /// </summary>
    private Dictionary<string, Delegate> listeners_ = new Dictionary<string, Delegate>();

    public static EventNotificationCenter GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new EventNotificationCenter();
        }
        return instance_;
    }

    public void AddListener(string eventName, Callback handler) { Add(eventName, handler); }
    public void AddListener<T>(string eventName, Callback<T> handler) { Add(eventName, handler); }
    public void AddListener<T, U>(string eventName, Callback<T, U> handler) { Add(eventName, handler); }
    public void AddListener<T, U, V>(string eventName, Callback<T, U, V> handler) { Add(eventName, handler); }

    public void RemoveListener(string eventName, Callback handler) { Remove(eventName, handler); }
    public void RemoveListener<T>(string eventName, Callback<T> handler) { Remove(eventName, handler); }
    public void RemoveListener<T, U>(string eventName, Callback<T, U> handler) { Remove(eventName, handler); }
    public void RemoveListener<T, U, V>(string eventName, Callback<T, U, V> handler) { Remove(eventName, handler); }

    public void Broadcast(string eventName)
    {
        Callback handler = Find<Callback>(eventName);
        // Broadcasting a name with no listeners does nothing.
        if (handler != null)
        {
            handler();
        }
    }

    public void Broadcast<T>(string eventName, T arg1)
    {
        Callback<T> handler = Find<Callback<T>>(eventName);
        if (handler != null)
        {
            handler(arg1);
        }
    }

    public void Broadcast<T, U>(string eventName, T arg1, U arg2)
    {
        Callback<T, U> handler = Find<Callback<T, U>>(eventName);
        if (handler != null)
        {
            handler(arg1, arg2);
        }
    }

    public void Broadcast<T, U, V>(string eventName, T arg1, U arg2, V arg3)
    {
        Callback<T, U, V> handler = Find<Callback<T, U, V>>(eventName);
        if (handler != null)
        {
            handler(arg1, arg2, arg3);
        }
    }

    private void Add(string eventName, Delegate handler)
    {
        Delegate current;
        // A missing name leaves current null, and Delegate.Combine with null returns the handler
        // itself.
        listeners_.TryGetValue(eventName, out current);
        // A second type is refused: adding a Callback<int> to a name that already has
        // Callback<string> listeners throws.
        if (current != null && current.GetType() != handler.GetType())
        {
            throw new ArgumentException("Event " + eventName + " has listeners of type " + current.GetType() + ", not " + handler.GetType());
        }
        // The same handler added twice is called twice per broadcast.
        listeners_[eventName] = Delegate.Combine(current, handler);
    }

    private void Remove(string eventName, Delegate handler)
    {
        Delegate current;
        // Removing from an unknown name, or with a different delegate type, is silently ignored.
        if (!listeners_.TryGetValue(eventName, out current) || current.GetType() != handler.GetType())
        {
            return;
        }
        // Delegate.Remove takes out one copy, the last one added, and returns null when nothing is
        // left.
        current = Delegate.Remove(current, handler);
        if (current == null)
        {
            // Dropping the empty entry lets the name later take listeners of another type.
            listeners_.Remove(eventName);
        }
        else
        {
            listeners_[eventName] = current;
        }
    }

    // A broadcast whose argument types differ from the listeners' is logged and not delivered.
    private T Find<T>(string eventName) where T : class
    {
        Delegate current;
        if (!listeners_.TryGetValue(eventName, out current))
        {
            return null;
        }
        T handler = current as T;
        if (handler == null)
        {
            BJDebug.LogError("Event " + eventName + " is broadcast as " + typeof(T) + " but its listeners are " + current.GetType());
        }
        return handler;
    }
}
