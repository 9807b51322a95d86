/*
 * Plays the ParticleSystem on this GameObject, looking it up on every trigger.
 */
using UnityEngine;

[AddComponentMenu("Sequence/Elements/Play Particle System")]
public class SequenceParticleSystem : SequenceElementBase
{
	public override void TriggerElement(Sequencer seq)
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		ps.Play();
	}
}
