/*
 * Serializable bundle of glider tuning values: height and horizontal bounds for the target and the
 * head, flight force range, initial speed, whether fuel is used, and pickup scale.
 */
using UnityEngine;

namespace GliderGame
{
	[System.Serializable]
	public class GliderSettings
	{
		public float minTargetHeight;
		public float maxTargetHeight;
		public float minHeadHeight;
		public float maxHeadHeight;
		public float leftBound;
		public float rightBound;
		public float leftHeadBound;
		public float rightHeadBound;

		public FloatRange flightForceRange = new FloatRange(0f, 100f);
		public float initialSpeed = 100f;

		public bool useFuel;

		public float pickupScale;
	}
}
