using FluffyUnderware.Curvy.Controllers;
using UnityEngine;

/// <summary>
/// Sequence element that starts a spline controller moving along its path.
/// </summary>
[AddComponentMenu("Sequence/Elements/Spline Play")]
public class SequenceSplinePlay : SequenceElementBase
{
	[SerializeField] SplineController controller;

	public override void TriggerElement(Sequencer seq)
	{
		controller.Play();
	}
}
