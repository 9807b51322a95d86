/*
 * Game event that carries a GliderSettings instance to its listeners.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderSettingsAddedEvent : GameEvent
	{
		public readonly GliderSettings instance;

		public GliderSettingsAddedEvent(GliderSettings instance)
		{
			this.instance = instance;
		}
	}
}
