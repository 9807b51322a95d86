/*
 * Sets the target ThrowerPenguin's throw rate range to the configured minimum and maximum when the
 * modifier manager applies this modifier.
 */
using UnityEngine;

namespace SnowFight
{
    public class ThrowRateModifier : ModifierBase
    {
        [SerializeField]
        private float newMinThrowRate = 2f;
        [SerializeField]
        private float newMaxThrowRate = 3f;

        public override void ApplyModifier(GameObject target)
        {
            target.GetComponent<ThrowerPenguin>().SetThrowRate(newMinThrowRate, newMaxThrowRate);
        }
    }
}
