/*
 * Abstract sequence step; TriggerElement receives the Sequencer, letting steps pause it.
 */
using UnityEngine;

public abstract class SequenceElementBase : MonoBehaviour
{
	public abstract void TriggerElement(Sequencer seq);
}
