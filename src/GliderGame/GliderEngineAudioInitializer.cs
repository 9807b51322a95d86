/*
 * Starts the engine loop on this object at Start. On GliderOutOfFuelEvent it pauses the engine and
 * plays the out-of-fuel sound and voice. On CollectedFuelEvent it stops the out-of-fuel sound and
 * plays the engine again. Listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderEngineAudioInitializer : MonoBehaviour 
    {
		private AudioSource source;
		private AudioSource outOfFuelSource;

        void Start()
        {
			source = SceneSingleton<GliderAudioManager>.Instance.PlaySFX(GliderAudioManager.SFX_TYPE.ENGINE_SOUND, transform);
			EventsManager.AddListener<GliderOutOfFuelEvent>(HandleOutOfFuel);
			EventsManager.AddListener<CollectedFuelEvent>(HandleCollectedFuel);
        }

		void OnDestroy()
		{
			EventsManager.RemoveListener<GliderOutOfFuelEvent>(HandleOutOfFuel);
			EventsManager.RemoveListener<CollectedFuelEvent>(HandleCollectedFuel);
		}

		void HandleOutOfFuel(GliderOutOfFuelEvent evt)
		{
			// Kept so a later fuel pickup can stop it.
			outOfFuelSource = SceneSingleton<GliderAudioManager>.Instance.PlaySFX(GliderAudioManager.SFX_TYPE.OUT_OF_FUEL, transform);
			SceneSingleton<GliderAudioManager>.Instance.PlaySFX(GliderAudioManager.SFX_TYPE.OUT_OF_FUEL_VO, transform);
			source.Pause();
		}

		void HandleCollectedFuel(CollectedFuelEvent evt)
		{
			if (outOfFuelSource != null)
			{
				outOfFuelSource.Stop();
			}

			source.Play();
		}
    }
}
