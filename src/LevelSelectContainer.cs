/*
 * Builds and manages the level-select grid. Scene-transition events hide the panel or reopen it.
 * Each build feeds saved level data and the game mode's prize entries into the levelGraphic
 * elements, then auto-selects the next level to play. Selection goes through the static
 * SelectLevel, which deselects the previous element, raises SelectLevelEvent and fills the start
 * canvas. The static UNLOCKED flag, or the unlock event while Utilities.UNLOCK_EVERYTHING is set,
 * switches to a debug build that shows every level unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectContainer : SceneSingleton<LevelSelectContainer>
{
	[SerializeField]
	private PrizeManagerGameMode gameMode;
	//the current array of level graphic in the scene

	[SerializeField] private LevelStartCanvas startCanvas;
	/// <summary>
	/// Indexed by level minus one: element 0 is level 1, matching Build and GetLevelSelectElement.
	/// </summary>
	[SerializeField] public LevelSelectElement[] levelGraphic = new LevelSelectElement[0];
    private LevelSelectElement selectedLevel;

    /// <summary>
    /// The default of 1 only holds until Build overwrites it with LevelSaveManager's next level.
    /// </summary>
    private int nextLevelSelect = 1; // this is the level we auto select on scene load

    /// <summary>
    /// Being static, the debug unlock stays set across instances and scene loads until
    /// SetDebugUnlock changes it.
    /// </summary>
    public static bool UNLOCKED = false;
    
    [SerializeField] private CanvasGroup canvas;
    private Animator anim;

    #region Event Handling
    void Awake()
    {
        EventsManager.AddListener<OnSceneTransitionToComplete>(OnSceneTransitionToComplete);
        EventsManager.AddListener<OnSceneTransitionToSelect>(OnSceneTransitionToSelect);
        EventsManager.AddListener<Utilities.CheckUnlockEvent>(OnUnlockEvent);
        anim = GetComponent<Animator>();
    }

    protected override void OnDestroy()
    {
        EventsManager.RemoveListener<OnSceneTransitionToComplete>(OnSceneTransitionToComplete);
        EventsManager.RemoveListener<OnSceneTransitionToSelect>(OnSceneTransitionToSelect);
        EventsManager.RemoveListener<Utilities.CheckUnlockEvent>(OnUnlockEvent);
        base.OnDestroy();
    }

    void OnSceneTransitionToComplete(OnSceneTransitionToComplete evt)
    {
        gameObject.SetActive(false);
        canvas.blocksRaycasts = false;
    }

    void OnSceneTransitionToSelect(OnSceneTransitionToSelect evt)
    {
        // When the last played level is above 0, opening is deferred two seconds to
        // DelayForCompleteToClose, which also fires the Open trigger. Otherwise the panel opens at
        // once without that trigger.
        if(SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel() != null && SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel().level > 0)
        {
            // Invoke finds the method by this string, so renaming DelayForCompleteToClose without
            // updating it stops the delayed open from running.
            Invoke("DelayForCompleteToClose", 2);
        }
        else
        {
            gameObject.SetActive(true);
            canvas.blocksRaycasts = true;
            StartBuild();
        }
    }

    private void DelayForCompleteToClose()
    {
        gameObject.SetActive(true);
        canvas.blocksRaycasts = true;
        anim.SetTrigger("Open");
        StartBuild();
    }

    private void StartBuild()
    {
        if (UNLOCKED)
        {
            OnDebugBuild();
        }
        else
        {
            Build();
        }
    }

    public void SetDebugUnlock(bool shouldBeUnlocked)
    {
        UNLOCKED = shouldBeUnlocked;
        StartBuild();
    }
    #endregion

    #region Build
    private void Build()
    {
        // Prize lists are indexed by the gameMode enum value; prizeData[i] pairs with level i + 1.
        PrizeEntriesForLevel[] prizeData = SceneSingleton<PrizeManager>.Instance.prizeEntries[(int)gameMode].prizes;
	
		// The loop runs to the save manager's level count, not levelGraphic.Length. An
		// out-of-range index in either array is caught and logged, so the remaining levels still
		// build.
		for(int i = 0; i < SceneSingleton<SaveManager>.Instance.LevelCount; i++)
		{
			int level = i + 1;
            try {
                levelGraphic[i].Build(SceneSingleton<LevelSaveManager>.Instance.GetLevel(level), prizeData[i]);
            }
            catch(System.Exception) {
                Debug.Log("Error, missing element in array", this.gameObject);
            }
        }

        // Find the next level for the player to play, and auto select it
        nextLevelSelect = SceneSingleton<LevelSaveManager>.Instance.GetNextLevel();
        // GetNextLevel is 1-based: a result of 3 selects levelGraphic[2]. SetDefault has no effect
        // if that element is locked or already selected.
        GetLevelSelectElement(nextLevelSelect).SetDefault();
    }

    private void OnUnlockEvent(Utilities.CheckUnlockEvent unlockEvent)
    {
        if (Utilities.UNLOCK_EVERYTHING)
        {
            OnDebugBuild();
        }
        else
        {
            Build();
        }
    }

    private void OnDebugBuild()
    {
        LevelSaveManager.Level tempInfo = new LevelSaveManager.Level();
        tempInfo.levelUnlocked = true;

        PrizeEntriesForLevel[] testData = SceneSingleton<PrizeManager>.Instance.prizeEntries[(int)gameMode].prizes;
        // Every element gets a fresh Level with only levelUnlocked set, so other fields keep their
        // defaults and no level is auto-selected. With no try/catch here, testData needs at least
        // levelGraphic.Length entries.
        for (int i = 0; i < levelGraphic.Length; i++)
        {
            levelGraphic[i].Build(tempInfo, testData[i]);
        }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// Static so elements can call it without a reference; it acts on the scene's single instance.
    /// The old selection is deselected before the new one is stored, the event raised and the
    /// canvas built.
    /// </summary>
    public static void SelectLevel(LevelSelectElement element)
    {
        // Deselect the old level if there is one
        if(SceneSingleton<LevelSelectContainer>.Instance.selectedLevel != null)
        {
            SceneSingleton<LevelSelectContainer>.Instance.selectedLevel.OnDeselect();
        }

        SceneSingleton<LevelSelectContainer>.Instance.selectedLevel = element;
        EventsManager.Raise(new SelectLevelEvent(element.levelID));

        SceneSingleton<LevelSelectContainer>.Instance.startCanvas.Build(element);
    }

    public LevelSelectElement GetLevelSelectElement(int level)
    {
        // level is 1-based; 0, or a value above levelGraphic.Length, throws
        // IndexOutOfRangeException.
        return levelGraphic[level -1];
    }

    public void SetNextLevel(int level)
    {
        // Only stores the value; the next Build overwrites it.
        nextLevelSelect = level;
    }

	public void PlayAudio(AudioClip clip)
    {
		SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(clip, transform.position, 1f);
	}
	#endregion
}

/// <summary>
/// Tell when a level has been selected
/// </summary>
public class SelectLevelEvent : GameEvent
{
    public readonly int levelNumber;

    public SelectLevelEvent(int levelNumber)
    {
        this.levelNumber = levelNumber;
    }
}
