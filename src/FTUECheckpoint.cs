/*
 * Stores the active scene's name under "FTUEProgress" on Awake and saves PlayerPrefs immediately.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FTUECheckpoint : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        PlayerPrefs.SetString("FTUEProgress", SceneManager.GetActiveScene().name);
        PlayerPrefs.Save();
	}
}
