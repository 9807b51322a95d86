using System;
using UnityEngine;

/// <summary>
/// Listens to one game event for as long as its owner lives: the component subscribes when added
/// and unsubscribes when destroyed, with its game object or on its own.
/// </summary>
public class EventListener : MonoBehaviour
{
    private Action unsubscribe;

    public static EventListener Add<T>(GameObject owner, Action<T> listener) where T : GameEvent
    {
        EventListener eventListener = owner.AddComponent<EventListener>();
        EventsManager.AddListener(listener);
        eventListener.unsubscribe = () => EventsManager.RemoveListener(listener);
        return eventListener;
    }

    private void OnDestroy()
    {
        if (unsubscribe != null)
        {
            unsubscribe();
            unsubscribe = null;
        }
    }
}
