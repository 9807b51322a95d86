/*
 * Sequence element that fires an Animator trigger; a missing Animator logs an error and pauses the
 * editor.
 */
using UnityEngine;

public class SequenceAnimatorTrigger : SequenceElementBase
{
	[SerializeField] public Animator anim;
	[SerializeField] string trigger;


	public override void TriggerElement(Sequencer seq)
	{
		if(anim == null) {
			Debug.LogError("Field anim needs to be set" , this);
			Debug.Break();
			return;
		}

		anim.SetTrigger(trigger);
	}

}
