using UnityEngine;
using UnityEngine.UI;

namespace GliderGame
{
    /// <summary>
    /// The glider's hearts: as many are full as the health allows, the last one partly.
    /// </summary>
    public class PriralixHeartUI : MonoBehaviour
    {
        [SerializeField] private Image[] hearts = new Image[0];

        public void UpdateHealth(float normalizedHealth)
        {
            float filled = Mathf.Clamp01(normalizedHealth) * hearts.Length;
            for (int i = 0; i < hearts.Length; i++)
            {
                hearts[i].fillAmount = Mathf.Clamp01(filled - i);
            }
        }
    }
}
