using UnityEngine;

/// <summary>
/// Holds the game's time scale for its owner while it lives; FreeLock or destroying it lets go.
/// </summary>
public class TimeLockBehaviour : MonoBehaviour
{
    private TimePriority priority;
    private float scale = 1f;
    private bool held;

    public TimePriority Priority
    {
        get { return priority; }
    }

    public float Scale
    {
        get { return scale; }
    }

    /// <summary>
    /// Takes a lock on the owner's object, starting at the current time scale.
    /// </summary>
    public static TimeLockBehaviour Create(MonoBehaviour owner, TimePriority priority)
    {
        TimeLockBehaviour timeLock = owner.gameObject.AddComponent<TimeLockBehaviour>();
        timeLock.priority = priority;
        timeLock.scale = TimeManager.Instance.TimeScale;
        timeLock.held = true;
        TimeManager.Instance.AddLock(timeLock);
        return timeLock;
    }

    public void SetScale(float newScale)
    {
        scale = newScale;
        if (held)
        {
            TimeManager.Instance.Apply();
        }
    }

    public void FreeLock()
    {
        Release();
        Destroy(this);
    }

    private void Release()
    {
        if (held)
        {
            held = false;
            TimeManager.Instance.RemoveLock(this);
        }
    }

    private void OnDestroy()
    {
        Release();
    }
}
