/*
 * Drives boot and main-menu behaviour through the host: the full player start, the expansion-file
 * check, the splash skip, the policy pop-up, the option sliders, the start button's choice of
 * scene and the quit dialog. Menu loads the shared UI scene and returns its AudioManager once two
 * frames have run. Boot builds a CheckOBB that hands off to an OpenScene pointing at the splash.
 * Several tests restart the host and rebuild, to show that a setting or a flag carries over into
 * the next start.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Boot and main menu: the start, splash, menu, options, start button and quit dialog.</summary>
public class MenuTests : GameTest
{
    private static string Active => SceneManager.GetActiveScene().name;

    private static AudioManager Menu()
    {
        UnityPlayer.Scenes();
        Host.LoadScene("UI Scene");
        // The two frames let the loaded scene's objects start before the audio singleton is read.
        Host.Frame(2);
        return SceneSingleton<AudioManager>.Instance;
    }

    private static void Boot(string publicKey)
    {
        Make<CheckOBB>("Boot", c =>
        {
            Host.Set(c, "publicKey", publicKey);
            // Host.Set returns the component it was given, so the OpenScene is configured and
            // assigned to CheckOBB in one expression.
            Host.Set(c, "openScene", Host.Set(c.gameObject.AddComponent<OpenScene>(), "sceneName", "Splash"));
        });
    }

    [Fact]
    public void Start_BootsThroughTheSplashToTheMainMenuWithItsMusic()
    {
        // Runs the whole player start; Echo is switched off only after it returns.
        int exit = UnityPlayer.Main();
        Host.Echo = false;

        Assert.Equal(0, exit);
        Assert.Equal("UI Scene", Active);
        // The main menu ends up loaded alongside the UI scene, which stays active.
        Assert.True(SceneManager.GetSceneByName("Main Menu").isLoaded);
        Assert.Equal("Main Music", SceneSingleton<AudioManager>.Instance.musicSource.clip.name);
        Assert.NotNull(Object.FindObjectOfType<DisplayMetricsAndroid>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CheckOBB_FetchesAMissingExpansionFileOnlyOnAndroidWithAKey_AndGoesOnToTheSplash()
    {
        Host.BuildOrder("Boot", "Splash");
        // Neither a boot off Android with a key nor a boot on Android with an empty key makes a
        // download request.
        Boot("public-key");
        Host.Platform = RuntimePlatform.Android;
        Boot("");
        Assert.Empty(GooglePlayDownloader.Requests);

        Boot("public-key");
        // On Android, with a key and no main.obb present, exactly that key is requested.
        Assert.Equal(new[] { "public-key" }, GooglePlayDownloader.Requests);

        // Writing main.obb into the folder the downloader reports means the next boot finds it: no
        // request is added, the path is logged and the splash opens.
        string folder = new OBBDownloader("").GetExpansionFilePath();
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "main.obb"), "");
        Boot("public-key");
        Host.Frame();

        Assert.Single(GooglePlayDownloader.Requests);
        Assert.True(Host.Logged("Main OBB path is"));
        Assert.Equal("Splash", Active);
    }

    [Fact]
    public void Splash_ATapSkipsTheLogo()
    {
        var animator = Make<Animator>("Splash", a => Host.Set(a.gameObject.AddComponent<Splash>(), "animator", a));
        Host.Frame();
        // SkipLogo stays false until a mouse press, and is set on the frame after it.
        Assert.False(animator.GetBool("SkipLogo"));

        Host.MouseDown();
        Host.Frame();

        Assert.True(animator.GetBool("SkipLogo"));
    }

    [Fact]
    public void MainMenu_ShowsThePolicyPopUpUntilClosedOnce_WithThePanelsItWasHanded()
    {
        // The screen starts in landscape, so the switch to portrait can be attributed to the menu
        // finishing its animate-in.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Menu();
        MainMenu.Instance.SendMessage("OnAnimateInFinished");
        var popUp = Object.FindObjectOfType<PolicyPopUp>();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.True(PauseManager.Instance.allowedToPause);
        Assert.NotNull(popUp);

        // Each policy screen is named after the panel the pop-up was handed. Closing a screen
        // returns to the pop-up, and closing the pop-up hides it.
        popUp.OnTermsOfUsedClicked();
        var terms = Object.FindObjectOfType<PolicyScreen>();
        Assert.Equal("termsOfUse", terms.name);
        terms.OnCloseButtonClicked();
        popUp.OnPrivacyPolicyClicked();
        Assert.Equal("privacyPolicy", Object.FindObjectOfType<PolicyScreen>().name);
        popUp.OnCloseButtonClicked();
        Assert.False(popUp.gameObject.activeSelf);

        // After a restart the pop-up is not created again, because closing it was remembered.
        Host.Restart();
        Menu();
        MainMenu.Instance.SendMessage("OnAnimateInFinished");
        Assert.Null(Object.FindObjectOfType<PolicyPopUp>());
    }

    [Fact]
    public void Options_SlidersSetTheLevelsOfWhatPlays_AndKeepThemForTheNextStart()
    {
        (Slider, Slider) Options()
        {
            // Both sliders start at 1 by writing m_Value directly rather than through value.
            var sliders = (Make<Slider>("Music Slider", s => Host.Set(s, "m_Value", 1f)), Make<Slider>("SFX Slider", s => Host.Set(s, "m_Value", 1f)));
            var options = Make<Options2D>(null, o => Host.Set(Host.Set(o, "musicSlider", sliders.Item1), "sfxSlider", sliders.Item2));
            Host.Listen(sliders.Item1.onValueChanged, (UnityAction<float>)options.OnMusicSliderChanged);
            Host.Listen(sliders.Item2.onValueChanged, (UnityAction<float>)options.OnSFXSliderChanged);
            return sliders;
        }
        var audio = Menu();
        var (music, effects) = Options();
        // The clip is mono, 4410 samples at 44100 Hz, so it lasts a tenth of a second.
        var clip = AudioClip.Create("Click", 4410, 1, 44100, false);
        Host.Seconds(3);

        // With music at 0.5 and effects at 0.25, UI audio is expected at 0.125 and an SFX track
        // asked for 0.8 at 0.2, which is 0.8 × 0.25.
        music.value = 0.5f;
        effects.value = 0.25f;
        audio.PlayUIAudio(clip);
        audio.PlaySFXTrack(clip, 0.8f);
        Assert.Equal(0.5f, audio.musicSource.volume);
        Assert.Equal(0.125f, audio.uiAudioSource.volume);
        Assert.Equal(0.2f, audio.sfxTrack.volume, 4);

        audio.FadeOutMusic();
        Host.Seconds(1);
        audio.SwitchMusicAndFadeIn(clip, 0.8f);
        float loudest = 0;
        // Tracks the loudest music volume over 60 frames of the fade-in. A target of 0.8 under a
        // music level of 0.5 peaks near 0.4.
        for (int i = 0; i < 60; i++, Host.Frame()) loudest = Mathf.Max(loudest, audio.musicSource.volume);
        Assert.Equal(0.4f, loudest, 1);

        Host.Restart();
        audio = Menu();
        (music, effects) = Options();
        Host.Seconds(3);
        // After a restart, the music volume and both slider values come back from storage.
        Assert.Equal(0.5f, audio.musicSource.volume);
        Assert.Equal((0.5f, 0.25f), (music.value, effects.value));
    }

    [Theory]
    [InlineData(null, null, "FTUE Start")]
    [InlineData("FTUEProgress", "Destroyed Party", "Destroyed Party")]
    [InlineData("FTUEComplete", null, "Living Room")]
    [InlineData("EndOfGame", null, "Party Living Room")]
    [InlineData("FPSKickedOut", "Glider Valley", "Glider Valley")]
    public void StartWorld_TurnsVROn_AndEntersTheSceneTheSavedProgressChooses(string key, string value, string scene)
    {
        // Each row seeds one progress key, as a string when a value is given and as a true flag
        // otherwise, and names the scene the start button must open. With no key at all, "FTUE
        // Start" opens.
        if (value != null) PlayerPrefs.SetString(key, value);
        else if (key != null) PlayerPrefsX.SetBool(key, true);
        // VR mode is turned off first, so its being enabled after one frame is visible.
        var viewer = Make<GvrViewer>("Viewer", v => v.VRModeEnabled = false);
        var world = Make<StartWorld>("Start World", w =>
        {
            w.gameObject.AddComponent<TransitionSceneManager>();
            var loader = Host.Set(w.gameObject.AddComponent<LivingRoomSceneLoader>(), "partyLivingRoomScene", "Party Living Room");
            Host.Set(w, "livingRoomSceneLoader", Host.Set(loader, "openScene", w.gameObject.AddComponent<OpenScene3D>()));
            Host.Set(w, "newScene", w.gameObject.AddComponent<OpenScene3D>());
        });
        Host.Frame();
        Assert.True(viewer.VRModeEnabled);

        world.OnStartButtonPressed();
        Host.Frame();

        Assert.Equal(scene, Active);
    }

    [Fact]
    public void QuitDialog_BackFreezesTheGameUntilHidden_AndQuitGoesToTheMenu()
    {
        QuitDialog dialog = null;
        Host.Scene("Level", () => dialog = Make<QuitDialog>("Quit Dialog", d =>
        {
            // The dialog lives in the Level scene, with an event system that uses the gaze module
            // and a view that starts hidden; the back-button hook's event shows the dialog.
            new GameObject("EventSystem", typeof(EventSystem), typeof(GazeInputModule));
            var view = new GameObject("View");
            view.SetActive(false);
            Host.Set(d, "view", view);
            Host.Set(d, "menuScene", Host.Set(d.gameObject.AddComponent<OpenScene>(), "sceneName", "UI Scene"));
            var back = Host.Set(d.gameObject.AddComponent<BackButtonHooks>(), "evt", new UnityEvent());
            Host.Listen(Host.Get<UnityEvent>(back, "evt"), (UnityAction)d.ShowDialog);
        }));
        Host.LoadScene("Level");
        var view = Host.Get<GameObject>(dialog, "view");
        var gaze = Object.FindObjectOfType<GazeInputModule>();
        PauseManager.Instance.allowedToPause = true;

        // Two Escape key-ups, one frame apart. After them, time is frozen, gaze input is off and
        // the view is shown.
        for (int i = 0; i < 2; i++)
        {
            Host.KeyUp(KeyCode.Escape);
            Host.Frame();
        }
        Assert.Equal(0f, Time.timeScale);
        Assert.False(gaze.enabled);
        Assert.True(view.activeSelf);

        dialog.HideDialog();
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gaze.enabled);
        Assert.False(view.activeSelf);
        Assert.True(PauseManager.Instance.allowedToPause);

        // Quitting from a shown dialog leaves the time scale at 1 when the menu scene opens.
        dialog.ShowDialog();
        dialog.QuitToMenu();
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("UI Scene", Active);
    }
}
