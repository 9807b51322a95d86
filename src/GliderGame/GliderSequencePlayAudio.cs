/*
 * Sequence step that plays its configured sound effect at this object's position when triggered.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderSequencePlayAudio : SequenceElementBase
	{
		[SerializeField] private GliderAudioManager.SFX_TYPE type;

		public override void TriggerElement(Sequencer seq)
		{
			SceneSingleton<GliderAudioManager>.Instance.PlaySFX(type, transform);
		}
	}
}
