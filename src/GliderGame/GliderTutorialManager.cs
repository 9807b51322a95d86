using System;
using System.Collections;
using UnityEngine;

namespace GliderGame
{
	/// <summary>
	/// Takes the tutorial timer's requests in order: ShowTutorialDialog shows the next dialog (unless its
	/// entry can no longer be shown), WaitForTutorialActionEvent runs the next wait step (kept disabled in
	/// the scene, so it does not start on its own) while the timer waits.
	/// </summary>
	public class GliderTutorialManager : MonoBehaviour
	{
		[Serializable]
		public class Dialog
		{
			public GliderTutorialEntry entry;
			[Term] public string term;
			[Term] public string titleTerm;
			public Sprite image;
		}

		[SerializeField] private GliderTutorialTimer timer;
		[SerializeField] private Dialog[] dialogs;
		[SerializeField] private TutorialWaitForActionBehaviour[] actions;

		private int nextDialog;
		private int nextAction;

		private void Awake()
		{
			EventListener.Add<ShowTutorialDialog>(gameObject, HandleShowDialog);
			EventListener.Add<WaitForTutorialActionEvent>(gameObject, HandleWaitForAction);
		}

		private void HandleShowDialog(ShowTutorialDialog evt)
		{
			Dialog dialog = dialogs[nextDialog++];
			if (dialog.entry.CanBeShown())
			{
				TutorialUI.Instance.Show(dialog.term, dialog.image, null, null, FindObjectOfType<GvrHead>().transform, dialog.titleTerm);
			}
		}

		private void HandleWaitForAction(WaitForTutorialActionEvent evt)
		{
			timer.SetPauseTimer(true);
			StartCoroutine(WaitForActionRoutine(actions[nextAction++]));
		}

		private IEnumerator WaitForActionRoutine(TutorialWaitForActionBehaviour action)
		{
			yield return StartCoroutine(action.Run());
			timer.SetPauseTimer(false);
		}
	}
}
