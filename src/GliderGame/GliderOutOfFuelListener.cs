/*
 * Plays the out-of-fuel sound effect and voice line at this object's position whenever a fuel-set
 * event reports a new value of zero or less. It unsubscribes when destroyed.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderOutOfFuelListener: MonoBehaviour
	{
		void Awake()
		{
			EventsManager.AddListener<PlayerFuelSetEvent>(PlayerFuelEvent);
		}

		private void PlayerFuelEvent(PlayerFuelSetEvent evt)
		{
			if(evt.newValue <= 0f)
			{
				SceneSingleton<GliderAudioManager>.Instance.PlaySFX(GliderAudioManager.SFX_TYPE.OUT_OF_FUEL, transform);
				SceneSingleton<GliderAudioManager>.Instance.PlaySFX(GliderAudioManager.SFX_TYPE.OUT_OF_FUEL_VO, transform);
			}

		}

		void OnDestroy()
		{
			EventsManager.RemoveListener<PlayerFuelSetEvent>(PlayerFuelEvent);
		}


	}
}
