using UnityEngine;
using System;

/// <summary>
/// Sequence element that sends out any Events defined.
/// </summary>
[AddComponentMenu("Sequence/Elements/Sequence Event")]
public class SequenceEvent : SequenceElementBase
{
	[SerializeField] public string gameEventString;

	public override void TriggerElement(Sequencer seq)
	{
		var type = Type.GetType(gameEventString);
		var gameEvent = Activator.CreateInstance(type) as GameEvent;
		EventsManager.Raise(gameEvent);
	}
}
