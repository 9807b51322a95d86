/*
 * Plays the configured snowball sound at the glider's position when the glider controller reports
 * reaching this control point.
 */
using UnityEngine;

namespace SnowFight
{
    public class GliderTriggeredAudio : MonoBehaviour
    {
        [SerializeField] private SnowballAudioManager.SFX_TYPE type;

        private void SM_GliderAtControlPoint(Transform gliderTransform)
        {
            SceneSingleton<SnowballAudioManager>.Instance.PlaySFX(type, gliderTransform);
        }
    }
}
