using System;
using System.Collections.Generic;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

public class SequenceTests : GameTest
{
    /// <summary>
    /// Wires each empty serialized field of a component as the scene holds it: an object, an engine
    /// component on a child of its own, an empty array or string, a new serializable value.
    /// </summary>
    internal static T Fill<T>(T c) where T : Component
    {
        for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var t = f.FieldType == typeof(Collider) ? typeof(BoxCollider) : f.FieldType;
                if (f.GetValue(c) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (t.IsArray) { f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0)); continue; }
                if (t == typeof(string)) { f.SetValue(c, ""); continue; }
                if (t.IsDefined(typeof(SerializableAttribute)) && !t.IsAbstract) { f.SetValue(c, Activator.CreateInstance(t)); continue; }
                if (t != typeof(GameObject) && t != typeof(Localize) && (t.IsAbstract || t.Namespace?.StartsWith("UnityEngine") != true || !typeof(Component).IsAssignableFrom(t))) continue;
                var go = new GameObject(f.Name);
                go.transform.SetParent(c.transform);
                if (t == typeof(Localize)) go.AddComponent<Text>();
                f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t));
            }
        return c;
    }

    internal static T Filled<T>(string name = null, Action<T> set = null) where T : Component
    {
        return Make<T>(name, c => { set?.Invoke(c); Fill(c); });
    }

    [Fact]
    public void MoveOnStart_SlidesInFromBehindAtItsSpeed()
    {
        var mover = Make<MoveOnStart>("Mover", m => Host.Set(m, "speed", 2f));

        Host.Frame();
        Assert.Equal(-2f, mover.transform.position.z, 1);
        Host.Seconds(0.5f);
        Assert.Equal(-1f, mover.transform.position.z, 1);
        Host.Seconds(0.55f);
        Assert.Equal(0f, mover.transform.position.z, 3);
    }

    private class PassingTest : Test.TestBase
    {
        public override void Run() { Invoke("TestPassed", 0.8f); }
    }

    [Fact]
    public void TestRunner_RunsItsTestsInOrder_EachWithinItsTimeout()
    {
        Make<Test.TestRunner>("Tests", r => Host.Set(r, "tests", new Test.TestBase[] { new GameObject().AddComponent<PassingTest>(), new GameObject().AddComponent<PassingTest>() }));

        Host.Seconds(1.7f);
        Assert.True(Host.Logged("Running test 2") && Host.Logged("All tests finished"));
        Host.Seconds(2f);
        Assert.Empty(Host.Errors);
        Assert.Equal(0, Host.breaks);
    }

    [Fact]
    public void HintPanel_FadesInAndOutWithItsRenderer_AndAToggleDuringAFadeOutBringsItBack()
    {
        var panel = Make<GameObjectActivateDeactivate>("Hint", p =>
        {
            p.gameObject.AddComponent<CanvasGroup>();
            p.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        });
        var group = panel.GetComponent<CanvasGroup>();
        var material = panel.GetComponent<Renderer>().sharedMaterial;
        int hidden = 0;
        panel.onObjectHidden = () => hidden++;

        panel.Toggle();
        Host.Seconds(1.1f);
        Assert.Equal(1f, group.alpha);
        panel.Toggle();
        Host.Seconds(0.6f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal((1, 0f), (hidden, material.color.a));

        panel.Toggle();
        Host.Seconds(1.1f);
        Assert.Equal((1f, 1f), (group.alpha, material.color.a));
        panel.Toggle();
        Host.Seconds(0.2f);
        panel.Toggle();
        Host.Seconds(1.1f);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal((1, 1f, 1f), (hidden, group.alpha, material.color.a));
        GameObjectActivateDeactivate.isShowing = false;
    }

    private static Sequencer Play(params SequenceElementBase[] elements)
    {
        var steps = Array.ConvertAll(elements, e => new Sequencer.Step { element = e });
        var sequence = Make<Sequencer>("Sequence", q => Host.Set(q, "steps", steps));
        sequence.Play();
        return sequence;
    }

    private static T Element<T>(string name, params (string field, object value)[] fields) where T : Component
    {
        return Make<T>(name, e => { foreach (var f in fields) Host.Set(e, f.field, f.value); });
    }

    internal static AudioManager Audio() { return Filled<AudioManager>(); }

    internal static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    /// <summary>The dialogue pop-up and its manager, as the story scenes hold them.</summary>
    internal static StoryDialogueUI DialogueUI()
    {
        var ui = Make<StoryDialogueUI>("Dialogue", u => { u.gameObject.AddComponent<Animator>(); Fill(u); Host.Set(u, "revealTrigger", "Show"); Host.Set(u, "hideTrigger", "Hide"); });
        Make<StoryDialogueManager>();
        return ui;
    }

    internal static StoryDialogueEntry Entry(string term, Action onHidden = null)
    {
        var entry = new StoryDialogueEntry { term = term, onShowComplete = new UnityEngine.Events.UnityEvent(), onHideComplete = new UnityEngine.Events.UnityEvent() };
        if (onHidden != null) Host.Listen(entry.onHideComplete, (UnityEngine.Events.UnityAction)(() => onHidden()));
        return entry;
    }

    internal static string Shown(StoryDialogueUI ui) { return ui.gameObject.activeSelf ? ui.GetComponentInChildren<Text>().text : null; }

    [Fact]
    public void Sequence_ElementsDoTheirStepsInOrder()
    {
        Host.Scene("Next", () => { });
        Audio();
        var fade = Filled<VRCameraFade>();
        var glider = Make<GliderGame.GliderAudioManager>("GliderAudio", g =>
        {
            var ring = Host.Set(new AudioClassArrayHolder(), "clips", new[] { Clip("Ring") });
            Host.Set(g, "audioClips", new[] { ring });
        });
        var animator = Make<Animator>();
        var light = Make<Light>();
        var particles = Make<ParticleSystem>("Sparks", p => p.playOnAwake = false);
        var talk = Make<AudioSourceFunctions>("Talk", a => Host.Set(a, "audioSource", a.gameObject.AddComponent<AudioSource>()));
        talk.GetComponent<AudioSource>().clip = Clip("Talla");
        var pause = Make<SequencePause>();
        int resets = 0;
        EventListener.Add<GliderGame.ResetGliderEvent>(light.gameObject, e => resets++);

        Play(Element<SequenceAnimatorTrigger>("Trigger", ("anim", animator), ("trigger", "Go")),
            Element<SequenceEnableBehaviour>("Enable", ("behaviour", light)),
            Element<SequenceGameObjectChanger>("Flip"),
            Host.Build(() => particles.gameObject.AddComponent<SequenceParticleSystem>()),
            Host.Build(() => Host.Set(talk.gameObject.AddComponent<SequenceSendMessage>(), "message", "SM_PlayTallaVexAudio")),
            Element<SequenceEvent>("Event", ("gameEventString", "GliderGame.ResetGliderEvent")),
            Element<SequenceCameraFade>("Fade", ("duration", 0.5f)),
            Element<GliderGame.GliderSequencePlayAudio>("Ring"),
            pause,
            Element<SequenceLoadScene>("Load", ("sceneName", "Next")));
        Host.Seconds(0.6f);

        Assert.True(animator.GetBool("Go") && particles.isPlaying && talk.GetComponent<AudioSource>().isPlaying);
        Assert.False(light.enabled || GameObject.Find("Flip"));
        Assert.Equal(1, resets);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip?.name == "Ring" && a.isPlaying);
        Assert.Equal(Color.black, Host.Get<Image>(fade, "fadeImage").color);

        pause.ResumeSequencer();
        Host.Frame(2);
        Assert.Equal("Next", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SetTime_RampsTheTimeScale_ThenLetsItGo()
    {
        Play(Element<SequenceSetTime>("SlowMotion", ("targetTime", 0.2f), ("duration", 1f)));

        Host.Seconds(0.5f);
        Assert.InRange(Time.timeScale, 0.55f, 0.65f);
        Host.Seconds(0.6f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Host.Logged("Finished setting time"));
    }

    [Fact]
    public void EndingLevelEvent_HoldsTheSequenceUntilItsListenersAreDone()
    {
        var owner = new GameObject("Fader").transform;
        EndingLevelEvent held = null;
        EventListener.Add<EndingLevelEvent>(owner.gameObject, e => { held = e; e.StartWait(owner); });
        int quits = 0;
        EventListener.Add<LevelQuitEvent>(owner.gameObject, e => quits++);
        Play(Make<SequenceEndingLevelEvent>(), Element<SequenceEvent>("Quit", ("gameEventString", "LevelQuitEvent")));

        Host.Frame(5);
        Assert.Equal(0, quits);
        held.EndWait(owner);
        Host.Frame(3);
        Assert.Equal(1, quits);
    }

    [Fact]
    public void StoryDialogue_ShowsItsEntriesOneAfterAnother_WithCallbacksQueueAndForceClose()
    {
        var ui = DialogueUI();
        var animator = ui.GetComponent<Animator>();
        var manager = SceneSingleton<StoryDialogueManager>.Instance;
        var first = Entry("Intro_1");
        int shown = 0;
        first.onShowComplete.AddListener(() => shown++);
        manager.SetEntries(new[] { first, Entry("Intro_2") });

        manager.StartSequence();
        Assert.Equal("Intro_1", Shown(ui));
        Assert.True(animator.GetBool("Show") && manager.IsDisplayingImage());
        ui.SendMessage("ShowComplete");
        Assert.Equal(1, shown);
        Host.Seconds(4.1f);
        Assert.True(animator.GetBool("Hide"));
        ui.SendMessage("HideComplete");
        Assert.Equal("Intro_2", Shown(ui));

        manager.QueEntry(Entry("Queued"));
        manager.ForceClose();
        Host.Frame(2);
        ui.SendMessage("HideComplete");
        Assert.Equal("Queued", Shown(ui));
        ui.SendMessage("HideComplete");
        Assert.Null(Shown(ui));
        Assert.Null(manager.CurrentEntry());
    }

    [Fact]
    public void StoryDialogElements_HoldTheSequenceUntilTheDialogCloses_AndSkipOtherLevels()
    {
        var ui = DialogueUI();
        LevelContextualSequenceShowStoryDialog Dialog(int level, string term) => Make<LevelContextualSequenceShowStoryDialog>(term, d =>
        {
            Host.Set(d, "requiredLevel", level);
            Host.Set(d, "entry", Entry(term, d.OnUserInteractionFinished));
        });
        var otherLevel = Dialog(2, "Level_2");
        var thisLevel = Dialog(1, "Level_1");
        int quits = 0;
        EventListener.Add<LevelQuitEvent>(ui.gameObject, e => quits++);
        EventsManager.Raise(new SelectLevelEvent(1));

        Play(otherLevel, thisLevel, Element<SequenceEvent>("Quit", ("gameEventString", "LevelQuitEvent")));
        Host.Frame(5);
        Assert.Equal("Level_1", Shown(ui));
        Host.Seconds(5f);
        Assert.Equal(0, quits);
        ui.SendMessage("HideComplete");
        Host.Frame(2);
        Assert.Equal(1, quits);
    }

    [Fact]
    public void FadePanel_FadesTheViewToItsColourAtStart_OrToClear_OrToBlack()
    {
        var image = Host.Get<Image>(Filled<VRCameraFade>(), "fadeImage");
        var red = Make<FadePanelColourChanger>("Red", f => Host.Set(f, "startColour", new Color(1, 0, 0, 1)));
        Host.Seconds(1.1f);
        Assert.Equal(new Color(1, 0, 0, 1), image.color);

        Make<FadePanelColourChanger>("Clear");
        Host.Seconds(1.1f);
        Assert.Equal(new Color(1, 0, 0, 0), image.color);
        red.FadeToBlack();
        Host.Seconds(1.1f);
        Assert.Equal(Color.black, image.color);
    }

    [Fact]
    public void TogglesAndSpriteSwaps_ChangeWhatTheyPointAt()
    {
        var target = new GameObject("Target");
        target.SetActive(false);
        Make<GameObjectToggle>("Toggle", t => Host.Set(t, "targetObj", target)).SendMessage("SM_Activate");
        Assert.True(target.activeSelf);
        var canvas = Make<CanvasToggle>("Canvas", t => Host.Set(t, "canvasToToggle", target));
        canvas.ToggleCanvas();
        Assert.False(target.activeSelf);
        canvas.ToggleCanvas();
        Assert.True(target.activeSelf);

        Sprite normal = new Sprite(), highlighted = new Sprite(), disabled = new Sprite();
        var swapper = Make<SpriteSwapper>("Swapper", w =>
        {
            w.gameObject.AddComponent<Image>();
            Host.Set(w, "normalSprite", normal); Host.Set(w, "highlightedSprite", highlighted); Host.Set(w, "disabledSprite", disabled);
        });
        var image = swapper.GetComponent<Image>();
        swapper.ShowDisabled();
        Assert.Same(disabled, image.sprite);
        swapper.ShowHighlighted();
        Assert.Same(highlighted, image.sprite);
        var onHighlight = Make<SwapSpriteOnHighlight>("Highlight", w => { Host.Set(w, "image", image); Host.Set(w, "normalSprite", normal); Host.Set(w, "highlightedSprite", highlighted); });
        onHighlight.OnPointerExit(null);
        Assert.Same(normal, image.sprite);
        onHighlight.OnPointerEnter(null);
        Assert.Same(highlighted, image.sprite);
    }

    [Fact]
    public void ScreenAnimator_LocksButtonsUntilShown_ThenAnimatesOutIntoTheNextScene()
    {
        Host.Scene("Shop", () => { });
        Host.Scene("Options", () => Make<ScreenAnimator>("Options", a =>
        {
            a.gameObject.AddComponent<Animator>();
            Button Add(string name) { var b = new GameObject(name).AddComponent<Button>(); b.transform.SetParent(a.transform); return b; }
            Add("Play");
            Host.Set(a, "buttonsToExclude", new[] { Add("Locked") });
        }));
        Host.LoadScene("Menu");
        var open = Make<OpenScene>("Open", o => Host.Set(o, "sceneName", "Shop"));
        Host.LoadScene("Options", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        var screen = Object.FindObjectOfType<ScreenAnimator>();
        var buttons = screen.GetComponentsInChildren<Button>();

        Host.Frame();
        Assert.DoesNotContain(buttons, b => b.interactable);
        screen.SendMessage("OnAnimateInFinished");
        Assert.Equal(new[] { true, false }, Array.ConvertAll(buttons, b => b.interactable));
        screen.BeginAnimationOut(open);
        Assert.True(screen.GetComponent<Animator>().GetBool("Transition Out"));
        screen.SendMessage("OnAnimateOutFinished");
        Host.Frame(2);
        Assert.Equal("Shop", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Options").isLoaded);
    }

    [Fact]
    public void BMOHolo_ShowsAndHidesByTurns_WithItsPanelAndSounds()
    {
        Audio();
        var panel = Make<GameObjectActivateDeactivate>("Panel", p => p.gameObject.AddComponent<CanvasGroup>());
        panel.gameObject.SetActive(false);
        var holo = Make<BMOHoloMessenger>("BMO", h =>
        {
            Host.Set(h, "bmoAnimator", h.gameObject.AddComponent<Animator>());
            Host.Set(h, "panel", panel);
            Host.Set(h, "showHoloSound", Clip("HoloOn"));
        });
        var animator = holo.GetComponent<Animator>();

        holo.Toggle();
        Assert.True(animator.GetBool("UIShow") && !animator.GetBool("UIHide"));
        holo.SendMessage("OnLightShow");
        holo.SendMessage("EnableSound");
        Assert.True(panel.gameObject.activeSelf && GameObject.Find("HoloOn"));
        holo.Toggle();
        Assert.True(animator.GetBool("UIHide") && !animator.GetBool("UIShow"));
        holo.SendMessage("OnLightHide");
        Host.Seconds(0.6f);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void RibbonAndFlasher_ShowTheirText_AndFlashThenFadeOut()
    {
        var ribbon = Filled<StoryRibbonManager>();
        ribbon.gameObject.SetActive(false);
        ribbon.Show("Chapter_1", 3f);
        Host.Seconds(1.1f);
        Assert.True(ribbon.gameObject.activeSelf);
        Assert.Equal(("Chapter_1", 1f), (ribbon.GetComponentInChildren<Text>().text, ribbon.GetComponentInChildren<CanvasGroup>().alpha));

        var flasher = Filled<ImageFlasher>();
        var image = flasher.GetComponentInChildren<Image>();
        flasher.Flash(1f);
        Host.Seconds(0.25f);
        Assert.InRange(image.color.a, 0.95f, 1f);
        Host.Seconds(1.5f);
        Assert.Equal(0f, image.color.a);
    }

    [Fact]
    public void AudioHelpers_PlayTheUISound_AndMapStrengthToTheEffectsTrack()
    {
        var audio = Audio();
        Make<UISoundEffect>("Click", u => Host.Set(u, "audioClip", Clip("Click"))).Play();
        Assert.True(audio.uiAudioSource.isPlaying);
        Assert.Equal("Click", audio.uiAudioSource.clip.name);

        var editor = Element<AudioPitchVolumeEditor>("Wind", ("maximumStrengthValue", 10f), ("minimumPitch", 1f), ("maxPitch", 2f), ("minVolume", 0.2f), ("maxVolume", 1f));
        editor.AdjustAudio(5f);
        Assert.Equal((0.6f, 1.5f), (audio.sfxTrack.volume, audio.sfxTrack.pitch));
        editor.AdjustAudio(20f);
        Assert.Equal((1f, 2f), (audio.sfxTrack.volume, audio.sfxTrack.pitch));
    }

    [Fact]
    public void AnimatorHelpers_SetRandomValuesAndSendMessagesWhenTheStateSaysSo()
    {
        var animator = Make<Animator>();
        var target = new GameObject("Target");
        target.SetActive(false);
        Host.Build(() => Host.Set(animator.gameObject.AddComponent<GameObjectToggle>(), "targetObj", target));
        var randomize = Host.Asset<RandomizeIntParameter>(r =>
        {
            Host.Set(r, "when", RandomizeIntParameter.eWhen.ON_STATE_EXIT);
            Host.Set(r, "parameterName", "Dance"); Host.Set(r, "minValue", 3); Host.Set(r, "maxValue", 4);
        });
        randomize.OnStateEnter(animator, default(AnimatorStateInfo), 0);
        Assert.Equal(0, animator.GetInteger("Dance"));
        randomize.OnStateExit(animator, default(AnimatorStateInfo), 0);
        Assert.Equal(3, animator.GetInteger("Dance"));

        var send = Host.Asset<StateSendMessage>(m => { Host.Set(m, "message", "SM_Activate"); Host.Set(m, "onStateUpdate", StateSendMessage.eWhen.AFTER_TIME); Host.Set(m, "time", 0.5f); });
        send.OnStateEnter(animator, default(AnimatorStateInfo), 0);
        send.OnStateUpdate(animator, default(AnimatorStateInfo), 0);
        Assert.False(target.activeSelf);
        object late = default(AnimatorStateInfo);
        typeof(AnimatorStateInfo).GetProperty("normalizedTime").SetValue(late, 0.6f);
        send.OnStateUpdate(animator, (AnimatorStateInfo)late, 0);
        Assert.True(target.activeSelf);

        Element<CharacterTriggerRandomIdle>("Idle", ("anim", animator), ("numOfIdleAnimations", 1), ("minWaitTime", 1f), ("maxWaitTime", 1f));
        Host.Frame();
        Assert.True(animator.GetBool("EnterIdle"));
        Assert.Equal(1, animator.GetInteger("IdleIndex"));
    }

    [Fact]
    public void SceneHelpers_SpawnMaybe_CombineMeshes_FollowSplines_AndSwitchHUDItems()
    {
        var prefab = Host.Prefab("Penguin");
        Element<InstantiateMaybe>("Always", ("prefab", prefab), ("probability", 1f));
        Element<InstantiateMaybe>("Never", ("prefab", prefab), ("probability", 0f));
        Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name.StartsWith("Penguin"));

        var mesh = new Mesh { vertices = new[] { Vector3.zero } };
        var combined = Make<MeshFilter>("Rocks", f =>
        {
            f.gameObject.AddComponent<MeshRenderer>();
            var part = new GameObject("Part").AddComponent<MeshFilter>();
            part.sharedMesh = mesh;
            part.transform.SetParent(f.transform);
            part.transform.position = Vector3.up;
            f.gameObject.AddComponent<CombineMeshes>();
        });
        Assert.Equal(new[] { Vector3.up }, combined.mesh.vertices);
        Assert.True(combined.gameObject.activeSelf && !GameObject.Find("Part"));

        var walker = Make<FluffyUnderware.Curvy.Controllers.SplineController>("Walker", c =>
        {
            var spline = new GameObject("Path").AddComponent<FluffyUnderware.Curvy.CurvySpline>();
            for (int i = 0; i < 2; i++) new GameObject("CP").AddComponent<FluffyUnderware.Curvy.CurvySplineSegment>().transform.SetParent(spline.transform);
            spline.transform.GetChild(1).localPosition = new Vector3(0, 0, 10);
            c.Spline = spline;
            c.Speed = 2f;
            c.gameObject.AddComponent<Animator>();
            c.gameObject.AddComponent<SplineControllerSetWalkAnimationSpeed>();
        });
        Assert.Equal(new Vector3(0, 0, 6), walker.GetPosInXTime(3f));
        Host.Frame();
        Assert.Equal(2f, walker.GetComponent<Animator>().GetFloat("WalkSpeed"));

        Make<HUD.HUDEntity>("HUD", h =>
        {
            var ammo = new GameObject("Ammo").AddComponent<HUD.HUDBase>();
            Host.Set(ammo, "stringId", "Ammo");
            ammo.transform.SetParent(h.transform);
        });
        Element<EnableHUDBehaviour>("Step", ("itemName", "Ammo")).EnableHudBehaviour(false);
        Assert.Null(GameObject.Find("Ammo"));
    }
}
