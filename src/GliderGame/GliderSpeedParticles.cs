/*
 * Pauses the particle system when an out-of-fuel event arrives and resumes it when fuel is
 * collected afterwards.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderSpeedParticles : MonoBehaviour
	{
		private ParticleSystem particleSystem_;
		private bool outOfFuel = false;

		void Awake()
		{
			particleSystem_ = GetComponent<ParticleSystem>();

			EventListener.Add<GliderOutOfFuelEvent>(gameObject, HandleOutOfFuel);
			EventListener.Add<CollectedFuelEvent>(gameObject, HandleCollectedFuel);
		}

		private void HandleOutOfFuel(GliderOutOfFuelEvent evt)
		{
			outOfFuel = true;
			particleSystem_.Pause();
		}

		private void HandleCollectedFuel(CollectedFuelEvent evt)
		{
			// The flag limits Play to the case after a pause, so fuel collected while still
			// fuelled leaves the particles untouched.
			if (outOfFuel)
				particleSystem_.Play();

			outOfFuel = false;
		}
	}
}
