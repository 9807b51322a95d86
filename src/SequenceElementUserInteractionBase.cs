/*
 * Trigger does nothing here; OnUserInteractionFinished raises SequenceEndEvent once an interaction
 * is over.
 */
using UnityEngine;


public class SequenceElementUserInteractionBase : SequenceElementBase
{
	public virtual void OnUserInteractionFinished()
	{
		EventsManager.Raise(new SequenceEndEvent());
	}

	public override void TriggerElement(Sequencer seq)
	{
	}
}
