using System;
using System.Collections.Generic;

/// <summary>
/// Sends game events to their listeners, synchronously, on the event's runtime type. Listeners may
/// be added or removed while an event is being sent, and a raise may happen inside another one.
/// A listener whose object has been destroyed is dropped instead of called.
/// </summary>
public static class EventsManager
{
    private static readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

    public static void AddListener<T>(Action<T> listener) where T : GameEvent
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(typeof(T), out list))
        {
            list = new List<Delegate>();
            listeners[typeof(T)] = list;
        }
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    public static void RemoveListener<T>(Action<T> listener) where T : GameEvent
    {
        List<Delegate> list;
        if (listeners.TryGetValue(typeof(T), out list))
        {
            list.Remove(listener);
        }
    }

    public static void Raise<T>(T gameEvent) where T : GameEvent
    {
        Raise((GameEvent)gameEvent);
    }

    public static void Raise(GameEvent gameEvent)
    {
        List<Delegate> list;
        if (gameEvent == null || !listeners.TryGetValue(gameEvent.GetType(), out list))
        {
            return;
        }

        foreach (Delegate listener in list.ToArray())
        {
            if (!list.Contains(listener))
            {
                continue;
            }
            UnityEngine.Object owner = listener.Target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                list.Remove(listener);
                continue;
            }
            listener.DynamicInvoke(gameEvent);
        }
    }
}
