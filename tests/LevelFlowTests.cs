/*
 * Exercises a level's lifecycle from start to finish: the start, the end-of-level warning,
 * completion, failure, quit, a tutorial step and the save reset. Flow builds a LevelManager with
 * two sequences. Its end sequence raises a completion event, runs the ending element and then
 * loads the next scene. Its quit sequence only loads the next scene. Sequence and Event wrap
 * elements into a Sequencer through Host.Build, and Play runs a sequence holding a single event.
 * Saved restarts the host and reads the stored level back through fresh save managers, so each
 * result is checked as the next run would load it.
 */
using System.Linq;
using SnowFight;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SnowballTests;

public class LevelFlowTests : GameTest
{
    /// <summary>The level's flow: its manager with end and quit sequences, the saves, the score, the hubs.</summary>
    internal static LevelManager Flow(string hub = null)
    {
        // Both hub scenes are registered so that either one can be loaded: "Hub" when a launch
        // object names it, and "Snowball Fight HUB" otherwise, as the completion tests assert.
        Host.Scene("Hub", () => { });
        Host.Scene("Snowball Fight HUB", () => { });
        return Host.Build(() =>
        {
            // A LevelLoadObject is created only when a hub name is given. Its levelToLoad is the
            // scene that completion and quit end in.
            if (hub != null) Go("Launch").AddComponent<LevelLoadObject>().levelToLoad = hub;
            Go("Saves").AddComponent<LevelSaveManager>().gameObject.AddComponent<SaveManager>();
            // The score manager gets four thresholds, all zero.
            Add<PlayerScoreManager>(Go("Score"), "scoreThresholds", new int[4]);
            var ending = Go("Ending").AddComponent<SequenceEndingLevelEvent>();
            // The failure test sets the delay on step zero, so it depends on LevelCompletedEvent
            // staying first, ahead of the ending element and the scene load.
            return Add<LevelManager>(Go("Level"), "endOfLevelSequence", Sequence(Event("LevelCompletedEvent"), ending, Event("LoadNextSceneEvent")),
                "quitSequence", Sequence(Event("LoadNextSceneEvent")));
        });
    }

    static Sequencer Sequence(params SequenceElementBase[] elements)
    {
        // Each element becomes one Step, in the order given, with every field other than element
        // left at its default.
        return Host.Build(() => Add<Sequencer>(Go("Sequence"), "steps", elements.Select(e => new Sequencer.Step { element = e }).ToArray()));
    }

    static SequenceEvent Event(string name) { return Host.Build(() => Add<SequenceEvent>(Go(name), "gameEventString", name)); }

    /// <summary>
    /// Each call builds a new single-step sequence, so playing the same event name twice creates
    /// separate objects.
    /// </summary>
    static void Play(string name) { Sequence(Event(name)).Play(); }

    /// <summary>
    /// Errors are checked before Restart, while the level run's errors are still in Host.Errors.
    /// The new LevelSaveManager and SaveManager then read what was persisted.
    /// </summary>
    static LevelSaveManager.Level Saved(int level, out SaveManager save)
    {
        Assert.Empty(Host.Errors);
        Host.Restart();
        var levels = Make<LevelSaveManager>();
        save = levels.gameObject.AddComponent<SaveManager>();
        return levels.GetLevel(level);
    }

    [Fact]
    public void Start_MarksPlayed_MusicAndHudComeIn()
    {
        Level();
        Flow();
        var hud = Host.Build(() => Go("HUD").AddComponent<CanvasGroup>());
        Host.Build(() => Add<HUDFader>(hud.gameObject, "canvasGroups", new[] { hud }));
        Host.Frame();
        // After one frame, and before LevelStartEvent, the level is already marked played and the
        // HUD is fully transparent.
        Assert.True(LevelSaveManager.Instance.GetLevel(1).levelPlayed);
        Assert.Equal(0f, hud.alpha);

        Play("LevelStartEvent");
        Host.Frame();
        Assert.Equal("Intro", AudioManager.Instance.musicSource.clip.name);
        // Five seconds later the intro clip has given way to the main track and the HUD fader has
        // raised alpha to one.
        Host.Seconds(5f);
        Assert.Equal("Main", AudioManager.Instance.musicSource.clip.name);
        Assert.Equal(1f, hud.alpha);
    }

