/*
 * Fires a list of tutorial entries in order, each once its scheduled time has passed and the
 * glider has flown far enough along z from where it started. Start runs the sequence only when the
 * serialized level number matches the current level; otherwise the object destroys itself. For
 * each entry the coroutine waits for one of two things. It waits for the time gap since the
 * previous entry, or, while a pause set through SetPauseTimer is on, for that pause to end. It
 * then waits for the distance and raises a dialog or action event.
 */
using System.Collections;
using UnityEngine;

namespace GliderGame
{
	public class GliderTutorialTimer : MonoBehaviour
	{
		[SerializeField]
		protected GliderTutorialEntry[] tutorialEntries;

		[SerializeField]
		protected int currentIndex;

		protected float startZ;

		protected Transform glider;

		protected bool pauseTimerForEvent;

        [SerializeField]
        protected int levelNumber;

		private float maxPauseTime;

		private void Start()
		{
			if (levelNumber == Singleton<LevelNumberManager>.Instance.GetLevelNumber())
			{
				StartCoroutine(NextItemRoutine());
				glider = ServiceLocator.Main.GetService<GliderFollower>().transform;
				startZ = glider.position.z;
			}
			else
			{
				Destroy(gameObject);
			}
		}

		public virtual IEnumerator NextItemRoutine()
		{
			float lastTime = 0;
			float distance = 0;
			while (currentIndex < tutorialEntries.Length)
			{
				float timer = 0;
				float maxWaitTime = maxPauseTime;
				if (pauseTimerForEvent)
				{
					while (pauseTimerForEvent)
					{
						timer += Time.deltaTime;
						yield return 0;
					}
				}
				else
				{		
						yield return new WaitForSeconds(tutorialEntries[currentIndex].time - lastTime);					
						maxWaitTime = 0;
				}

				distance = Mathf.Abs(glider.position.z - startZ);
				while (distance < tutorialEntries[currentIndex].minDistanceFromStart)
				{
					yield return 0;
					distance = Mathf.Abs(glider.position.z - startZ);
				}

				ExecuteItem(tutorialEntries[currentIndex]);
				// After a timed wait, maxWaitTime and timer are both 0, so lastTime becomes the
				// entry's time. After a pause, it subtracts the unused part of the maximum pause.
				// Example: an entry at 10, a max pause of 5 and an actual pause of 3 give lastTime
				// 8, so an entry at 15 then waits 7 seconds.
				lastTime = tutorialEntries[currentIndex].time - (maxWaitTime - timer);
				currentIndex++;
			}
		}

		protected void ExecuteItem(GliderTutorialEntry entry)
		{
			switch (entry.entryType)
			{
				case GliderTutorialEntry.TutorialEntryType.DIALOG:
					EventsManager.Raise(new ShowTutorialDialog());
					break;
				case GliderTutorialEntry.TutorialEntryType.EVENT:
					EventsManager.Raise(new WaitForTutorialActionEvent());
					break;
			}
		}

		public void SetPauseTimer(bool pause)
		{
			pauseTimerForEvent= pause;
		}

		public void SetMaxPauseTime(float pauseTime)
		{
			maxPauseTime = pauseTime;
		}
	}
}
