using System;
using System.Collections.Generic;

/// <summary>
/// Global event bus keyed by string: listeners register for an event name and DispatchEvent calls
/// every listener registered for that name.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<string, List<Action>> s_listeners = new Dictionary<string, List<Action>>();

    public static void AddListener(string eventType, Action handler)
    {
        if (handler == null)
        {
            return;
        }
        List<Action> list;
        if (!s_listeners.TryGetValue(eventType, out list))
        {
            list = new List<Action>();
            s_listeners[eventType] = list;
        }
        list.Add(handler);
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        List<Action> list;
        if (handler == null || !s_listeners.TryGetValue(eventType, out list))
        {
            return;
        }
        list.Remove(handler);
        if (list.Count == 0)
        {
            s_listeners.Remove(eventType);
        }
    }

    public static void DispatchEvent(string eventType)
    {
        List<Action> list;
        if (!s_listeners.TryGetValue(eventType, out list))
        {
            return;
        }
        // A copy is walked, so a listener may add or remove listeners (itself included) while the
        // event is being dispatched.
        Action[] snapshot = list.ToArray();
        foreach (Action handler in snapshot)
        {
            // A listener whose object was destroyed without unregistering is dropped.
            UnityEngine.Object owner = handler.Target as UnityEngine.Object;
            if (handler.Target is UnityEngine.Object && owner == null)
            {
                list.Remove(handler);
                continue;
            }
            handler();
        }
    }
}
