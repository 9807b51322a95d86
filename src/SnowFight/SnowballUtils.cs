using UnityEngine;

namespace SnowFight
{
    public static class SnowballUtils
    {
        /// <summary>
        /// The lower launch angle, in radians, that sends a ball at speed v from one point to
        /// another under gravity; NaN when the target is out of reach at that speed.
        /// </summary>
        public static float GetLowAngle(float v, Vector3 from, Vector3 to)
        {
            float g = -Physics.gravity.y;
            Vector3 delta = to - from;
            float y = delta.y;
            delta.y = 0f;
            float x = delta.magnitude;
            float v2 = v * v;
            float root = v2 * v2 - g * (g * x * x + 2f * y * v2);
            if (root < 0f)
            {
                return float.NaN;
            }
            return Mathf.Atan2(v2 - Mathf.Sqrt(root), g * x);
        }
    }
}
