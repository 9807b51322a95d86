/*
 * HUD element that enables its target Behaviour while incoming values lie inside an inclusive
 * range and disables it outside that range.
 */
using UnityEngine;

namespace HUD
{
    public class HUDEnabledRange : HUDBase
    {

        [SerializeField]
        private Behaviour behaviour;
        private bool isEnabled;

        [SerializeField]
        private FloatRange enabledInRange = new FloatRange(0f, 1f);

        private void Awake()
        {
            // Caching the starting state lets UpdateValue write enabled only on a change. With the
            // range 0 to 1, a value of 0.5 enables the target and 1.2 disables it.
            this.isEnabled = behaviour.enabled;
        }

        public override void UpdateValue(float newValue)
        {
            if (this.enabledInRange.IsInRangeInclusive(newValue) && this.isEnabled == false)
            {
                this.behaviour.enabled = this.isEnabled = true;
            }
            else if (this.enabledInRange.IsInRangeInclusive(newValue) == false && this.isEnabled)
            {
                this.behaviour.enabled = this.isEnabled = false;
            }
        }
    }
}
