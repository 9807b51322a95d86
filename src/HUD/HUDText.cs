/*
 * Shows a value as UI Text, formatted with formatString and wrapped in prefixString and
 * postfixString, replacing the whole text on each update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HUD
{
    public class HUDText : HUDBase
    {
        [SerializeField]
        string prefixString;
        [SerializeField]
        string postfixString;
        /// <summary>
        /// A standard .NET numeric format string; for example, "F1" shows one decimal place.
        /// </summary>
        [SerializeField]
        string formatString;


        Text text;

        private void Awake()
        {
            text = GetComponent<Text>();
        }
        public override void UpdateValue(float newValue)
        {
            text.text = prefixString + newValue.ToString(formatString) + postfixString;
        }
    }
}
