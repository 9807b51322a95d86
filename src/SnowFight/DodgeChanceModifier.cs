/*
 * Sets the target's PenguinEnemy dodge chance to the configured value, between 0 and 1, when the
 * modifier manager applies this modifier.
 */
namespace SnowFight
{
    using UnityEngine;
    
    public class DodgeChanceModifier : ModifierBase
    {
        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float newDodgeChance = 0.5f;
        
        public override void ApplyModifier(GameObject target)
        {
            target.GetComponent<PenguinEnemy>().SetDodgeChance(newDodgeChance);
        }
    }
}
