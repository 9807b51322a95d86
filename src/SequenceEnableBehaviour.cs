/*
 * Sets the chosen Behaviour's enabled flag to setEnabledTo when triggered.
 */
using UnityEngine;

public class SequenceEnableBehaviour : SequenceElementBase
{
	[SerializeField] Behaviour behaviour;
	[SerializeField] bool setEnabledTo;

	public override void TriggerElement(Sequencer seq)
	{
		behaviour.enabled = setEnabledTo;
	}
}