    [Fact]
    public void EndWarning_CountdownAndHorn()
    {
        Level();
        var timer = Host.Build(() => { var t = Go("Timer"); return Add<EndOfLevelTimer>(t, "timerText", t.AddComponent<Text>(), "canvasGroup", t.AddComponent<CanvasGroup>()); });

        Play("EndOfLevelWarningEvent");
        Host.Frame();
        Assert.True(Playing("FINAL_WAVE_AIR_HORN"));
        Host.Seconds(2.2f);
        // 2.2 seconds after the warning the countdown reads 29 and the timer's canvas is fully
        // shown.
        Assert.Equal("29", timer.GetComponent<Text>().text);
        Assert.Equal(1f, timer.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void Completion_SavesResultAndAvatar_ThenHub()
    {
        // The last avatar is stored before the level is built, under the key as the code spells
        // it, so the leaderboard entry carries JAKE.
        PlayerPrefs.SetString("Last Avartar", "JAKE");
        Level();
        Flow("Hub");
        // The target stands twenty units ahead with a base value of one and is hit three times
        // before the end.
        var target = Host.Build(() => Add<Scoreable>(Go("Target", null, Vector3.forward * 20), "baseValue", 1));
        Host.Frame();
        for (int i = 0; i < 3; i++) target.SendMessage("SM_HitBySnowball");

        Play("StartEndOfLevelEvent");
        Host.Frame(3);
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
        var level = Saved(1, out var save);
        Assert.Equal((250, 2), (level.topScore, level.starsUnlocked));
        Assert.True(LevelSaveManager.Instance.GetLevel(2).levelUnlocked);
        Assert.Equal((250, CharacterAvartar.JAKE), (save.LeaderBoard[0].score, save.LeaderBoard[0].avatar));
        var last = save.GetLastPlayedLevel();
        // The last-played record holds level 1, a score of 250, 2 stars, a high score location of
        // 0 and a health bonus of 100, with the player never hit.
        Assert.Equal((1, 250, 2, 0, 100), (last.level, last.score, last.starsUnlocked, last.highScoreLocation, last.healthBonusScore));
    }

    [Fact]
    public void Completion_LastLevelNoStarNoLaunch_DefaultHub()
    {
        var player = Level();
        // Level ten stands in for the last level, and no hub is named, so the default hub loads.
        Singleton<LevelNumberManager>.Instance.SetLevelNumber(10);
        Flow();
        Host.Frame();
        // Here the player is hit five times and no target is. The saved result is 50 with no
        // stars, and the avatar falls back to FINN because no last avatar was stored.
        for (int i = 0; i < 5; i++) player.SendMessage("SM_HitBySnowball");

        Play("StartEndOfLevelEvent");
        Host.Frame(3);
        Assert.Equal("Snowball Fight HUB", SceneManager.GetActiveScene().name);
        var level = Saved(10, out var save);
        Assert.Equal((50, 0), (level.topScore, level.starsUnlocked));
        Assert.Equal(CharacterAvartar.FINN, save.LeaderBoard[0].avatar);

        Host.Restart();
        Level();
        // GlobalValues is removed before the flow is built. That run saves level one with three
        // stars and a health bonus of 0.
        Object.DestroyImmediate(Object.FindObjectOfType<GlobalValues>().gameObject);
        Flow();
        Host.Frame();
        Play("StartEndOfLevelEvent");
        Host.Frame(3);
        level = Saved(1, out save);
        Assert.Equal((0, 3, 0), (level.topScore, level.starsUnlocked, save.GetLastPlayedLevel().healthBonusScore));
    }

    [Fact]
    public void Failure_StopsEnd_FallsFadesWaits_HubUnsaved()
    {
        var player = Level();
        var level = Flow("Hub");
        // A two-second delay on the LevelCompletedEvent step means the player's hits land while
        // the end sequence is still waiting.
        Host.Get<Sequencer.Step[]>(Host.Get<Sequencer>(level, "endOfLevelSequence"), "steps")[0].delay = 2f;
        var fade = Host.Build(() =>
        {
            var camera = Go("Fade");
            Add<VRCameraFade>(camera, "fadeImage", camera.AddComponent<Image>());
            Add<FadePanelColourChanger>(camera, "changeAtStart", false).gameObject.AddComponent<FadeAtEndLevel>();
            // The fallback sits on the player, so the failure moves the player to (0, 0, -2).
            Add<PlayerFallbackOnLevelFailed>(player, "fallbackPosition", new Vector3(0, 0, -2));
            return camera.GetComponent<Image>();
        });
        Host.Frame();
        Play("StartEndOfLevelEvent");
        Host.Frame();
        for (int i = 0; i < 10; i++) player.SendMessage("SM_HitBySnowball");

        // The expected timeline: at 1.5 s the player has been moved back; at 5 s the fade has
        // begun and the level is still active; at 6 s the hub is loaded.
        Host.Seconds(1.5f);
        Assert.Equal(new Vector3(0, 0, -2), player.transform.position);
        Host.Seconds(3.5f);
        Assert.True(fade.color.a > 0f);
        Assert.NotEqual("Hub", SceneManager.GetActiveScene().name);
        Host.Seconds(1f);
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
        // Neither key exists, so the failed run wrote no level saves and no save data.
        Assert.False(PlayerPrefs.HasKey("SnowballLevels") || PlayerPrefs.HasKey("SaveData"));
    }

    [Fact]
    public void Quit_PlaysTheQuitSequence()
    {
        Level();
        Flow("Hub");
        Host.Frame();
        Play("LevelQuitEvent");
        Host.Frame(2);
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialStep_HoldsUntilNoPenguinIsLeft()
    {
        Level();
        // There is one penguin. The tutorial step starts disabled and is enabled by the sequence's
        // first element.
        var penguin = Penguin(Ahead, Ahead);
        var pause = Make<SequencePause>();
        var step = Make<AllPenguinsDestroyedBehaviour>("Step", b => b.enabled = false);
        // The step's completion resumes the pause, and only then can the warning event that
        // follows it fire.
        Host.Listen(Host.Get<UnityEvent>(step, "onActionCompleted"), (UnityAction)pause.ResumeSequencer);
        var enable = Host.Build(() => Add<SequenceEnableBehaviour>(Go("Enable"), "behaviour", step, "setEnabledTo", true));
        int warnings = 0;
        EventListener.Add<EndOfLevelWarningEvent>(pause.gameObject, e => warnings++);
        Sequence(enable, pause, Event("EndOfLevelWarningEvent")).Play();
        // While the penguin lives, the sequence stays held at the pause, so no warning has been
        // heard after a second.
        Host.Seconds(1f);
        Assert.Equal(0, warnings);

        penguin.QuickKill();
        Host.Frame(3);
        Assert.Equal(1, warnings);
    }

    [Fact]
    public void Reset_WipesTheSavedProgress()
    {
        PlayerPrefs.SetString("SnowballLevels", "{}");
        PlayerPrefs.Save();
        // The button's click is wired to the reset component and invoked at once; after a restart
        // the saved key is gone.
        Make<Button>("Reset", b => Host.Listen(b.onClick, (UnityAction)b.gameObject.AddComponent<SnowballSaveDataReset>().OnClick)).onClick.Invoke();
        Host.Restart();
        Assert.False(PlayerPrefs.HasKey("SnowballLevels"));
    }
}
