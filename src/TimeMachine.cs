/*
 * Time-slowing special power. Execute takes a special-priority time lock and eases the time scale
 * toward GlobalValues.gameSpeed; Stop eases back to 1 and frees the lock. Each call stops any
 * running easing first, so the newest target wins.
 */
using UnityEngine;
using System.Collections;

public class TimeMachine : SpecialPowerBase
{
    TimeLockBehaviour timeLock = null;

	public override void Execute ()
	{
		Debug.Log ("TimeMachine.Execute()");
        timeLock = TimeLockBehaviour.Create(this, TimePriority.SPECIAL);
        StopAllCoroutines();
        StartCoroutine(SetTimeScale(SceneSingleton<GlobalValues>.Instance.gameSpeed));
	}
    IEnumerator SetTimeScale(float newValue, bool clearLock=false)
    {
        float speed = 0f;

        float scale = Singleton<TimeManager>.Instance.TimeScale;
        // Stops once within 0.01 of the target, leaving the lock at that last value: easing from 1
        // toward 0.5 ends at 0.51 or just below.
        while (Mathf.Abs(scale - newValue) > 0.01f)
        {
            scale = Mathf.SmoothDamp(scale, newValue, ref speed, 1f);
            timeLock.SetScale(scale);
            yield return null;
        }
        if (clearLock && timeLock != null)
        {
            timeLock.FreeLock();
            timeLock = null;
        }
    }
    public void Stop()
    {
        StopAllCoroutines();
        StartCoroutine(SetTimeScale(1f, true));
    }
}
