/*
 * Sets an Image's fillAmount from a value, passing it through inputRange's NormalizeValue and then
 * fillRange's Lerp.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HUD
{
    public class HUDFillImage : HUDBase
    {
        Image image;

        [SerializeField] FloatRange inputRange = new FloatRange(0, 1);
        [SerializeField] FloatRange fillRange = new FloatRange(0, 1);
        

        private void Awake()
        {
            image = GetComponent<Image>();
        }

        public override void UpdateValue(float newValue)
        {
            // Unity clamps Image.fillAmount to the range 0 to 1.
            image.fillAmount = fillRange.Lerp(inputRange.NormalizeValue(newValue));
        }
    }
}
