/*
 * Keeps a developer toggle for one special power in step with a PlayerPrefs flag and with every
 * matching power object in the scene. The key is the name of the ACTIVE_POWER_UPS or
 * PASSIVE_POWER_UPS member chosen by the data's abilityType and chosenEnumIndex, and it holds 1
 * for on and 0 for off. On Awake a stored 1 turns the toggle on and fires its change event, which
 * runs OnSelectedValueChanged so the power is applied at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityDeveloperButton : MonoBehaviour 
{
	[SerializeField]
	public SpecialPowerDataBase specialPowerData;

	private void Awake()
    {
		int value = 0;

		if (specialPowerData.abilityType == ABILITY_TYPE.Active)
        {
			value = PlayerPrefs.GetInt(((ACTIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 0);
		}
		else
        {
			value = PlayerPrefs.GetInt(((PASSIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 0);
		}

		if (value == 1)
        {
			Toggle toggle = GetComponent<Toggle>();

			toggle.isOn = true;
			// Setting isOn may already raise onValueChanged, and this call makes sure the handler
			// runs. If it runs twice, it only rewrites the same flag and state.
			toggle.onValueChanged.Invoke(true);
		}
	}

	public void OnSelectedValueChanged(bool selected)
    {
		if (selected)
        {
			if (specialPowerData.abilityType == ABILITY_TYPE.Active)
            {
				PlayerPrefs.SetInt(((ACTIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 1);
				
				EnableActiveSpecialPower(selected);
			}
			else
            {
				PlayerPrefs.SetInt(((PASSIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 1);
				
				EnablePassiveSpecialPower(selected);
			}
		}
		else
        {
			if (specialPowerData.abilityType == ABILITY_TYPE.Active)
            {
				PlayerPrefs.SetInt(((ACTIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 0);
				
				EnableActiveSpecialPower(selected);
			}
			else
            {
				PlayerPrefs.SetInt(((PASSIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 0);
				
				EnablePassiveSpecialPower(selected);
			}
		}
	}

	private void EnableActiveSpecialPower(bool enabled)
    {
		// Powers are matched by reference to this button's data asset. FindObjectsOfType returns
		// only active objects, so powers on inactive objects are not changed.
		ActiveSpecialPower[] pows = GameObject.FindObjectsOfType<ActiveSpecialPower>();

		for (int i = 0; i < pows.Length; ++i)
        {
			if (pows[i].data == this.specialPowerData)
            {
				pows[i].isActive = enabled;
			}
		}
	}

	private void EnablePassiveSpecialPower(bool enabled)
    {
		PassiveSpecialPower[] pows = GameObject.FindObjectsOfType<PassiveSpecialPower>();
		for (int i = 0; i < pows.Length; ++i)
        {
			if (pows[i].data == this.specialPowerData)
            {
				pows[i].SetActive(enabled);
			}
		}
	}
}
