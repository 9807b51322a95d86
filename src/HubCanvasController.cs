/*
 * Drives the hub's state from scene transition events. On Start it reads the last played level
 * from SaveManager. It then raises either the level-complete transition with the parental lock
 * disallowed, or the select transition with the lock allowed. Its listeners track whether the
 * score summary is showing, and they turn the character colliders on for select and off for the
 * cinematic. If the app quits or pauses during the summary, the scene name is stored under
 * FPSKickedOut, a key that is cleared whenever this controller wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This will control the gamecanvas in the hub, only one canvas can exist in the scene at one time
/// </summary>
public class HubCanvasController : SceneSingleton<HubCanvasController> {
    

    LastPlayedGameData data;

    [SerializeField]
    LevelCompleteSequencer completeScreen;

    /// <summary>
    /// True from the complete transition until the next select transition. It decides whether
    /// leaving the app records FPSKickedOut.
    /// </summary>
    bool inScoreSummary = false;

    [SerializeField]
    Collider[] characters;

    public int currentDebugLevel = 1;

    void Awake()
	{
		// Listeners are added in Awake and removed in OnDestroy, so the events raised by this
		// object's own Start reach it too.
		EventsManager.AddListener<OnSceneTransitionToSelect>(OnTransitionToSelect);
        EventsManager.AddListener<OnSceneTransitionToComplete>(OnTransitionToLevelComplete);
		EventsManager.AddListener<OnSceneTransitionToPatCinematic>(OnTransitionToPatCinematic);

		// Clears the marker that OnApplicationQuit or OnApplicationPause wrote in an earlier run.
		PlayerPrefs.DeleteKey("FPSKickedOut");
		PlayerPrefs.Save();
	}

	protected override void OnDestroy()
	{
		EventsManager.RemoveListener<OnSceneTransitionToSelect>(OnTransitionToSelect);
        EventsManager.RemoveListener<OnSceneTransitionToComplete>(OnTransitionToLevelComplete);
		EventsManager.RemoveListener<OnSceneTransitionToPatCinematic>(OnTransitionToPatCinematic);

		base.OnDestroy();
	}

	void OnTransitionToSelect(OnSceneTransitionToSelect evt)
    {
        inScoreSummary = false;

		EventsManager.Raise(new ParentalCanBeLockedEvent(true));
		for (int i = 0; i < characters.Length; ++i)
		{
			characters[i].enabled = true;
		}
    }

	void OnTransitionToPatCinematic(OnSceneTransitionToPatCinematic evt)
	{
		for (int i = 0; i < characters.Length; ++i)
		{
			characters[i].enabled = false;
		}
	}

    void OnTransitionToLevelComplete(OnSceneTransitionToComplete evt)
    {
        inScoreSummary = true;
    }

	void OnApplicationQuit()
	{
        if (inScoreSummary)
        {
            PlayerPrefs.SetString("FPSKickedOut", SceneManager.GetActiveScene().name);
            PlayerPrefs.Save();
        }
	}

	void OnApplicationPause(bool paused)
	{
		// Only the pause writes the marker, not the resume.
		if (inScoreSummary && paused)
		{
			PlayerPrefs.SetString("FPSKickedOut", SceneManager.GetActiveScene().name);
			PlayerPrefs.Save();
		}
	}

    void Start() {
        //check if the game has data of a last played level, if so we transition straight to level complete,
        //otherwise we transition to the level select
        data = SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel();
        if(data != null && data.level > 0)
		{            
			EventsManager.Raise(new OnSceneTransitionToComplete());
			EventsManager.Raise(new ParentalCanBeLockedEvent(false));
        }
        else {
			EventsManager.Raise(new OnSceneTransitionToSelect(false));
			EventsManager.Raise(new ParentalCanBeLockedEvent(true));
        }
    }

    void Update()
    {
        // Debug key. It forces the last played level to currentDebugLevel with 3 stars and 3000
        // points and shows the complete screen. It then advances the counter and unlocks that next
        // level, so the first press shows level 1 and unlocks level 2.
        if (Input.GetKeyDown(KeyCode.A))
        {
            completeScreen.gameObject.SetActive(true);
            data = SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel();
            if (data != null)
            {
                data.level = currentDebugLevel;
                data.starsUnlocked = 3;
                data.score = 3000;
            }

            if (data != null && data.level > 0)
            {
                EventsManager.Raise(new ParentalCanBeLockedEvent(false));
				EventsManager.Raise(new OnSceneTransitionToComplete());
            }
            else {
				EventsManager.Raise(new ParentalCanBeLockedEvent(true));
				EventsManager.Raise(new OnSceneTransitionToSelect(false));
            }

            currentDebugLevel++;

            SceneSingleton<LevelSaveManager>.Instance.GetLevel(currentDebugLevel).levelUnlocked = true;
        }
    }
}
public class OnTransitionFromSnowHub : GameEvent 
{
}

public class OnSceneTransitionToPatCinematic : GameEvent 
{
	
}

public class OnSceneTransitionToQuestDialog : GameEvent
{
	
}

public class OnEndOfLevelComplete : GameEvent 
{
	
}
