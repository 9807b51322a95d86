/*
 * Sets the Reveal trigger on the assigned large crystal's Animator when TriggerCrystal is called.
 */
using UnityEngine;

public class IceCrystalSpriteAnimationCallback : MonoBehaviour 
{
	[HideInInspector]
	public Animator largeCrystal;

	public void TriggerCrystal()
	{
		largeCrystal.SetTrigger("Reveal");
	}
}
