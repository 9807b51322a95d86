/*
 * Game event naming the GliderTarget that has just been activated.
 */
using UnityEngine;


namespace GliderGame
{
	public class GliderTargetActivatedEvent : GameEvent
	{
		public readonly GliderTarget target;
		public GliderTargetActivatedEvent(GliderTarget target)
		{
			this.target = target;
		}
	}
}
