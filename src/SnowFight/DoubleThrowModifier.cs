/*
 * Sets the target's ThrowerPenguin double-throw chance to the configured value, between 0 and 1,
 * when the modifier manager applies this modifier.
 */
using UnityEngine;

namespace SnowFight
{
    public class DoubleThrowModifier : ModifierBase
    {
        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float newDoubleThrowChance = 0.5f;

        public override void ApplyModifier(GameObject target)
        {
            target.GetComponent<ThrowerPenguin>().SetDoubleThrowChance(newDoubleThrowChance);
        }
    }
}
