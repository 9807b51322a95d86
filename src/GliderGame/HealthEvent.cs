/*
 * Game event asking listeners to restore the given amount of health.
 */
using UnityEngine;

namespace GliderGame
{
	public class HealthEvent : GameEvent
	{
		public int healthToRestore;

		public HealthEvent(int healthToHeal)
		{
			healthToRestore = healthToHeal;
		}
	}
}
