// Stand-in for the Unity player (Unity does not run here): it builds what the first scenes hold (scenes are
// data: only the objects and serialized fields these scenes need), loads build scene 0, runs frames with the
// game's own classes, sends the animation events the clips would, and prints the log and each scene change.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class UnityPlayer
{
    const float SplashClipSeconds = 3f;
    const float MenuAnimateInSeconds = 1f;

    /// <summary>
    /// Each clip is made with AudioClip.Create and gets no samples, so it is silent for its whole
    /// length at 44100 Hz in stereo, unlike an imported clip.
    /// </summary>
    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false); }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component { return Panel(name, parent, active).AddComponent<T>(); }

    static GameObject Panel(string name, Transform parent, bool active = false)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>Registers what the first scenes hold, and the build order.</summary>
    public static void Scenes()
    {
        Host.Scene("Boot", () =>
        {
            var open = Host.Set(Add<OpenScene>("CheckOBB"), "sceneName", "Splash");
            Host.Set(open.gameObject.AddComponent<CheckOBB>(), "openScene", open);
        });
        Host.Scene("Splash", () =>
        {
            var splash = Add<Splash>("Splash");
            Host.Set(splash, "animator", splash.gameObject.AddComponent<Animator>());
        });
        Host.Scene("UI Scene", () =>
        {
            var start = Add<UISceneStart>("UI");
            var drums = Clip("Drums", 2f);
            Host.Set(start, "drumsClip", drums);
            Host.Set(start, "mainMusic", Clip("Main Music", 90f));
            var audio = Add<AudioManager>("Audio Manager");
            Host.Set(audio, "uiAudioSource", Add<AudioSource>("UI Audio", audio.transform));
            Host.Set(audio, "sfxTrack", Add<AudioSource>("SFX Track", audio.transform));
            var music = Add<AudioSource>("Music", audio.transform);
            music.clip = drums;
            Host.Set(audio, "musicSource", music);
            var installer = Add<Menu2DInstaller>("Menu 2D");
            foreach (var name in new[] { "privacyPolicy", "termsOfUse", "credits" })
            {
                Host.Set(installer, name + "Popup", Add<PolicyScreen>(name, installer.transform, false).transform);
            }
            Host.Set(installer, "showTermsOfUseButton", Add<Button>("Terms Button", installer.transform));
            Host.Set(installer, "showPrivacyPolicyButton", Add<Button>("Privacy Button", installer.transform));
            Host.Set(installer, "showCreditsButton", Add<Button>("Credits Button", installer.transform));
        });
        Host.Scene("Main Menu", () =>
        {
            var menu = Add<MainMenu>("Main Menu");
            var policy = Add<PolicyPopUp>("Policy Pop-up", menu.transform, false);
            Host.Set(menu, "policyPopUp", policy.gameObject);
            Host.Set(menu, "healthPopUp", Panel("Health Pop-up", menu.transform));
            var installer = menu.gameObject.AddComponent<MainMenuInstaller>();
            Host.Set(installer, "policyPopup", policy);
            Host.Set(installer, "mainMenuCanvas", menu.gameObject.AddComponent<Canvas>());
        });
        Host.BuildOrder("Boot", "Splash", "UI Scene", "Main Menu");
    }

    public static int Main()
    {
        Host.Echo = true;
        Scenes();
        SceneManager.LoadScene(0);
        if (!Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<Splash>() != null)) return Fail("no splash");
        // The splash is given a fixed three seconds here rather than the length of its clip.
        Host.Seconds(SplashClipSeconds);
        Say("the splash clip ends: SM_SplashAnimationsFinished");
        UnityEngine.Object.FindObjectOfType<Splash>().SendMessage("SM_SplashAnimationsFinished");
        if (!Host.RunUntil(() => MainMenu.Instance != null)) return Fail("no main menu");
        Host.Seconds(MenuAnimateInSeconds);
        Say("the main menu's animate-in clip ends: OnAnimateInFinished");
        MainMenu.Instance.SendMessage("OnAnimateInFinished");
        Host.Seconds(3f);

        var musicSource = SceneSingleton<AudioManager>.Instance.musicSource;
        Say("main menu up; screen " + Screen.orientation + "; music \"" + musicSource.clip.name + "\" playing: " + musicSource.isPlaying
            + "; policy pop-up shown: " + Host.Get<GameObject>(MainMenu.Instance, "policyPopUp").activeSelf);
        return 0;
    }

    static void Say(string line) { Console.WriteLine("[player] " + line); }

    static int Fail(string what) { Console.Error.WriteLine("[player] stopped: " + what); return 1; }
}
