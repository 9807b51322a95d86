/*
 * Holds a passive power-up that stays applied rather than timing out. Each instance joins a static
 * registry and takes its active flag from PlayerPrefs (keyed by the PASSIVE_POWER_UPS name of
 * data.chosenEnumIndex) or from the inspector. It caches the target member's current value in
 * previousValue. SetValue writes the power's value through data; SetActive either applies the
 * unboosted value or restores the cached one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveSpecialPower : MonoBehaviour
{
    [SerializeField] //Data for specific powerup (HAS TO BE POINTED TO INDIVIDUAL PREFAB IN INSPECTOR)
    public SpecialPowerDataBase data;

    [SerializeField]
    public bool isActive = false;
    public object previousValue;

    static List<PassiveSpecialPower> currentPassiveSpecialPowers_ = new List<PassiveSpecialPower>();
    public GameObject model;

    void Awake()
    {
        currentPassiveSpecialPowers_.Add(this);

        if (PlayerPrefs.GetInt(((PASSIVE_POWER_UPS)data.chosenEnumIndex).ToString(), 0) == 1 || isActive)
            isActive = true;

        Initialize();
    }

    void OnDestroy()
    {
        currentPassiveSpecialPowers_.Remove(this);
    }

    static public PassiveSpecialPower[] GetAllCurrent()
    {
        return currentPassiveSpecialPowers_.ToArray();
    }

    public void Initialize()
    {
        //Make sure that we've got the right type for the info we're after
        data.Initialize();

        object value = data.GetValueFromField();

        if (value != null)
            previousValue = value;
    }

    public void SetValue(bool passiveBoostEnabled)
    {
        data.SetValueOnField(passiveBoostEnabled);
    }

    void ResetToPreviousValue()
    {
        if (previousValue != null)
            data.SetValueToOriginal(previousValue);
    }

    public void SetActive(bool enabled)
    {
        isActive = enabled;

        if (isActive)
        {
            data.SetValueOnField(false);
        }
        else
        {
            // With no cached value the restore is skipped and the member keeps whatever it holds.
            if (previousValue != null)
                data.SetValueToOriginal(previousValue);
        }
    }
}
