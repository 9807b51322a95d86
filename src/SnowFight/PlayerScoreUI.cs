/*
 * Shows the score as text with a configurable prefix and as a powerbar filled by threshold
 * progress, updating both on each score event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SnowFight
{
    public class PlayerScoreUI : MonoBehaviour
    {
        MultiImagePowerbar powerbar;
        Text text;
        [SerializeField] private string scoreText = string.Empty;

        void Awake ()
        {
            EventsManager.AddListener<PlayerScoreSetEvent> (HandlePlayerScoreSet);
            powerbar = GetComponentInChildren<MultiImagePowerbar> ();
            text = GetComponentInChildren<Text> ();
            // The text is optional. It reads the prefix followed by 0 until the first score
            // arrives.
            if (text != null)
            {
                text.text = scoreText + 0;
            }
        }

        void OnDestroy ()
        {
            EventsManager.RemoveListener<PlayerScoreSetEvent> (HandlePlayerScoreSet);
        }

        void HandlePlayerScoreSet (PlayerScoreSetEvent evt)
        {
            // The powerbar is assumed present; only the text is null-checked.
            powerbar.SetBar (evt.scaledValue);
            if (text != null)
            {
                text.text = scoreText + evt.newValue;
            }
        }
    }
}
