using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets the game's time scale from the time locks: the one of highest priority wins (the newest
/// among equals); with none, time runs at 1.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
    private readonly List<TimeLockBehaviour> locks = new List<TimeLockBehaviour>();

    public float TimeScale
    {
        get { return Time.timeScale; }
    }

    public void AddLock(TimeLockBehaviour timeLock)
    {
        if (!locks.Contains(timeLock))
        {
            locks.Add(timeLock);
        }
        Apply();
    }

    public void RemoveLock(TimeLockBehaviour timeLock)
    {
        locks.Remove(timeLock);
        Apply();
    }

    public void Apply()
    {
        locks.RemoveAll(l => l == null);
        TimeLockBehaviour top = null;
        foreach (TimeLockBehaviour timeLock in locks)
        {
            if (top == null || timeLock.Priority >= top.Priority)
            {
                top = timeLock;
            }
        }
        Time.timeScale = top == null ? 1f : top.Scale;
    }
}
