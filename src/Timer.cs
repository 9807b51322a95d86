using System.Collections;
using UnityEngine;

/// <summary>
/// Time that runs whatever the time scale: for pause screens and waits while time is held.
/// </summary>
public class Timer : Singleton<Timer>
{
    public float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }

    public IEnumerator TimeScaleIndependentWaitForSeconds(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
    }
}
