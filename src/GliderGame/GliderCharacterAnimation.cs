/*
 * Offers a CollectedFuelEvent handler whose body performs no action.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderCharacterAnimation : MonoBehaviour
	{
		public void OnRingFlownThrough(CollectedFuelEvent fuelEvent)
		{
		}
	}
}
