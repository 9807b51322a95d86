/*
 * Sets the lifetime of every child trail renderer by interpolating timeRange with each fuel-set
 * event's scaled value, so trail length follows the fuel level.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderTrailsToSpeed : MonoBehaviour
	{
		private TrailRenderer[] trails;
		[SerializeField]
		private FloatRange timeRange = new FloatRange(0f, 1f);

		void Awake()
		{
			trails = GetComponentsInChildren<TrailRenderer>();
			EventListener.Add<PlayerFuelSetEvent>(gameObject, HandleFuelSet);
		}

		private void HandleFuelSet(PlayerFuelSetEvent evt)
		{
			float trailTime = timeRange.Lerp(evt.scaledValue);
			for(int i = 0; i < trails.Length; i++)
			{
				trails[i].time = trailTime;
			}
		}
	}
}
