/*
 * On Start, loads "Living Room Party" additively, keeping the current scene loaded alongside it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FTUEStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SceneManager.LoadScene("Living Room Party", LoadSceneMode.Additive);	
	}
}
