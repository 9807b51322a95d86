/*
 * Builds and plays the level-complete score summary. A transition-to-complete event starts Build,
 * which reads the last played level and its prize entries, marks which star slots carry prizes and
 * sets up one crystal per newly earned prize. Build then waits for WaitForAnim before passing the
 * earned dialogue entries to the story dialogue manager and starting FillStars. FillStars fills
 * the bar and score one star at a time, revealing each matching crystal through CheckStar, then
 * part of the next bracket. Crystals report through CrystalFinished, and the continue button leads
 * to prize unlocking and the next screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteUI : MonoBehaviour
{
    /// <summary>
    /// Checked before SHOW_QUEST_DIALOG when choosing the next screen. It is static, so it outlives
    /// this instance.
    /// </summary>
    public static bool PAT_CINEMATIC_ACTIVE = false;

    /// <summary>
    /// stars, starAnimators, gems and starFillLevels are indexed by star count minus one, so each
    /// needs an element for every star that can be earned.
    /// </summary>
    [SerializeField]
    private StarImage[] stars = new StarImage[0];

    [SerializeField]
    private Animator[] starAnimators = new Animator[0];

    [SerializeField]
    private GameObject[] gems = new GameObject[0];

    /// <summary>
    /// prizeCrystals and prizeCrystalAnimators are parallel and filled in the order prizes are
    /// earned, not by star. OnEndOfLevelCompleteUI reads indices 0 and 1 directly.
    /// </summary>
    [SerializeField]
    private LevelCompleteIceCrystalAnimationCallback[] prizeCrystals = new LevelCompleteIceCrystalAnimationCallback[0];

    [SerializeField]
    private Animator[] prizeCrystalAnimators = new Animator[0];

    /// <summary>
    /// Image.fillAmount target reached at each star, indexed by star count minus one.
    /// </summary>
    [SerializeField]
    private float[] starFillLevels = new float[0];

    [SerializeField]
    private PrizeManagerGameMode gameMode;

    [SerializeField]
    private float delayToStartStars;

    [SerializeField]
    private Text scoreTxt = default;

    [SerializeField]
    private AvartarSelectManager selectAvartarUI = default;

    private LastPlayedGameData data;

    [SerializeField]
    private LevelSelectContainer levelSelect = default;

    private PrizeEntriesForLevel prizes;

    [SerializeField]
    private GameObject tutorialObject;

    [SerializeField]
    private GameObject iceCrystalLeft;

    [SerializeField]
    private GameObject iceCrystalRight;

    [SerializeField]
    private Image fillBar;

    [SerializeField]
    private AudioClip barFillClip;

    //Continue button that appears once all items have been unlocked for the level
    [SerializeField]
    private CanvasGroup continueButton = default;

    //Fanfare sfx that plays when animations are complete
    [SerializeField]
    private AudioClip fanfareClip = null;

    //SFX that plays with particles
    [Tooltip("SFX that plays with confetti  particle system")]
    [SerializeField]
    private AudioClip particleEffectSFX = null;

    //Confetti particles that activates on level complete if the user unlocked an item
    [SerializeField]
    private ParticleSystem confetti = null;

    private const float gemPopDelay = 1f;
    private const float gemPopLength = 5f;

    /// <summary>
    /// crystalsFinished counts CrystalFinished calls. crystalsUnlocked is assigned after the star
    /// loop in FillStars to the number of crystals revealed.
    /// </summary>
    private int crystalsFinished;
    private int crystalsUnlocked;

    //after an end of level screen, show the quest item if an item has been unlocked by the user
    public static bool SHOW_QUEST_DIALOG = false;

    [SerializeField]
    private Text multiplierBonusText = default;

    [SerializeField]
    private Text healthBonusText = default;

    [SerializeField]
    private SpecialPowerDataFloat passivePower = default;

    [SerializeField]
    private Transform questDialogPos = default;

    [SerializeField]
    private float questItemPanelOnScreenTime = 10;

    [SerializeField]
    private AudioClip appearAudio;

    [SerializeField]
    private AudioClip disappearAudio;

    /// <summary>
    /// Set by WaitForAnim, which LevelCompleteSequencer.OnObjectOpened calls. Build polls this flag
    /// every frame.
    /// </summary>
    private bool animShown = false;

    /// <summary>
    /// Captures the label's authored text on the first Build, so later builds append the number to
    /// that prefix and not to the previous result.
    /// </summary>
    private string healthBonusPrefix;

    private void Awake()
    {
        // Removed only in OnDestroy, so these events still arrive while the object is inactive.
        EventsManager.AddListener<OnSceneTransitionToComplete>(OnSceneTransitionToComplete);
        EventsManager.AddListener<OnSceneTransitionToSelect>(OnSceneTransitionToSelect);
        EventsManager.AddListener<OnSceneTransitionToPatCinematic>(OnPatFTUEStarted);
        EventsManager.AddListener<OnSceneTransitionToAvatarSelect>(OnSceneTransitionToAvatarSelect);
        EventsManager.AddListener<OnEndOfLevelComplete>(OnEndOfLevelCompleteUI);


    }

    private void OnDestroy()
    {
        EventsManager.RemoveListener<OnSceneTransitionToComplete>(OnSceneTransitionToComplete);
        EventsManager.RemoveListener<OnSceneTransitionToSelect>(OnSceneTransitionToSelect);
        EventsManager.RemoveListener<OnSceneTransitionToPatCinematic>(OnPatFTUEStarted);
        EventsManager.RemoveListener<OnSceneTransitionToAvatarSelect>(OnSceneTransitionToAvatarSelect);
        EventsManager.RemoveListener<OnEndOfLevelComplete>(OnEndOfLevelCompleteUI);
    }




    void OnSceneTransitionToComplete(OnSceneTransitionToComplete evt)
    {
        StartCoroutine(Build());
    }

    private void OnSceneTransitionToAvatarSelect(OnSceneTransitionToAvatarSelect evt)
    {
        CloseScreen();
    }

    void OnSceneTransitionToSelect(OnSceneTransitionToSelect evt)
    {
        CloseScreen();
    }

    void OnPatFTUEStarted(OnSceneTransitionToPatCinematic evt)
    {
        CloseScreen();
    }

    void CloseScreen()
    {
        // For a level above 0 only the crystal objects are hidden and the screen stays active. For
        // level 0 or below the whole object is deactivated.
        if (SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel().level > 0)
        {
            iceCrystalLeft.SetActive(false);
            iceCrystalRight.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }

    }

    IEnumerator Build()
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(appearAudio, transform.position, 1);

        Debug.Log("Start Build");

        animShown = false;
        // Reset on each build because the component is reused across levels. crystalsUnlocked is
        // reassigned in FillStars instead.
        crystalsFinished = 0;

        data = SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel();

        // When no prizes are returned, no crystals are set up and the dialogue entry array is
        // empty.
        prizes = SceneSingleton<PrizeManager>.Instance.RetrievePrizes(data.level, gameMode);

        // The passive power's enum name is the PlayerPrefs key, and a stored 1 means it is on.
        if (PlayerPrefs.GetInt(((PASSIVE_POWER_UPS)passivePower.chosenEnumIndex).ToString(), 0) == 1)
        {
            multiplierBonusText.gameObject.SetActive(true);

            // Bonus is the score minus the health bonus, times the target value minus 1, floored.
            // Score 1200, health bonus 200 and value 1.5 give floor(1000 * 0.5) = 500.
            int extraScore = (data.score - data.healthBonusScore);

            extraScore = Mathf.FloorToInt(extraScore * (passivePower.targetValueWithoutPassiveBoost - 1));

            multiplierBonusText.text = "ENCHIRIDION BONUS: " + extraScore;
        }
        else
        {
            multiplierBonusText.gameObject.SetActive(false);
        }

        if (healthBonusPrefix == null)
            healthBonusPrefix = healthBonusText.text;
        healthBonusText.text = healthBonusPrefix + data.healthBonusScore;

        scoreTxt.text = 0.ToString();

        int crystalNum = 0;

        bool prizeUnlocked = false;

        bool highScore = false;

        // One slot per prize entry. Only earned entries are filled, and the remaining null slots
        // are filtered out before SetEntries.
        StoryDialogueEntry[] entries = new StoryDialogueEntry[prizes != null ? prizes.prizeEntries.Length : 0];

        if (prizes != null)
        {
            bool entryAvailableDLC = false;

            for (int i = 0; i < prizes.prizeEntries.Length; i++)
            {
                PrizeEntry entry = prizes.prizeEntries[i];

                // starsToUnlock is parallel to prizeEntries and counts from 1, so a prize needing
                // 2 stars uses stars[1] and gems[1].
                int starsRequired = prizes.starsToUnlock[i];
                stars[starsRequired - 1].isUnlockGem = true;

                stars[starsRequired - 1].SetImageIncomplete(entry.unlocked);

                // Recomputed per entry and used by both the main and the alternate prize branches.
                entryAvailableDLC = SceneSingleton<DLCManager>.Instance.unlockedDLC.unlockedDLC.Contains(prizes.prizeEntries[i].dlcPack);

                // Main case is a prize not yet unlocked with enough stars earned. Each such prize
                // takes the next free crystal, so the first earned prize uses prizeCrystals[0]
                // whatever its star.
                if (entry.unlocked == false && data.starsUnlocked >= starsRequired)
                {
                    gems[starsRequired - 1].SetActive(true);
                    prizeCrystals[crystalNum].SetUpCrystal(entry.prizeName, entry.localScale, entry.offset, CrystalFinished, entryAvailableDLC, entry.character);
                    crystalNum++;

                    prizeUnlocked = true;

                    if (entryAvailableDLC == false)
                    {
                        entry.dataForDialogueUI.textForEntry += " Available in DLC";
                    }

                    if(entry.questGroup != QUEST_GROUP.NULL)
                    {
                        // Sets the static flag that OnEndOfLevelCompleteUI later checks to route
                        // to the quest dialog.
                        SHOW_QUEST_DIALOG = true;
                        QuestUnlockUI.InstantiateUI(true, true, null);
                    }

                    entries[i] = entry.dataForDialogueUI;
                }
                else if (entry.unlocked == true && entry.gameModeUnlocked != gameMode && entry.alternatePrizeEntries != null && entry.alternatePrizeEntries.unlocked == false && data.starsUnlocked >= starsRequired)
                {
                    // Alternate case is a prize already unlocked in a different game mode whose
                    // alternate entry is still locked, and that alternate is shown instead.
                    gems[starsRequired - 1].SetActive(true);
                    prizeCrystals[crystalNum].SetUpCrystal(entry.alternatePrizeEntries.prizeName, entry.alternatePrizeEntries.localScale, entry.alternatePrizeEntries.offset, CrystalFinished, entryAvailableDLC, entry.alternatePrizeEntries.character);
                    crystalNum++;

                    prizeUnlocked = true;

                    entries[i] = entry.alternatePrizeEntries.dataForDialogueUI;
                }
            }

            // While a prize is pending, the continue button is disabled and hidden until the
            // crystals report back through CrystalFinished.
            if(prizeUnlocked == true && continueButton != null)
            {
                continueButton.GetComponent<Button>().enabled = false;
                continueButton.alpha = 0;
                continueButton.gameObject.SetActive(false);
            }
        }

        // A negative location means no new high score. Otherwise that row is highlighted.
        if (data.highScoreLocation >= 0)
        {
            SceneSingleton<HighScoreDisplay>.Instance.entries[data.highScoreLocation].anim.SetBool("Highlight", true);
            highScore = true;
        }

        // yield return 0 waits one frame, so this loops until WaitForAnim sets animShown.
        while (animShown == false)
        {
            yield return 0;
        }


 

        SceneSingleton<StoryDialogueManager>.Instance.SetEntries(System.Array.FindAll(entries, e => e != null));

   

        // Started as a separate coroutine, so Build ends without waiting for the fill.
        StartCoroutine(FillStars(prizeUnlocked, highScore));
    }

    public void WaitForAnim()
    {
        animShown = true;
    }

    IEnumerator FillStars(bool prizeUnlocked, bool highScore)
    {
        yield return new WaitForSeconds(delayToStartStars);

        float starPopRestartTime = 0.5f;

        float cTime = 0;

        float fillStarDuration = 0.5f;

        float startFill;

        startFill = 0;
        fillBar.fillAmount = startFill;

        if (prizeUnlocked || highScore)
        {
            if (confetti != null)
            {
                SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(particleEffectSFX, transform.position, 1f);
                confetti.gameObject.SetActive(true);
                confetti.Play();
            }
        }

        // A spatialBlend of 0 plays the fill loop as 2D, so its volume does not depend on
        // position.
        AudioSource barFillSound = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(barFillClip, transform.position, false, 1, 1);
        barFillSound.spatialBlend = 0;

        int crystalIndex = 0;
        int thresholdIndex = 0;

        int lerpStartingValue = 0;

        // Thresholds for level N sit at index N - 1, so data.level must be at least 1.
        ScoreThresholds threshold = SceneSingleton<GlobalValues>.Instance.scoreThresholds[data.level - 1];

        for (int i = 0; i < data.starsUnlocked; i++)
        {
            cTime = 0;

            startFill = fillBar.fillAmount;

            // cTime goes from 0 to 1 over fillStarDuration seconds. Each frame moves the bar
            // toward this star's level and counts the score from the previous threshold to this
            // one. Mathf.Lerp clamps t, so an overshoot past 1 lands exactly on the target.
            while (cTime < 1)
            {
                cTime += Time.deltaTime / fillStarDuration;

                fillBar.fillAmount = Mathf.Lerp(startFill, starFillLevels[i], cTime);
                scoreTxt.text = ((int)Mathf.Lerp(lerpStartingValue, threshold.thresholds[thresholdIndex], cTime)).ToString();
                yield return null;
            }

            starAnimators[i].SetTrigger("Fill");
            // CheckStar advances crystalIndex only when this star's gem is active, which keeps
            // crystal order matched to earned prizes.
            CheckStar(i, ref crystalIndex);
            yield return new WaitForSeconds(starPopRestartTime);
            // The next star's count starts where this one ended.
            lerpStartingValue = threshold.thresholds[thresholdIndex];
            thresholdIndex++;
        }

        crystalsUnlocked = crystalIndex;

        // With fewer than three stars, the bar also moves partway into the next star's bracket in
        // proportion to the score.
        if (data.starsUnlocked < 3)
        {
            int finalStarScore = SceneSingleton<GlobalValues>.Instance.GetScoreThreshold(data.level, thresholdIndex + 1);

            cTime = 0;

            startFill = fillBar.fillAmount;

            float scoreIntoBracket;

            float totalScoreBracketLength;

            if (data.starsUnlocked > 0)
            {
                scoreIntoBracket = data.score - SceneSingleton<GlobalValues>.Instance.GetScoreThreshold(data.level, data.starsUnlocked);
                totalScoreBracketLength = SceneSingleton<GlobalValues>.Instance.GetScoreThreshold(data.level, data.starsUnlocked + 1) - SceneSingleton<GlobalValues>.Instance.GetScoreThreshold(data.level, data.starsUnlocked);
            }
            else
            {
                scoreIntoBracket = data.score;
                totalScoreBracketLength = SceneSingleton<GlobalValues>.Instance.GetScoreThreshold(data.level, data.starsUnlocked + 1);
            }

            // Width of the bracket on the bar times progress through it, capped at 0.93 so the bar
            // stays short of the next star. Take one star, fill levels 0.33 and 0.66, first two
            // thresholds 1000 and 2000, and score 1500. Progress is 0.5 and width is 0.33, so this
            // is 0.165 and endAmount is 0.33 + 0.165 = 0.495.
            float distancePercentage = (starFillLevels[thresholdIndex] - (thresholdIndex > 0 ? starFillLevels[thresholdIndex - 1] : 0)) * Mathf.Clamp(scoreIntoBracket / totalScoreBracketLength, 0, 0.93f);

            // Duration scales with distance, so 0.165 gives 0.0825 seconds. A distance of 0 makes
            // each step infinite, and the loop ends after one frame.
            float fillDuration = distancePercentage * fillStarDuration;

            float endAmount = 0;

            if (data.starsUnlocked == 0)
            {
                endAmount = distancePercentage;
            }
            else
            {
                endAmount = starFillLevels[data.starsUnlocked - 1] + distancePercentage;
            }

            while (cTime < 1)
            {
                cTime += Time.deltaTime / fillDuration;

                fillBar.fillAmount = Mathf.Lerp(startFill, endAmount, cTime);
                scoreTxt.text = ((int)Mathf.Lerp(lerpStartingValue, data.score, cTime)).ToString();
                yield return null;
            }

            if (barFillSound != null)
            {
                // Stops the bar-fill loop by destroying its object once the partial fill is done.
                Destroy(barFillSound.gameObject);
            }

            yield return new WaitForSeconds(starPopRestartTime);
        }
        else
        {
            // With three stars the bar is already at its last level, so only the score text counts
            // up from the last threshold, and only if the score is higher.
            if (lerpStartingValue < data.score)
            {
                cTime = 0;

                while (cTime < 1)
                {
                    cTime += Time.deltaTime / fillStarDuration;

                    scoreTxt.text = ((int)Mathf.Lerp(lerpStartingValue, data.score, cTime)).ToString();
                    yield return 0;
                }
            }

        }

        SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(fanfareClip, transform.position, false, 0f, 1);
    }

    private void CheckStar(int index, ref int crystalNum)
    {
        // Build activates a gem only for a star that earned a new crystal. That crystal is
        // revealed and the gem plays "Pop" with its star index.
        if (gems[index].activeSelf == true)
        {
            prizeCrystals[crystalNum].EnableCrystal();
            prizeCrystalAnimators[crystalNum].SetTrigger("Reveal");

            if (gems[index].activeSelf == true)
            {
                Animator anim = gems[index].GetComponent<Animator>();
                anim.SetInteger("LocationID", index);
                anim.SetTrigger("Pop");
            }

            crystalNum += 1;
        }
    }

    void CrystalFinished()
    {

        // The first finished crystal starts the story dialogue sequence, and later ones only add
        // to the count.
        if(crystalsFinished <= 0)
        {
            SceneSingleton<StoryDialogueManager>.Instance.StartSequence();
        }

        crystalsFinished++;

        // Once the count reaches the number of crystals revealed in FillStars, the continue button
        // fades in.
        if (crystalsFinished >= crystalsUnlocked)
        {
            StartCoroutine(EnableContinueButton());
        }
    }

    /// <summary>
    /// Fades in the button's CanvasGroup, runs the collider reset on its Image components, then
    /// re-enables the Button that Build disabled.
    /// </summary>
    IEnumerator EnableContinueButton()
    {
        if (continueButton != null)
        {
            continueButton.gameObject.SetActive(true);
            yield return StartCoroutine(Utilities.FadeInCanvasGroup(continueButton, 1, 0));
            yield return StartCoroutine(Utilities.ResetCollidersRoutine(continueButton.GetComponents<Image>()));
            continueButton.GetComponent<Button>().enabled = true;
        }
    }

    public void CloseScoreSummary()
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(disappearAudio, transform.position, 1);
        StartCoroutine("HideObjects");
    }

    IEnumerator HideObjects()
    {
        // Waits for the first crystal's prize fade before raising the next transition.
        yield return StartCoroutine(prizeCrystals[0].HidePrizeObject());

        // A new high score routes through avatar select, whose event also runs CloseScreen.
        // Otherwise end-of-level handling runs directly.
        if (data.highScoreLocation >= 0)
        {
            EventsManager.Raise(new OnSceneTransitionToAvatarSelect());
        }
        else
        {
            EventsManager.Raise(new OnEndOfLevelComplete());
        }
    }

    private void OnEndOfLevelCompleteUI(OnEndOfLevelComplete evt)
    {
        if (data.highScoreLocation >= 0)
        {
            SceneSingleton<HighScoreDisplay>.Instance.CloseHighScore();
        }

        prizeCrystals[0].DestroyPrizeObject();
        prizeCrystals[1].DestroyPrizeObject();

        if (prizes != null)
        {
            for (int i = 0; i < prizes.prizeEntries.Length; i++)
            {
                // Every prize whose star requirement is met is passed to UnlockPrize, including
                // ones unlocked earlier.
                if (prizes.starsToUnlock[i] <= data.starsUnlocked)
                {
                    PrizeEntry entry = prizes.prizeEntries[i];
                    SceneSingleton<PrizeManager>.Instance.UnlockPrize(entry, gameMode);
                }
            }
        }

        // Priority order is cinematic first, then quest dialog, then level select.
        if (PAT_CINEMATIC_ACTIVE)
        {
            EventsManager.Raise(new OnSceneTransitionToPatCinematic());
        }
        else if (SHOW_QUEST_DIALOG)
        {
            EventsManager.Raise(new OnSceneTransitionToQuestDialog());
        }
        else
        {
            EventsManager.Raise(new OnSceneTransitionToSelect(true));
        }

        for (int i = 0; i < prizeCrystals.Length; i++)
        {
            prizeCrystals[i].DestroyPrizeObject();
        }

        if (levelSelect != null)
        {
            // Advances only while the level is below the number of level graphics. With 10
            // graphics, level 9 sets 10 and level 10 sets nothing.
            if (data.level < levelSelect.levelGraphic.Length)
            {
                int nextLevelIndex = data.level + 1;
                levelSelect.SetNextLevel(nextLevelIndex);
            }
        }

        // Cleared last, after data has been read for unlocking and routing.
        SceneSingleton<SaveManager>.Instance.ClearLastPlayedGameData();
    }

    public void PlayAudio(AudioClip clip)
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(clip, transform.position, 1f);
    }
}
