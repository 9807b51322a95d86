/*
 * Shows one of three reticule image sets: the out-of-ammo set when ammo reaches zero, the
 * targeting set while a snowball is targeted, and otherwise the default. Both events go through
 * the same switch, so the latest event decides. For example, an ammo change to 5 while a snowball
 * is targeted brings back the default set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SnowFight
{
    public class ReticuleSwitcher : MonoBehaviour
    {
        [SerializeField]
        Image[] defaultReticule;
        [SerializeField]
        Image[] outOfAmmoReticule;
        [SerializeField]
        Image[] targetingSnowballReticule;

        Image[] currentReticule;

        void Awake ()
        {
            // Nothing is enabled here, so the default images must start enabled and the others
            // disabled in the scene.
            currentReticule = defaultReticule;
            EventsManager.AddListener<PlayerAmmoSetEvent> (HandlePlayerAmmoSet);
            EventsManager.AddListener<TargetingSnowballEvent> (HandleTargetingSnowball);
        }

        void OnDestroy ()
        {
            EventsManager.RemoveListener<PlayerAmmoSetEvent> (HandlePlayerAmmoSet);
            EventsManager.RemoveListener<TargetingSnowballEvent> (HandleTargetingSnowball);
        }

        void HandleTargetingSnowball (TargetingSnowballEvent evt)
        {
            if (evt.isTargetingSnowball)
            {
                SwapReticule (targetingSnowballReticule);
            }
            else
            {
                SwapReticule (defaultReticule);
            }

        }

        void HandlePlayerAmmoSet (PlayerAmmoSetEvent evt)
        {
            if (evt.newValue == 0)
            {
                SwapReticule (outOfAmmoReticule);
            }
            else
            {
                SwapReticule (defaultReticule);
            }

        }

        void SwapReticule (Image[] newReticule)
        {
            // Arrays are compared by reference, so switching to the set already shown does
            // nothing. Otherwise every old image is hidden before the new ones are shown.
            if (currentReticule != newReticule)
            {
                //turn off the old reticule
                foreach (var i in currentReticule)
                {
                    i.enabled = false;
                }
                //turn on the new reticule
                foreach (var i in newReticule)
                {
                    i.enabled = true;
                }
                currentReticule = newReticule;
            }
        }
    }
}
