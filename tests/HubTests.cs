/*
 * Builds the snowball hub scene out of components and checks it through xUnit facts. The facts
 * cover entering the hub with and without a saved last game, how the level select shows and
 * selects levels, playing a level and coming back, per-mode level saves, stored DLC codes, an
 * instructions pager and the game-over flow. HubTest's constructor hands BuildHub to Host.Scene
 * under the hub's name and registers the prize prefabs as resources. Each test then calls EnterHub
 * and reads the fields BuildHub filled while the scene loaded. Played stores a finished game and
 * destroys its SaveManager, so the next load reads that game from the save.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The snowball hub as its scene holds it: saves, prizes, level select, summary and leaderboard.
/// Snowball prizes: level 1 Jake (1 star) and Bubblegum (2), level 2 Marceline (3, a pack
/// not owned); glider level 1 Jake. Jake's alternate is Jake Glider.
/// </summary>
public abstract class HubTest : GameTest
{
    /// <summary>
    /// Scene name shared by Host.Scene, Host.LoadScene and the FPSKickedOut check in the first
    /// test.
    /// </summary>
    protected const string HUB = "Snowball Fight HUB";
    protected HubCanvasController hub;
    protected LevelSelectContainer select;
    protected LevelStartCanvas startCanvas;
    protected LevelCompleteSequencer window;
    protected LevelCompleteUI summary;
    protected GameNavigationButtons nav;
    protected HighScoreDisplay board;
    protected StoryDialogueUI dialogue;
    protected AvartarSelectManager avatars;
    protected CanvasGroup continueButton;
    protected PrizeEntry jake, gum, marceline, jakeGlider;

    /// <summary>
    /// Creates a new GameObject named by name, or after the component type when name is null, adds
    /// T to it and parents it when a parent is given. It then reads fields as alternating
    /// name/value pairs, stepping by two, so ("levelCount", 3) sets levelCount to 3 through
    /// Host.Set. Every name therefore needs a value after it.
    /// </summary>
    protected static T Add<T>(GameObject parent, string name, params object[] fields) where T : Component
    {
        var c = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
        if (parent != null) c.transform.SetParent(parent.transform);
        for (int i = 0; i < fields.Length; i += 2) Host.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>
    /// Adds T to the given component's own GameObject rather than to a new one, and sets a "layers"
    /// field only when layer names are passed.
    /// </summary>
    protected static T On<T>(Component c, params string[] layers) where T : Component
    {
        var added = c.gameObject.AddComponent<T>();
        if (layers.Length > 0) Host.Set(added, "layers", layers);
        return added;
    }

    /// <summary>
    /// A sprite here carries only a name, and Shown reads that name back as one character.
    /// </summary>
    protected static Sprite Sprite(string name) { return new UnityEngine.Sprite { name = name }; }
    protected static AudioClip Clip() { return AudioClip.Create("clip", 100, 1, 1000, false); }
    protected static Image Img() { return Add<Image>(null, null); }
    protected static Text Label(string text = "") { return Add<Text>(null, null, "m_Text", text); }
    /// <summary>
    /// Joins each image's sprite name, with "." for an image without a sprite. Three stars with
    /// sprites I, C and none read "IC.".
    /// </summary>
    protected static string Shown(IEnumerable<Image> images) { return string.Concat(images.Select(i => i.sprite?.name ?? ".")); }

    /// <summary>Three stars: sprites * star, C crystal, I indent, - unfinished, G crystal grey.</summary>
    protected static StarImage[] Stars() { return Enumerable.Range(0, 3).Select(i => Add<StarImage>(null, null, "star", Sprite("*"), "starCrystal", Sprite("C"), "starIndent", Sprite("I"), "starUnfinished", Sprite("-"), "starCrystalIndentGrey", Sprite("G"))).ToArray(); }

    /// <summary>
    /// Splits an alternating list into entries at even positions and star counts at odd ones.
    /// (jake, 1, gum, 2) gives entries [jake, gum] and starsToUnlock [1, 2], and no arguments gives
    /// a level with no prizes. Each odd item must be a boxed int for Cast&lt;int&gt;.
    /// </summary>
    static PrizeEntriesForLevel Prizes(params object[] entryStars) { return new PrizeEntriesForLevel { prizeEntries = entryStars.Where((o, i) => i % 2 == 0).Cast<PrizeEntry>().ToArray(), starsToUnlock = entryStars.Where((o, i) => i % 2 == 1).Cast<int>().ToArray() }; }

    protected HubTest()
    {
        // BuildHub runs each time this scene name is loaded, so the fields below always point at
        // the latest hub.
        Host.Scene(HUB, BuildHub);
        // Prize prefabs sit under "Prizes/" and the locked one under "Locked/", the folders set on
        // the PrizeManager in BuildHub. Their clones show up as "Jake(Clone)" and so on in the
        // summary tests.
        Host.Resource("Prizes/Jake", Host.Prefab("Jake"));
        Host.Resource("Prizes/Bubblegum", Host.Prefab("Bubblegum"));
        Host.Resource("Prizes/Jake Glider", Host.Prefab("Jake Glider"));
        Host.Resource("Locked/Marceline", Host.Prefab("Locked Marceline"));
    }

    protected void BuildHub()
    {
        // Both save managers get three levels, matching the three level select elements and the
        // three scene names below.
        Add<SaveManager>(null, null, "levelCount", 3);
        Add<LevelSaveManager>(null, null, "levelCount", 3);
        Add<DLCManager>(null, null);
        var audio = Add<AudioManager>(null, null);
        Host.Set(Host.Set(Host.Set(audio, "uiAudioSource", On<AudioSource>(audio)), "musicSource", On<AudioSource>(audio)), "sfxTrack", On<AudioSource>(audio));
        // Each of the three levels gets the same thresholds of 100, 200 and 300.
        Add<GlobalValues>(null, null, "scoreThresholds", Enumerable.Range(0, 3).Select(i => new ScoreThresholds { thresholds = new[] { 100, 200, 300 } }).ToArray());
        var prizes = Add<PrizeManager>(null, null, "folderName", "Prizes", "lockedFolderName", "Locked");
        // Each prize sits under the PrizeManager's object, uses its own name as prizeName, and
        // gets the dialogue term "<name> Term", for example "Jake Term", which the summary tests
        // read back from the dialogue.
        PrizeEntry Prize(string name, QUEST_GROUP group = QUEST_GROUP.NULL) => Add<PrizeEntry>(prizes.gameObject, name, "prizeName", name, "questGroup", group, "dataForDialogueUI", new StoryDialogueEntry { term = name + " Term" });
        jake = Prize("Jake");
        gum = Prize("Bubblegum");
        marceline = Prize("Marceline");
        // Code 1 is not in DLCManager's default list, which holds only INCLUDED (code 0, as the
        // DLC test shows), so Marceline's pack counts as not owned.
        marceline.dlcPack = (DLCCode)1;
        jakeGlider = Prize("Jake Glider");
        // When Jake is already held in the other mode, the summary reveals and grants Jake Glider
        // in his place.
        jake.alternatePrizeEntries = jakeGlider;
        // The outer array is indexed by mode, and each inner array by level with level 1 first.
        // Level 3 has no prizes in either mode.
        prizes.prizeEntries = new[]
        {
            new PrizeManager.PrizeEntriesForMode { prizes = new[] { Prizes(jake, 1), Prizes(), Prizes() } },
            new PrizeManager.PrizeEntriesForMode { prizes = new[] { Prizes(jake, 1, gum, 2), Prizes(marceline, 3), Prizes() } },
        };

        // Elements are built for levelIDs 1 to 3 in order, so levelGraphic[0] is level 1.
        var elements = Enumerable.Range(1, 3).Select(id => Add<LevelSelectElement>(null, "Level " + id, "levelID", id, "selectionButtonImage", Img(), "stars", Stars(), "activeGraphic", new GameObject("Open"), "inactiveGraphic", new GameObject("Locked"), "selectedAudioClip", Clip(), "lockedAudioClips", new[] { Clip() })).ToArray();
        // Layer 1 is "NotPlayed" and layer 2 is "Disabled", the indexes the level select tests
        // read with GetLayerWeight.
        foreach (var e in elements) e.anim = On<Animator>(e, "Base Layer", "NotPlayed", "Disabled");
        startCanvas = Add<LevelStartCanvas>(null, null, "levelTitleTxt", Label(), "topScoreTxt", Label(), "stars", Enumerable.Range(0, 3).Select(i => Img()).ToArray());
        On<Animator>(startCanvas);
        select = Add<LevelSelectContainer>(null, null, "gameMode", PrizeManagerGameMode.SNOWBALL, "startCanvas", startCanvas, "levelGraphic", elements, "canvas", Add<CanvasGroup>(null, null));
        On<Animator>(select);
        // The level select test checks that "Generic Level" is loaded next to the numbered level
        // scene, e.g. "Snowball 1" for level 1.
        Add<GameFlowManager>(null, null, "genericScene", "Generic Level", "sceneNames", new List<string> { "Snowball 1", "Snowball 2", "Snowball 3" });

        window = Add<LevelCompleteSequencer>(null, "Level Complete");
        On<Animator>(window);
        nav = Add<GameNavigationButtons>(null, null);
        // The installer is given the navigation buttons and the level complete window. The first
        // test shows the navigation hidden while that window opens for a saved game.
        Add<HUBInstaller>(null, null, "gameNavigationButtons", nav, "levelCompleteSequencer", window);
        // Finn's collider is the only character the hub controller is given.
        hub = Add<HubCanvasController>(null, null, "completeScreen", window, "characters", new Collider[] { Add<BoxCollider>(null, "Finn") });

        // The dialogue text goes through a Localize on a Text, whose Term shows which prize the
        // summary revealed.
        dialogue = Add<StoryDialogueUI>(null, null, "characterImage", Img(), "text", On<I2.Loc.Localize>(Label()), "revealTrigger", "Reveal", "hideTrigger", "Hide");
        On<Animator>(dialogue);
        Add<StoryDialogueManager>(null, null, "ui", dialogue);
        // Three leaderboard rows, each with its own animator for the "Highlight" flag the high
        // score test reads.
        var rows = Enumerable.Range(0, 3).Select(i => Add<HighScoreEntry>(null, "Row " + i, "levelNameTxt", Label(), "highScoreValuetxt", Label(), "avartar", Img(), "stars", Enumerable.Range(0, 3).Select(s => Img()).ToArray())).ToArray();
        foreach (var row in rows) row.anim = On<Animator>(row);
        board = Add<HighScoreDisplay>(null, null, "entries", rows);
        avatars = Add<AvartarSelectManager>(null, null);
        Add<VRCameraFade>(null, null, "fadeImage", Img());
        new GameObject("Quest").tag = "QuestPos";

        // Two prize crystals, each with its own "Prize" transform. The revealed model is cloned
        // under that transform as child 0.
        var crystals = Enumerable.Range(0, 2).Select(i => Add<LevelCompleteIceCrystalAnimationCallback>(null, "Crystal " + i, "iceParticle", Add<ParticleSystem>(null, null), "snowParticle", Add<ParticleSystem>(null, null), "objectParentLocation", new GameObject("Prize").transform, "container", new GameObject("Container"), "prizeRevealMaterial", new Material(), "itemUnlockAnimator", Add<Animator>(null, null))).ToArray();
        // Gems start inactive.
        var gems = Enumerable.Range(0, 3).Select(i => { var g = Add<Animator>(null, "Gem " + i).gameObject; g.SetActive(false); return g; }).ToArray();
        continueButton = Add<CanvasGroup>(null, "Continue");
        On<Button>(continueButton);
        On<Image>(continueButton);
        // The health bonus label starts as "HEALTH BONUS: ", and the summary tests expect the
        // bonus appended to it. starFillLevels 0.3, 0.6 and 1 are the fill points for one, two and
        // three stars.
        summary = Add<LevelCompleteUI>(null, null, "stars", Stars(), "starAnimators", Enumerable.Range(0, 3).Select(i => Add<Animator>(null, null)).ToArray(), "gems", gems, "prizeCrystals", crystals, "prizeCrystalAnimators", crystals.Select(c => On<Animator>(c)).ToArray(),
            "starFillLevels", new[] { 0.3f, 0.6f, 1f }, "gameMode", PrizeManagerGameMode.SNOWBALL, "scoreTxt", Label(), "levelSelect", select, "iceCrystalLeft", new GameObject("Left"), "iceCrystalRight", new GameObject("Right"),
            "fillBar", Img(), "barFillClip", Clip(), "continueButton", continueButton, "fanfareClip", Clip(), "particleEffectSFX", Clip(), "confetti", Add<ParticleSystem>(null, null),
            "multiplierBonusText", Label(), "healthBonusText", Label("HEALTH BONUS: "), "passivePower", Host.Asset<SpecialPowerDataFloat>(p => { p.chosenEnumIndex = 0; p.targetValueWithoutPassiveBoost = 1.5f; }), "selectAvartarUI", avatars);
        // A click on continue closes the score summary, and the summary tests close it only this
        // way.
        Host.Listen(continueButton.GetComponent<Button>().onClick, (UnityAction)summary.CloseScoreSummary);
    }

    /// <summary>What a finished level saved (as PlayerScoreManager saves it), on the leaderboard or off it.</summary>
    internal static void Played(int level, int score, int stars, int health = 0, bool ranked = true)
    {
        // Played keeps rank at -1 for an unranked game and stores it as is. A ranked game stores
        // the leaderboard position AddToLeaderBoard reports. The manager is destroyed after Save,
        // so the next scene load reads the game from the save.
        var save = Make<SaveManager>();
        int rank = -1;
        if (ranked) save.AddToLeaderBoard(level, score, stars, CharacterAvartar.FINN, out rank);
        save.StoreLastGameData(level, score, stars, rank, health);
        save.Save();
        Object.DestroyImmediate(save.gameObject);
    }

    protected void EnterHub()
    {
        // Advances one frame after loading before the test looks at the hub.
        Host.LoadScene(HUB);
        Host.Frame();
    }
}

public class HubTests : HubTest
{
    /// <summary>
    /// The first entry has no saved game. It shows the navigation, raises ParentalCanBeLocked with
    /// true, and pausing stores no FPSKickedOut key. After Played(1, 150, 1), the next entry opens
    /// the level complete window instead, hides the navigation and the select, raises false, and
    /// pausing stores the hub's name under FPSKickedOut.
    /// </summary>
    [Fact]
    public void EnteringTheHub_ShowsTheSelect_OrTheSummaryOfASavedGame_AndKeepsTheSceneWhenLeftDuringIt()
    {
        var locks = new List<bool>();
        var owner = new GameObject();
        // The listener's owner survives scene loads, so it hears the events of both hub entries.
        Object.DontDestroyOnLoad(owner);
        EventListener.Add<ParentalCanBeLockedEvent>(owner, e => locks.Add(e.canBeLocked));
        EnterHub();
        Assert.True(nav.gameObject.activeSelf);
        Assert.True(locks.Last());
        Host.ApplicationPause(true);
        Assert.False(PlayerPrefs.HasKey("FPSKickedOut"));

        Played(1, 150, 1);
        EnterHub();
        Assert.False(nav.gameObject.activeSelf);
        Assert.True(window.GetComponent<Animator>().GetBool("OpenLevelComplete"));
        Assert.False(select.gameObject.activeSelf);
        Assert.False(locks.Last());
        Host.ApplicationPause(true);
        Assert.Equal(HUB, PlayerPrefs.GetString("FPSKickedOut"));
    }

    /// <summary>Level 1 played (1 star, 150), level 2 open, as the snowball levels saved them.</summary>
    private static void PlayedFirstLevel()
    {
        // Writes level 1 as played with one star and a top score of 150, and opens level 2. The
        // Restart makes the hub read this save afresh.
        var levels = Make<LevelSaveManager>(null, l => Host.Set(l, "levelCount", 3));
        var first = levels.GetLevel(1);
        first.levelPlayed = true;
        first.starsUnlocked = 1;
        first.topScore = 150;
        levels.GetLevel(2).levelUnlocked = true;
        levels.Save();
        Host.Restart();
    }

    [Fact]
    public void LevelSelect_ShowsTheSavedLevels_SelectsTheNextOne_AndAnotherWhenLookedAt()
    {
        PlayedFirstLevel();
        EnterHub();
        var elements = select.levelGraphic;
        // Level 1, with one star, shows indent, crystal and unfinished. Level 2, open but not
        // played, shows only its third slot as crystal.
        Assert.Equal("IC-", Shown(elements[0].stars));
        Assert.Equal("..C", Shown(elements[1].stars));
        // Level 2 weighs in the "NotPlayed" layer and locked level 3 the "Disabled" layer. The
        // start canvas titles level 2, the next level after the one played.
        Assert.Equal(1f, elements[1].anim.GetLayerWeight(1));
        Assert.Equal(1f, elements[2].anim.GetLayerWeight(2));
        Assert.Equal("LEVEL 2", Host.Get<Text>(startCanvas, "levelTitleTxt").text);

        int selected = 0;
        EventListener.Add<SelectLevelEvent>(hub.gameObject, e => selected = e.levelNumber);
        // Hovers and selects level 3 and then level 1. After the last select, the event reports 1,
        // the start canvas shows level 1's title and saved score 150, and level 2's Selected flag
        // is cleared.
        foreach (var level in new[] { elements[2], elements[0] })
        {
            ExecuteEvents.Execute(level.gameObject, new PointerEventData(null), ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.Execute(level.gameObject, new PointerEventData(null), ExecuteEvents.selectHandler);
        }
        Assert.Equal(1, selected);
        Assert.Equal("LEVEL 1", Host.Get<Text>(startCanvas, "levelTitleTxt").text);
        Assert.Equal("150", Host.Get<Text>(startCanvas, "topScoreTxt").text);
        Assert.False(elements[1].anim.GetBool("Selected"));
    }

    [Fact]
    public void LevelSelect_DebugUnlock_OpensEveryLevelWithoutChangingTheSave()
    {
        EnterHub();
        // Debug unlock drops the "Disabled" weight on every element, yet the saved level 3 stays
        // locked. UNLOCKED is static, so it is cleared again before other tests run.
        select.SetDebugUnlock(true);
        LevelSelectContainer.UNLOCKED = false;
        Assert.All(select.levelGraphic, e => Assert.Equal(0f, e.anim.GetLayerWeight(2)));
        Assert.False(SceneSingleton<LevelSaveManager>.Instance.GetLevel(3).levelUnlocked);
    }

    [Fact]
    public void Play_LoadsTheChosenLevelWithTheGenericScene_AndTheLevelReturnsToThisHub()
    {
        // The level scene holds its own LevelSaveManager and level manager. The hub here is built
        // under another name ("Night Hub") to show that the level returns to the hub it was
        // entered from.
        Host.Scene("Snowball 1", () => { Add<LevelSaveManager>(null, null); Add<SnowFight.LevelManager>(null, null, "endOfLevelSequence", Add<Sequencer>(null, null)); });
        Host.Scene("Night Hub", BuildHub);
        Host.Scene("Generic Level", () => { });
        PlayedFirstLevel();
        Host.LoadScene("Night Hub");
        Host.Frame();
        ExecuteEvents.Execute(select.levelGraphic[0].gameObject, null, ExecuteEvents.selectHandler);
        var canPlay = new UnityEvent();
        // Pressing play raises canPlay, which plays a sequence that raises
        // "OnTransitionFromSnowHub". Three frames later, level 1's scene is active with "Generic
        // Level" loaded beside it, the level number is 1 and level 1 is marked played.
        // LoadNextSceneEvent then brings back "Night Hub".
        var play = Host.Build(() => Add<PlayButton>(null, null, "canPlay", canPlay));
        var transition = Host.Build(() => Add<Sequencer>(null, null, "steps", new[] { new Sequencer.Step { element = Add<SequenceEvent>(null, null, "gameEventString", "OnTransitionFromSnowHub") } }));
        Host.Listen(canPlay, (UnityAction)transition.Play);

        play.OnPressed();
        Host.Frame(3);

        Assert.Equal("Snowball 1", SceneManager.GetActiveScene().name);
        Assert.True(SceneManager.GetSceneByName("Generic Level").IsValid());
        Assert.Equal(1, LevelNumberManager.Instance.GetLevelNumber());
        Assert.True(SceneSingleton<LevelSaveManager>.Instance.GetLevel(1).levelPlayed);
        EventsManager.Raise(new LoadNextSceneEvent());
        Host.Frame();
        Assert.Equal("Night Hub", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SavedLevels_KeepStarsAndScorePerMode_FirstOpen_NoneAfterTheLast()
    {
        // Each save key keeps its own progress. With three levels, level 1 starts unlocked, level
        // 2 locked, and GetLevel(4) returns null. Changes saved under "SnowballLevels" are read
        // back after a restart while "GliderLevels" stays at its defaults.
        LevelSaveManager Levels(string key) => Make<LevelSaveManager>(key, l => Host.Set(Host.Set(l, "saveKey", key), "levelCount", 3));
        var snowball = Levels("SnowballLevels");
        Assert.True(snowball.GetLevel(1).levelUnlocked);
        Assert.False(snowball.GetLevel(2).levelUnlocked);
        Assert.Null(snowball.GetLevel(4));
        snowball.GetLevel(1).starsUnlocked = 2;
        snowball.GetLevel(2).levelUnlocked = true;
        snowball.Save();

        Host.Restart();
        Assert.Equal(2, Levels("SnowballLevels").GetLevel(1).starsUnlocked);
        Assert.True(Levels("SnowballLevels").GetLevel(2).levelUnlocked);
        Assert.False(Levels("GliderLevels").GetLevel(2).levelUnlocked);
    }

    [Fact]
    public void DLCList_HoldsOnlyTheIncludedPack_AndKeepsTheStoredCodesAcrossARestart()
    {
        // A fresh manager lists only INCLUDED. After codes 0 and 7 are stored as JSON under "DLC",
        // the list read after a quit and restart is INCLUDED and then code 7, so code 0 reads as
        // INCLUDED.
        Assert.All(Make<DLCManager>().unlockedDLC.unlockedDLC, c => Assert.Equal(DLCCode.INCLUDED, c));
        PlayerPrefs.SetString("DLC", "{\"unlockedDLC\":[0,7]}");
        Make<DLCManager>();
        Host.Quit();
        Host.Restart();
        Assert.Equal(new[] { DLCCode.INCLUDED, (DLCCode)7 }, Make<DLCManager>().unlockedDLC.unlockedDLC);
    }

    [Fact]
    public void InstructionsPage_PagesThroughItsTerms()
    {
        // Three pages, A to C. On the first page left is not interactable. Two steps right reach C
        // and disable right, and one step back enables both.
        var page = Host.Build(() => Add<InstructionsPage>(null, null, "pageEntries", new[] { "A", "B", "C" }.Select(t => new InstructionsPageEntry { description = t }).ToArray(),
            "descriptionLocalize", On<I2.Loc.Localize>(Label()), "spriteImage", Img(), "leftButton", Add<Button>(null, null), "rightButton", Add<Button>(null, null)));
        Assert.False(Host.Get<Button>(page, "leftButton").interactable);
        page.OnArrowPressed(1);
        page.OnArrowPressed(1);
        Assert.False(Host.Get<Button>(page, "rightButton").interactable);
        Assert.Equal("C", Host.Get<I2.Loc.Localize>(page, "descriptionLocalize").GetComponent<Text>().text);
        page.OnArrowPressed(-1);
        Assert.True(Host.Get<Button>(page, "leftButton").interactable && Host.Get<Button>(page, "rightButton").interactable);
    }

    [Fact]
    public void GameOver_ShowsItsMessage_ThenChangesScene()
    {
        // The game-over canvas starts hidden and is active after 2.1 seconds. After 2.1 more
        // seconds the scene is "Main Menu", opened by the OpenScene3D on the main camera with no
        // fade.
        Host.Scene("Main Menu", () => { });
        var canvas = Host.Build(() => Add<Canvas>(null, null));
        canvas.gameObject.SetActive(false);
        var gameOver = Make<GameOverManager>(null, g => Host.Set(g, "gameOverCanvas", canvas));
        Host.Build(() => { var camera = Add<Camera>(null, null); camera.tag = "MainCamera"; On<OpenScene3D>(camera); Host.Set(Host.Set(camera.GetComponent<OpenScene3D>(), "sceneName", "Main Menu"), "fadeTime", 0f); });

        gameOver.DisplayGameoverMessage();
        Host.Seconds(2.1f);
        Assert.True(canvas.gameObject.activeSelf);
        Host.Seconds(2.1f);
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }
}
