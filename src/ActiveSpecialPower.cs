/*
 * Runs a timed active power-up. On Awake each instance joins a shared static list, marks itself
 * active if its PlayerPrefs flag (keyed by the ACTIVE_POWER_UPS name of data.chosenEnumIndex) is
 * 1, and caches the target member's current value read through data. Execute starts a coroutine
 * that writes the power's value through data, fires the start events, and waits an unscaled
 * duration chosen by the passive boost flag. It then writes the cached value back and fires the
 * finish event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Marked serializable so the inspector can show and edit a UnityEvent that passes the power
/// itself.
/// </summary>
[System.Serializable]
public class ActiveSpecialPowerEvent : UnityEvent<ActiveSpecialPower>
{
}


public class ActiveSpecialPower : MonoBehaviour
{
    //If it does not use the vignette, just set effect for vignette to null

    object originalValue;

    [SerializeField]
    public SpecialPowerDataBase data;

    [SerializeField]
    ActiveSpecialPowerEvent eventStarts;

    [SerializeField]
    UnityEvent eventStartsNoParams;

    [SerializeField]
    UnityEvent onVignetteFinished;

    [SerializeField]
    UnityEvent eventFinished;

    public bool isActive = false;

    public Sprite effectForVignette;
    public GameObject model;

    /// <summary>
    /// Registry of every live instance: added in Awake, removed in OnDestroy. GetAllCurrent returns
    /// an array copy of it.
    /// </summary>
    static List<ActiveSpecialPower> currentActiveSpecialPowers_ = new List<ActiveSpecialPower>();

    public bool callExecute = false;

    void Awake()
    {
        currentActiveSpecialPowers_.Add(this);

        // An isActive already ticked in the inspector stays true even when the saved flag is 0.
        if (PlayerPrefs.GetInt(((ACTIVE_POWER_UPS)data.chosenEnumIndex).ToString(), 0) == 1 || isActive)
            isActive = true;

        Initialize();
    }

    void OnDestroy()
    {
        currentActiveSpecialPowers_.Remove(this);
    }

    static public ActiveSpecialPower[] GetAllCurrent()
    {
        return currentActiveSpecialPowers_.ToArray();
    }

    void Initialize()
    {
        data.Initialize();

        object info = data.GetValueFromField();

        if (info != null)
        {
            originalValue = info;
        }
    }

    public void Execute(bool passiveBoostActive)
    {
        StartCoroutine(Routine(passiveBoostActive));
    }

    IEnumerator Routine(bool passiveBoostActive)
    {
        data.SetValueOnField(passiveBoostActive);

        if (eventStarts != null)
            eventStarts.Invoke(this);

        if (eventStartsNoParams != null)
            eventStartsNoParams.Invoke();

        float timeToWait = data.GetTimeOfEffect(passiveBoostActive);

        // Waits in time-scale-independent time, so slowing the game does not lengthen the effect.
        yield return Singleton<Timer>.Instance.TimeScaleIndependentWaitForSeconds(timeToWait);

        data.SetValueToOriginal(originalValue);

        if (eventFinished != null)
            eventFinished.Invoke();
    }

    public void VignetteFinished()
    {
        if (onVignetteFinished != null)
            onVignetteFinished.Invoke();
    }

    void OnValidate()
    {
        // Inspector test hook: ticking callExecute runs Execute once during validation and clears
        // the tick.
        if (callExecute)
        {
            callExecute = false;
            Execute(SceneSingleton<GlobalValues>.Instance.extendedSpecialPowers);
        }
    }
}
