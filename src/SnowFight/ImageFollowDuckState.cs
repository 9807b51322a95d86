/*
 * Tints an Image to one color when the player starts ducking and to another when they stop, driven
 * by PlayerDuckEvent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SnowFight
{
    public class ImageFollowDuckState : MonoBehaviour
    {
        [SerializeField] private Color onDuckStart;
        [SerializeField] private Color onDuckEnd;
        private Image image;

        void Awake()
        {
            // Requires an Image on the same object. The listener is added here and removed in
            // OnDestroy.
            image = GetComponent<Image>();
            EventsManager.AddListener<PlayerDuckEvent>(HandlePlayerDuck);
        }

        void OnDestroy()
        {
            EventsManager.RemoveListener<PlayerDuckEvent>(HandlePlayerDuck);
        }

        void HandlePlayerDuck(PlayerDuckEvent evt)
        {
            // The event's isDucking flag picks the color: true uses the start color and false uses
            // the end color.
            if(evt.isDucking)
            {
                image.color = onDuckStart;
            }
            else
            {

                image.color = onDuckEnd;
            }
        }
    }
}
