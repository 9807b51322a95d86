/*
 * Mirrors the player's health onto every HeartSwitcher on this object and its children, and onto
 * the MultiImagePowerbar on this object, using the event's scaled value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SnowFight
{
    public class PlayerHealthUI : MonoBehaviour
    {
        HeartSwitcher[] heartSwitchers;
        MultiImagePowerbar powerbar;

        void Awake ()
        {
            powerbar = GetComponent<MultiImagePowerbar> ();
            // Collected once in Awake, so heart displays added later are not updated.
            heartSwitchers = GetComponentsInChildren<HeartSwitcher> ();
            EventsManager.AddListener<PlayerHealthSetEvent> (HandlePlayerHealthSet);
        }

        void OnDestroy ()
        {
            EventsManager.RemoveListener<PlayerHealthSetEvent> (HandlePlayerHealthSet);
        }

        void HandlePlayerHealthSet (PlayerHealthSetEvent evt)
        {
            foreach (var item in heartSwitchers)
            {
                item.SetHearts (evt.scaledValue);
            }
            powerbar.SetBar (evt.scaledValue);
        }
    }
}
