/*
 * When the finished level transition event arrives, destroys one of two preset objects, chosen by
 * the second character of the new scene name. This component is then removed one frame later.
 */
using System.Collections;
using UnityEngine;

namespace GliderGame
{
	public class TrioSelector : MonoBehaviour
	{
		[SerializeField] private GameObject withoutJake;
		[SerializeField] private GameObject withJake;

		void Awake()
		{
			EventsManager.AddListener<FinishedLevelTransitionEvent>(HandleLevelTransitionEvent);
		}

		private void OnDestroy()
		{
			EventsManager.RemoveListener<FinishedLevelTransitionEvent>(HandleLevelTransitionEvent);
		}

		private void HandleLevelTransitionEvent(FinishedLevelTransitionEvent evt)
		{
			// Index 1 requires the new scene name to have at least two characters.
			if(evt.newSceneName[1] == 'T')
				Destroy(withJake);
			else
				Destroy(withoutJake);

			StartCoroutine(DoDestroyRoutine());

		}

		private IEnumerator DoDestroyRoutine()
		{
			yield return null;
			Destroy(this);

		}
	}
}
