/*
 * Fires an animator trigger each time a value starts meeting a threshold condition, and clears the
 * pending trigger when the value stops meeting it. Each UpdateValue call compares the new result
 * with the one from the previous call, so the animation fires only on the change, not on every
 * update.
 */
using UnityEngine;

namespace HUD
{
    public class HUDAnimatorTrigger : HUDBase
    {
        Animator animator;
        [SerializeField] float thresholdValue;
        [SerializeField] Condition condition;
        [SerializeField] string animatorTrigger;

        enum Condition
        {
            GREATER_THAN,
            EQUALS,
            LESS_THAN,
            LESS_THAN_OR_EQUAL,
            GREATER_THAN_OR_EQUAL,
        }

        /// <summary>
        /// Starts false, so a first value that already meets the condition fires the trigger.
        /// </summary>
        bool previousEvaluation;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }
        public override void UpdateValue(float newValue)
        {
            bool currentEvaluation = EvaluateCondition(newValue);

            // For example, with GREATER_THAN 10, the values 8, 12, 15 fire only at 12, and a later
            // 9 resets the trigger.
            if(!previousEvaluation && currentEvaluation)
            {
                animator.SetTrigger(animatorTrigger);
            }
            else if(previousEvaluation && !currentEvaluation)
            {
                previousEvaluation = false;
                animator.ResetTrigger(animatorTrigger);
            }
            previousEvaluation = currentEvaluation;
        }

        /// <summary>
        /// Compares the value against thresholdValue using the serialized condition, with
        /// thresholdValue as the right-hand operand.
        /// </summary>
        bool EvaluateCondition(float value)
        {
            switch (condition)
            {
                case Condition.GREATER_THAN:
                    return value > thresholdValue;
                case Condition.EQUALS:
                    return value == thresholdValue;
                case Condition.LESS_THAN:
                    return value < thresholdValue;
                case Condition.LESS_THAN_OR_EQUAL:
                    return value <= thresholdValue;                    
                case Condition.GREATER_THAN_OR_EQUAL:
                    return value >= thresholdValue;
                default:
                    return false;
            }           
        }
    }
}
