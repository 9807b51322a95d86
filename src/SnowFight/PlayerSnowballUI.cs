/*
 * Shows the current ammo count as text and turns on a no-ammo image exactly when the count is
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SnowFight
{
    public class PlayerSnowballUI : MonoBehaviour
    {
        [SerializeField]
        Text text;

        [SerializeField]
        Image noAmmoImage;

        void Awake ()
        {
            EventsManager.AddListener<PlayerAmmoSetEvent> (HandleAmmoSet);
       }

        void OnDestroy ()
        {
            EventsManager.RemoveListener<PlayerAmmoSetEvent> (HandleAmmoSet);
        }

        void HandleAmmoSet (PlayerAmmoSetEvent evt)
        {
            text.text = evt.newValue.ToString ();
            // Any nonzero count, including a refill from zero, hides the image again.
            if (evt.newValue == 0)
                noAmmoImage.enabled = true;
            else
                noAmmoImage.enabled = false;
        }
    }
}
