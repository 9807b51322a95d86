/*
 * HUD element that eases toward each incoming value with SmoothDamp. It republishes the eased
 * value under a second id through its HUDEntity, so elements with that id follow it.
 */
using UnityEngine;
using System.Collections;

namespace HUD
{
    public class HUDSmoothValue : HUDBase
    {

        [SerializeField]
        private string outputStringId;
		[SerializeField]
		private float startingValue;

        [SerializeField]
        private float smoothTime;

        private int outputId;

        private float targetValue;
        private float currentValue;
        private float valueVelocity;


        private IEnumerator Start()
        {
            this.outputId = Animator.StringToHash(this.outputStringId);
            this.currentValue = this.targetValue = this.startingValue;

            // The starting value is published a frame later, after the Start calls of this frame
            // have run.
            yield return null;

            this.hudEntity.UpdateValue(this.outputId, this.currentValue);
        }

        public override void UpdateValue(float newValue)
        {
            this.targetValue = newValue;
        }

        // Update is called once per frame
        void Update()
        {
            float newValue = Mathf.SmoothDamp(this.currentValue, this.targetValue, ref this.valueVelocity, this.smoothTime);
            // When the value is unchanged, nothing is republished, so output stops once SmoothDamp
            // settles exactly on the target.
            if (newValue == this.currentValue)
            {
                return;
            }

            this.currentValue = newValue;
            this.hudEntity.UpdateValue(this.outputId, this.currentValue);
        }
    }
}
