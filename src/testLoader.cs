/*
 * Survives scene loads, then loads build scene 1 on its own and adds build scene 2 on top of it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class testLoader : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
	    DontDestroyOnLoad(gameObject);
	}

    void Start()
    {
        SceneManager.LoadScene(1);
        SceneManager.LoadScene(2, LoadSceneMode.Additive);
    }
}
