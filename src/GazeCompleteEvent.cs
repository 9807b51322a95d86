using UnityEngine;

/// <summary>
/// Raised when the gaze has rested on an object for the full dwell time and clicked it.
/// </summary>
public class GazeCompleteEvent : GameEvent
{
    public readonly Transform transform;
    public readonly GameObject gameObject;

    public GazeCompleteEvent(GameObject target)
    {
        gameObject = target;
        transform = target.transform;
    }
}
