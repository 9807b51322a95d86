/*
 * Loads entry into the scene's StoryDialogueManager and then starts it; finishing forwards to the
 * base, raising SequenceEndEvent.
 */
using UnityEngine;

public class SequenceShowStoryDialog : SequenceElementUserInteractionBase
{
	[SerializeField] StoryDialogueEntry entry;

	public override void OnUserInteractionFinished()
	{
		base.OnUserInteractionFinished();
	}

	public override void TriggerElement(Sequencer seq)
	{
		SceneSingleton<StoryDialogueManager>.Instance.SetEntry(entry);
		SceneSingleton<StoryDialogueManager>.Instance.StartSequence();
	}
}
