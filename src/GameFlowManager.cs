using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

using SnowFight;

//-------------------------------------------------------------------------
public class GameFlowManager : SceneSingleton<GameFlowManager>
{
	[SerializeField] private string pendingLevel = string.Empty;
	[SerializeField] private string genericScene = string.Empty;
	[SerializeField] List<string> sceneNames = new List<string>();

    #region Initialization

	void Awake()
	{
		LevelNumberManager.Instance.SetLevelNumber(1);

		// Hear about when we move to a new level from the hub room
		EventsManager.AddListener<OnTransitionFromSnowHub>(LoadPendingLevel);
		// Hear about when the user has selected a level from the hub room
		EventListener.Add<SelectLevelEvent>(gameObject, HandleSelectLevel);
	}

	private void HandleSelectLevel(SelectLevelEvent evt)
	{
		// Store the new name of the level
		SetPendingLevel(evt.levelNumber);
	}

	void OnDisable()
	{
		// De register
		EventsManager.RemoveListener<OnTransitionFromSnowHub>(LoadPendingLevel);

	
	}

    #endregion Initialization
    #region Interface 

    /// <summary>
    /// The GameFlowManager holds names of the scenes in the build in order not to be appended to build.
    /// </summary>
    /// <param name="levelNumber"></param>
    public void SetPendingLevel(int levelNumber)
	{
        LevelNumberManager.Instance.SetLevelNumber(levelNumber);
        pendingLevel = sceneNames[levelNumber-1];
    }

	public void LoadPendingLevel(OnTransitionFromSnowHub evt)
	{
		if (pendingLevel == string.Empty)
		{
			Debug.LogError("Pending level has not been set yet");
			return;
		}
		transform.SetParent(null);
		// Make persistent
		DontDestroyOnLoad(gameObject);
		// Tell the level which hub to come back to
		LevelLoadObject levelLoad = FindObjectOfType<LevelLoadObject>();
		if (levelLoad == null)
		{
			levelLoad = new GameObject("LevelLoadObject").AddComponent<LevelLoadObject>();
			DontDestroyOnLoad(levelLoad.gameObject);
		}
		levelLoad.levelToLoad = SceneManager.GetActiveScene().name;
		// Load desired scene
		SceneManager.LoadScene(pendingLevel);
		if (!string.IsNullOrEmpty(genericScene))
		{
			SceneManager.LoadScene(genericScene, LoadSceneMode.Additive);
		}
		// Destroy oneself
		Destroy(gameObject);
	}

    #endregion Interface
}
