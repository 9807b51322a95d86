/*
 * Deletes every PlayerPrefs key, writes the change to disk, then raises CheckUnlockEvent so
 * listeners check unlocks again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetProgressDeveloperButton : MonoBehaviour 
{
	public void OnButtonPress()
    {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();

        EventsManager.Raise(new Utilities.CheckUnlockEvent());
	}
}
