/*
 * Developer toggle for the global unlock-everything flag, with a label that shows its state.
 * Turning it off also sets the stored flags of active and passive power-ups 0 to 5 back to 0;
 * these are the keys AbilityDeveloperButton writes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockEverythingButton : MonoBehaviour 
{
	[SerializeField]
	Text text;

	void Awake()
    {
		if (text != null)
        {
			text.text = "UNLOCK EVERYTHING: " + Utilities.UNLOCK_EVERYTHING;
        }
	}
	
	public void Toggle()
    {
		Utilities.UNLOCK_EVERYTHING = !Utilities.UNLOCK_EVERYTHING;

		text.text = "UNLOCK EVERYTHING: " + Utilities.UNLOCK_EVERYTHING;

		if (Utilities.UNLOCK_EVERYTHING == false)
        {
			for (int i = 0; i < 6; ++i)
            {
				PlayerPrefs.SetInt(((ACTIVE_POWER_UPS)i).ToString(), 0);
			}

			for (int i = 0; i < 6; ++i)
            {
				PlayerPrefs.SetInt(((PASSIVE_POWER_UPS)i).ToString(), 0);
			}
		}
	}

	public void ToggleOn()
    {
		Utilities.UNLOCK_EVERYTHING = true;
		text.text = "UNLOCK EVERYTHING: " + Utilities.UNLOCK_EVERYTHING;
	}
}
