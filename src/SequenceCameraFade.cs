/*
 * Sequence element that fades the scene's VRCameraFade either to clear or to the chosen color over
 * duration.
 */
using UnityEngine;

public class SequenceCameraFade : SequenceElementBase
{
	[SerializeField] bool toClear;
	[SerializeField] Color color = Color.black;
	[SerializeField] float duration = 2f;

	public override void TriggerElement(Sequencer seq)
	{
		if(toClear) {
			SceneSingleton<VRCameraFade>.Instance.FadeToClear(duration , false);
		}
		else {
			SceneSingleton<VRCameraFade>.Instance.FadeToColor(duration , false , color);
		}
	}
}
