/*
 * Eases the time scale from its current TimeManager value to targetTime over duration through a
 * VFX-priority TimeLockBehaviour, then frees the lock one frame after the final value.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Sequence/Elements/Set Time")]
public class SequenceSetTime : SequenceElementBase
{
	[SerializeField] float targetTime;
	[SerializeField] float duration;

	TimeLockBehaviour timeLock;

	public override void TriggerElement(Sequencer seq)
	{
		StartCoroutine(SetTimeRoutine());
	}

	IEnumerator SetTimeRoutine()
	{
		timeLock = TimeLockBehaviour.Create(this, TimePriority.VFX);

		float timer = 0;
		float startTime = Singleton<TimeManager>.Instance.TimeScale;
		while(timer < duration) {
			// Example: start 1, target 0, duration 2 and timer 0.5 give 0.75.
			float t = Mathf.Lerp(startTime , targetTime , timer / duration);
			timeLock.SetScale(t);
			timer += Singleton<Timer>.Instance.deltaTime;
			yield return null;
		}

		timeLock.SetScale(targetTime);
		yield return null;

		timeLock.FreeLock();

		Debug.Log("Finished setting time");
	}

}
