/*
 * Turns the scene's PhysicsRaycaster off while the player is ducking or has no ammo, unless
 * Utilities.GOD_MODE is set, so physics-based pointer events stop in those states. The raycaster
 * is looked up each time the component is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

namespace SnowFight{

public class ZeroAmmoDisableGaze : MonoBehaviour {

    PhysicsRaycaster raycaster;
    bool isDucking = false;
    bool hasAmmo = true;

    void OnEnable()
    {
        raycaster = FindObjectOfType<PhysicsRaycaster>();
        EventsManager.AddListener<PlayerAmmoSetEvent>(HandlePlayerAmmoSet);
        EventsManager.AddListener<PlayerDuckEvent>(HandlePlayerDuck);
    }

    void OnDisable()
    {
        EventsManager.RemoveListener<PlayerAmmoSetEvent>(HandlePlayerAmmoSet);
        EventsManager.RemoveListener<PlayerDuckEvent>(HandlePlayerDuck);
    }

    void HandlePlayerAmmoSet(PlayerAmmoSetEvent evt)
    {
        // Any non-zero ammo count, including a negative one, counts as having ammo.
        hasAmmo = evt.newValue == 0 ? false : true ;

        TrySetEvtSystem();
    }

    void HandlePlayerDuck(PlayerDuckEvent evt)
    {
        isDucking = evt.isDucking;

        TrySetEvtSystem();
    }

    void TrySetEvtSystem()
    {
        // Cancelling any pending change first means only the latest request takes effect; ducking
        // and standing again in the same frame leaves the raycaster on.
        StopAllCoroutines();

        if ((isDucking || !hasAmmo) && !Utilities.GOD_MODE)
        {
            StartCoroutine(SetEvtSystemActive(false));
        }

        else
        {
            StartCoroutine(SetEvtSystemActive(true));
        }
    }

    IEnumerator SetEvtSystemActive(bool state)
    {
        // The switch is applied only at the end of the frame.
        yield return new WaitForEndOfFrame();
        raycaster.enabled = state;
    }
}}
