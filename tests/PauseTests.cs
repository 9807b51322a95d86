/*
 * Covers pausing and the systems that force it: holding a touch pauses and resumes, the frame-rate
 * warning pauses, the parental time lock kicks out to the menu and shows a countdown, and the
 * camera fades. MakeFade builds the camera fade with a clear overlay, a fade canvas at sorting
 * order 10 and a pause canvas. It stores them in fields that PauseInFront and the overlay checks
 * read, and since xUnit creates a new instance per test, those fields belong to one test only.
 * Hold is a 1.2-second touch followed by two frames. MakeHub starts the play timing in test mode
 * and then opens the hub.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseTests : GameTest
{
    private Image overlay;
    private Canvas fadeCanvas, pauseCanvas;

    /// <summary>The VR camera's fade overlay (clear) and the pause canvas behind it.</summary>
    private VRCameraFade MakeFade()
    {
        return Make<VRCameraFade>("Fade", f =>
        {
            overlay = new GameObject("Overlay").AddComponent<Image>();
            overlay.color = Color.clear;
            fadeCanvas = new GameObject("FadeCanvas").AddComponent<Canvas>();
            // Order 10 is the bar: the pause canvas counts as in front only when its own order is
            // above it.
            fadeCanvas.sortingOrder = 10;
            pauseCanvas = new GameObject("PauseCanvas").AddComponent<Canvas>();
            Host.Set(f, "fadeImage", overlay);
            Host.Set(f, "fadeCanvas", fadeCanvas);
            Host.Set(f, "pauseCanvas", pauseCanvas);
        });
    }

    private static FadePanelColourChanger MakePanel(Color colour, bool atStart = false)
    {
        // Both fields are set inside Make's setup. When atStart is true, the panel fades the
        // overlay to its colour by itself.
        return Make<FadePanelColourChanger>("Panel", p => Host.Set(Host.Set(p, "startColour", colour), "changeAtStart", atStart));
    }

    private static void Hold()
    {
        Host.TouchBegin();
        Host.Seconds(1.2f);
        Host.TouchEnd();
        Host.Frame(2);
    }

    private bool PauseInFront => pauseCanvas.sortingOrder > fadeCanvas.sortingOrder;

    [Fact]
    public void HoldingTheHeadset_PausesTimeAndAudio_AndASecondHoldResumes()
    {
        MakeFade();
        Make<MainMenu>();
        Make<TapHandler>();
        var music = Make<AudioSource>("Music", s =>
        {
            // The clip is sixty seconds long, so the music is still playing through both holds.
            s.clip = AudioClip.Create("song", 44100 * 60, 1, 44100, false);
            s.gameObject.AddComponent<AudioPauser>();
        });
        var heard = new System.Collections.Generic.List<bool>();
        // Records each pause event's state; the two holds must give true and then false. The
        // listener is removed at the end of the test.
        Action<PauseEvent> listener = e => heard.Add(e.isPaused);
        EventsManager.AddListener(listener);
        Host.Frame();
        music.Play();

        Hold();
        Assert.True(PauseManager.IS_PAUSED);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.True(PauseInFront);

        Hold();
        Assert.False(PauseManager.IS_PAUSED);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.False(PauseInFront);
        Assert.Equal(new[] { true, false }, heard);
        EventsManager.RemoveListener(listener);
    }

    private FrameRateMonitor MakeMonitor(Canvas warning, bool warnNow = false)
    {
        // Gaze layers 0 and 1 exist. The warning uses layer 1, which stays enabled while the
        // warning has the game paused.
        Host.Resource("GazeInputSettings", Host.Asset<GazeInputSettings>(s => Host.Set(s, "layerIds", new[] { 0, 1 })));
        MakeFade();
        var panel = MakePanel(new Color(0f, 0f, 0f, 0.8f));
        var layer = Make<GazeLayerComponent>("WarningLayer", l => Host.Set(l, "gazeLayerId", 1));
        return Make<FrameRateMonitor>("Monitor", m =>
        {
            Host.Set(m, "warningCanvas", warning);
            Host.Set(m, "warningDelay", 2);
            Host.Set(m, "fadeColor", panel);
            Host.Set(m, "gazeLayerComponent", layer);
            // The tests use warnNow, stored as doWarnAction, to raise the warning without waiting
            // for slow frames.
            Host.Set(m, "doWarnAction", warnNow);
        });
    }

    [Fact]
    public void SlowFrames_ShowTheWarningOverThePausedFadedView_IgnoreResumes_QuitQuits()
    {
        var warning = Make<Canvas>("Warning", c => c.gameObject.SetActive(false));
        var monitor = MakeMonitor(warning);
        var gaze = ProjectSettings.GazeInputSettings;
        Make<MainMenu>();
        float frameTime = Host.FrameTime;
        // The host runs at twenty frames a second for 5.5 s against a warning delay of 2; the
        // warning is still hidden at 1.5 s. The previous frame time is restored in finally.
        Host.FrameTime = 1f / 20f;
        try
        {
            Host.Seconds(1.5f);
            Assert.False(warning.gameObject.activeSelf);
            Host.Seconds(4f);
        }
        finally { Host.FrameTime = frameTime; }

        Assert.True(warning.gameObject.activeSelf);
        Assert.True(PauseManager.IS_PAUSED);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(gaze.GetLayerEnabled(0));
        Assert.True(gaze.GetLayerEnabled(1));
        Assert.True(PauseInFront);
        // While the warning shows, the panel's 0.8 alpha is on the overlay; ignoring the warning
        // returns the overlay to clear.
        Assert.Equal(0.8f, overlay.color.a, 3);

        monitor.IgnoreWarning();
        Host.Frame();
        Assert.False(warning.gameObject.activeSelf);
        Assert.False(PauseManager.IS_PAUSED);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gaze.GetLayerEnabled(0) && gaze.GetLayerEnabled(1));
        Assert.False(PauseInFront);
        Assert.Equal(0f, overlay.color.a);

        monitor.QuitGame();
        // QuitGame is seen only through Application.quitRequested.
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void WhilePausingIsNotAllowed_NeitherAHoldNorTheWarningPauses_NorTheWarningWhileLocked()
    {
        var warning = Make<Canvas>("Warning", c => c.gameObject.SetActive(false));
        var monitor = MakeMonitor(warning, true);
        Make<TapHandler>();
        Host.Frame();
        // Before any MainMenu exists, the hold is refused with a log message and the game stays
        // unpaused.
        Hold();
        Assert.True(Host.Logged("Can't pause now"));
        Assert.False(PauseManager.IS_PAUSED);

        Make<MainMenu>();
        // While the parental lock is engaged, a raised warning does not pause; once the lock is
        // released, the same request pauses and shows the warning.
        Singleton<ParentalLock>.Instance.isLocked = true;
        Host.Set(monitor, "doWarnAction", true);
        Host.Frame(2);
        Assert.False(PauseManager.IS_PAUSED);

        Singleton<ParentalLock>.Instance.isLocked = false;
        Host.Set(monitor, "doWarnAction", true);
        Host.Frame();
        Assert.True(PauseManager.IS_PAUSED && warning.gameObject.activeSelf);
        // Ignoring the warning restores time before the test ends.
        monitor.IgnoreWarning();
    }

    /// <summary>The lock's settings, the play start, then the hub (which tells the lock it may engage).</summary>
    private static void MakeHub()
    {
        Host.Resource("GlobalTimerSettings", Host.Asset<GlobalTimerSettings>(s => s.testMode = true));
        Make<TransitionSceneManager>();
        var start = Make<StartWorld>();
        Host.Frame();
        // StartTiming starts the play clock after one frame. The hub is created after that.
        start.StartTiming();
        Make<SaveManager>();
        Make<HubCanvasController>("Hub", h => Host.Set(h, "characters", new Collider[0]));
        Host.Frame();
    }

    [Fact]
    public void ParentalLock_AfterTheAllowedTimeInTheHub_LocksAndSendsThePlayerToTheMenu_UntilTheLockOutEnds()
    {
        Host.Scene("Menu", () => { });
        MakeFade();
        Make<EventSystem>();
        var kick = Make<ParentalLockBackToMenuUI>("Kick", k =>
        {
            Host.Set(k, "group", k.gameObject.AddComponent<CanvasGroup>());
            Host.Set(k, "openScene", Host.Set(k.gameObject.AddComponent<OpenScene3D>(), "sceneName", "Menu"));
            Host.Set(k, "ui", new GameObject("LockUI"));
            Host.Set(k, "fadePanel", MakePanel(Color.black));
            Host.Set(k, "text", k.gameObject.AddComponent<Text>());
        });
        MakeHub();

        // In test mode the lock engages between 14.5 s and 15.5 s, and the menu opens between 34.5
        // s and 37.5 s.
        Host.Seconds(14.5f);
        Assert.False(ParentalLock.Instance.isLocked);
        Host.Seconds(1f);
        Assert.True(ParentalLock.Instance.isLocked);
        // Locking also disables the event system.
        Assert.False(EventSystem.FindObjectOfType<EventSystem>().enabled);

        Host.Seconds(19f);
        Assert.NotEqual("Menu", SceneManager.GetActiveScene().name);
        Host.Seconds(3f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
        Assert.False(ParentalLock.Instance.isLocked);

        Host.Restart();
        // After a restart, play is still refused with close to 60 minutes of lock-out left, so the
        // lock-out was persisted.
        Assert.False(ParentalLock.Instance.CheckIfCanPlay());
        Assert.InRange(ParentalLock.Instance.GetTimeToPlay().TotalMinutes, 59.9, 60);
    }

    [Fact]
    public void ParentalLock_DoesNotEngageWhileALevelIsStarting()
    {
        MakeHub();
        var levelStart = Make<LevelStartCanvas>("LevelStart", c => c.gameObject.AddComponent<Animator>());
        // Once a level start screen has closed, 20 s in the hub pass without the lock engaging,
        // and play is still allowed.
        levelStart.CloseScreen();
        Host.Seconds(20f);
        Assert.False(ParentalLock.Instance.isLocked);
        Assert.True(ParentalLock.Instance.CheckIfCanPlay());
    }

    [Fact]
    public void PlayButton_DuringALockOutShowsTheCountdown_KeptAcrossAnAppPause_AndPlaysOnceItIsOver()
    {
        // The lock-out ends 120.9 s from now, stored as UTC ticks. The first display reads 02:00,
        // and 30 s later 01:30.
        PlayerPrefs.SetString("ParentalLockUntil", DateTime.UtcNow.AddSeconds(120.9).Ticks.ToString());
        int played = 0;
        var cantPlay = Make<CantPlayUI>("CantPlay", c =>
        {
            Host.Set(c, "text", c.gameObject.AddComponent<Text>());
            c.gameObject.SetActive(false);
        });
        var button = Make<PlayButton>("Play", b => Host.Set(Host.Set(b, "unableToPlayUI", cantPlay.gameObject), "canPlay", new UnityEngine.Events.UnityEvent()));
        Host.Listen(Host.Get<UnityEngine.Events.UnityEvent>(button, "canPlay"), (UnityEngine.Events.UnityAction)(() => played++));
        var text = cantPlay.GetComponent<Text>();

        button.OnPressed();
        Host.Frame();
        Assert.True(cantPlay.gameObject.activeSelf);
        Assert.Equal("02:00", text.text);
        Host.Seconds(30f);
        Assert.Equal("01:30", text.text);
        // After the app resumes, the display is worked out again from the stored end time and
        // reads 02:00, since the 30 s passed only in the host's simulated time.
        Host.ApplicationPause(false);
        Host.Frame();
        Assert.Equal("02:00", text.text);
        Assert.Equal(0, played);

        // With the end time a second in the past, a press plays straight away.
        PlayerPrefs.SetString("ParentalLockUntil", DateTime.UtcNow.AddSeconds(-1).Ticks.ToString());
        button.OnPressed();
        Assert.Equal(1, played);
    }

    [Fact]
    public void CameraFade_FadesToAColourToBlackAndToClear_RaisingFadeCompleteAtEachEnd()
    {
        var fade = MakeFade();
        int completed = 0;
        fade.OnFadeComplete += () => completed++;
        // The panel fades the overlay to half-transparent red over about a second; at 0.5 s, alpha
        // lies between 0.2 and 0.3.
        var panel = MakePanel(new Color(1f, 0f, 0f, 0.5f), true);
        Host.Seconds(0.5f);
        Assert.InRange(overlay.color.a, 0.2f, 0.3f);
        Host.Seconds(0.6f);
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), overlay.color);
        Assert.Equal(1, completed);

        panel.FadeToBlack();
        Host.Seconds(1.1f);
        Assert.Equal(Color.black, overlay.color);

        // A sequence fade set to clear takes the overlay to alpha zero.
        var toClear = Make<SequenceCameraFade>("ToClear", e => Host.Set(e, "toClear", true));
        Make<Sequencer>("Sequence", s => Host.Set(s, "steps", new[] { new Sequencer.Step { element = toClear } })).Play();
        Host.Seconds(2.1f);
        Assert.Equal(0f, overlay.color.a);

        // Fades from transparent white to white over one second. The four completions are the
        // start fade, the fade to black, the fade to clear and this one.
        fade.FadeToColor(new Color(1f, 1f, 1f, 0f), Color.white, 1f, false);
        Host.Seconds(1.1f);
        Assert.Equal(Color.white, overlay.color);
        Assert.Equal(4, completed);
    }
}
