/*
 * Pauses the sequencer, raises an EndingLevelEvent, polls ShouldWait once per frame until false,
 * then resumes the sequencer.
 */
using UnityEngine;
using System.Collections;

public class SequenceEndingLevelEvent : SequenceElementBase
{
	public override void TriggerElement(Sequencer seq)
	{
		StartCoroutine(SendEventRoutine(seq));
	}

	IEnumerator SendEventRoutine(Sequencer seq)
	{
		seq.Pause();

		var eolEvt = new EndingLevelEvent(); 
		EventsManager.Raise(eolEvt);

		//Wait for event to end.
		while(eolEvt.ShouldWait()) {
			yield return null;
		}

		seq.Resume();
	}

}
