/*
 * Exercises sequence steps, story dialogue, fades and small UI and animator helpers by building
 * each scene from code. Serialized fields are set by name through Host.Set, time moves forward
 * through Host frames and seconds, and each test asserts on what became visible or audible. Fill
 * supplies the values a scene file would hold, so null serialized fields get child objects, engine
 * components or empty arrays. Filled and Element create a component through Make and then fill it
 * or set it. Play turns elements into the steps of a new Sequencer in argument order and starts
 * it, while Count and Raise observe and emit game events by type.
 */
using System;
using System.Reflection;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

public class SequenceTests : GameTest
{
    /// <summary>Fills empty serialized fields as a scene would: an object or engine component on a child, an empty array.</summary>
    internal static T Fill<T>(T c) where T : Component
    {
        // Walks from the runtime type up to, but not including, MonoBehaviour. DeclaredOnly makes
        // each level report only its own fields, so an inherited private field is seen once, at
        // the class that declares it.
        for (var type = c.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field typed Collider is filled with a BoxCollider, and every other field keeps
                // its declared type.
                var t = f.FieldType == typeof(Collider) ? typeof(BoxCollider) : f.FieldType;
                // Fields that already hold a value are left alone, which is why Filled runs its
                // setter first. Non-public fields count only when marked SerializeField, the same
                // rule Unity uses for what a scene stores.
                if (f.GetValue(c) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                // An array field gets a zero-length array of its element type rather than null.
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly != typeof(Sequencer).Assembly)
                {
                    // GameObject fields and concrete components from outside the assembly that
                    // holds Sequencer get a new child named after the field. A Localize field's
                    // object is created with a Text, so Shown can read its text later.
                    var go = new GameObject(f.Name, t == typeof(Localize) ? new[] { typeof(Text) } : new Type[0]);
                    go.transform.SetParent(c.transform);
                    // The child itself fills a GameObject field, and its existing transform fills
                    // a Transform field, since every GameObject already has one. Any other type is
                    // added as a new component.
                    f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t));
                }
            }
        // Returns the same instance so calls can be chained.
        return c;
    }

    /// <summary>
    /// The caller's setter runs before Fill inside Make's setup callback, so values it assigns
    /// survive and only what it left empty gets defaults. For example, BMOHolo sets panel and Fill
    /// creates the rest.
    /// </summary>
    internal static T Filled<T>(Action<T> set = null) where T : Component { return Make<T>(null, c => { set?.Invoke(c); Fill(c); }); }

    /// <summary>
    /// Applies each (field, value) pair through Host.Set in the order given and returns obj. T is
    /// unconstrained, so this also configures plain serialized classes such as
    /// AudioClassArrayHolder.
    /// </summary>
    internal static T Set<T>(T obj, params (string field, object value)[] fields)
    {
        foreach (var f in fields) Host.Set(obj, f.field, f.value);
        return obj;
    }

    /// <summary>
    /// Creates a component through Make and sets only the named fields in its setup callback, with
    /// no Fill.
    /// </summary>
    internal static T Element<T>(params (string, object)[] fields) where T : Component { return Make<T>(null, e => Set(e, fields)); }

    /// <summary>
    /// A sequence step that raises the game event named by its string, such as "LevelQuitEvent";
    /// tests pair it with Count to see when the sequence reaches it.
    /// </summary>
    private static SequenceEvent Raise(string gameEvent) { return Element<SequenceEvent>(("gameEventString", gameEvent)); }

    /// <summary>
    /// Hooks a counting listener for T onto a fresh GameObject and returns a reader. Both lambdas
    /// share the captured heard variable, so the reader reports the current total.
    /// </summary>
    private static Func<int> Count<T>() where T : GameEvent
    {
        int heard = 0;
        EventListener.Add<T>(new GameObject(), e => heard++);
        return () => heard;
    }

    private static void Play(params SequenceElementBase[] elements)
    {
        // Each element becomes one Sequencer.Step in argument order, so tests list steps exactly
        // as they should run.
        Element<Sequencer>(("steps", Array.ConvertAll(elements, e => new Sequencer.Step { element = e }))).Play();
    }

    /// <summary>
    /// One second of mono audio: 44100 samples at 44100 Hz, not streamed. The name lets tests tell
    /// clips apart.
    /// </summary>
    internal static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    /// <summary>The dialogue pop-up and its manager, as the story scenes hold them.</summary>
    internal static StoryDialogueUI DialogueUI()
    {
        // Trigger names "Show" and "Hide" are set before Fill, and the dialogue tests read them as
        // animator bools.
        var ui = Filled<StoryDialogueUI>(u => Set(u, ("revealTrigger", "Show"), ("hideTrigger", "Hide")).gameObject.AddComponent<Animator>());
        // The manager is created after the UI, and tests reach it through
        // SceneSingleton<StoryDialogueManager>.Instance.
        Make<StoryDialogueManager>();
        return ui;
    }

    internal static StoryDialogueEntry Entry(string term, UnityAction onHidden = null)
    {
        // Both events are created here so listeners can be attached. When onHidden is given it is
        // hooked to onHideComplete, which is how dialog steps learn the entry was closed.
        var entry = new StoryDialogueEntry { term = term, onShowComplete = new UnityEvent(), onHideComplete = new UnityEvent() };
        if (onHidden != null) Host.Listen(entry.onHideComplete, onHidden);
        return entry;
    }

    /// <summary>
    /// Returns null while the pop-up object is inactive, otherwise the text of its first child
    /// Text, such as the one Fill creates alongside a Localize field.
    /// </summary>
    internal static string Shown(StoryDialogueUI ui) { return ui.gameObject.activeSelf ? ui.GetComponentInChildren<Text>().text : null; }

    [Fact]
    public void MoveOnStart_SlidesInFromBehindAtItsSpeed()
    {
        // With speed 2 the mover starts 2 units behind on z and closes at 2 units per second. It
        // reads -2, then -1 after 0.5 s, then 0 just after one second.
        var mover = Element<MoveOnStart>(("speed", 2f)).transform;
        Host.Frame();
        Assert.Equal(-2f, mover.position.z, 1);
        Host.Seconds(0.5f);
        Assert.Equal(-1f, mover.position.z, 1);
        Host.Seconds(0.55f);
        Assert.Equal(0f, mover.position.z, 3);
    }

    private class PassingTest : Test.TestBase
    {
        /// <summary>
        /// Reports a pass 0.8 seconds after starting, through a delayed Invoke.
        /// </summary>
        public override void Run() { Invoke("TestPassed", 0.8f); }
    }

    [Fact]
    public void TestRunner_RunsItsTestsInOrder_EachWithinItsTimeout()
    {
        Element<Test.TestRunner>(("tests", new Test.TestBase[] { new GameObject().AddComponent<PassingTest>(), new GameObject().AddComponent<PassingTest>() }));
        // Two tests of 0.8 s each finish by 1.6 s, so by 1.7 s the second has run and completion
        // is logged. Two more seconds then show that no error or break follows.
        Host.Seconds(1.7f);
        Assert.True(Host.Logged("Running test 2") && Host.Logged("All tests finished"));
        Host.Seconds(2f);
        Assert.Empty(Host.Errors);
        Assert.Equal(0, Host.breaks);
    }

    [Fact]
    public void HintPanel_FadesWithItsRenderer_AndAShowMidFadeOutBringsItBack()
    {
        // The panel fades the material on a MeshRenderer alongside the CanvasGroup, so both alphas
        // are checked.
        var group = Make<CanvasGroup>(null, g => g.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material());
        var panel = Host.Build(() => group.gameObject.AddComponent<GameObjectActivateDeactivate>());
        var material = panel.GetComponent<Renderer>().sharedMaterial;
        int hidden = 0;
        panel.onObjectHidden = () => hidden++;
        void Toggle(float seconds) { panel.Toggle(); Host.Seconds(seconds); }

        // Two toggles leave the panel inactive, with one onObjectHidden call and a transparent
        // material.
        Toggle(1.1f);
        Toggle(0.6f);
        Assert.Equal((false, 1, 0f), (panel.gameObject.activeSelf, hidden, material.color.a));
        Toggle(1.1f);
        Assert.Equal((1f, 1f), (group.alpha, material.color.a));
        // The fourth toggle starts a fade-out, and SM_Activate 0.2 s into it brings the panel back
        // active and opaque. The hidden count stays at 1.
        Toggle(0.2f);
        panel.SM_Activate();
        Host.Seconds(1.1f);
        Assert.Equal((true, 1, 1f, 1f), (panel.gameObject.activeSelf, hidden, group.alpha, material.color.a));
    }

    [Fact]
    public void Sequence_ElementsDoTheirStepsInOrder()
    {
        // AudioManager and VRCameraFade are filled first because the audio and camera-fade steps
        // use them.
        Filled<AudioManager>();
        var fade = Filled<VRCameraFade>();
        Element<GliderGame.GliderAudioManager>(("audioClips", new[] { Set(new AudioClassArrayHolder(), ("clips", new[] { Clip("Ring") })) }));
        var animator = Make<Animator>();
        var light = Make<Light>();
        // playOnAwake is off, so isPlaying can only come from the particle step.
        var particles = Make<ParticleSystem>(null, p => p.playOnAwake = false);
        var talk = Make<AudioSource>(null, a => a.clip = Clip("Talla"));
        var pause = Make<SequencePause>();
        var resets = Count<GliderGame.ResetGliderEvent>();
        // The message step and AudioSourceFunctions sit on the talk object, so a playing voice
        // shows the SM_PlayTallaVexAudio message was delivered.
        Host.Build(() =>
        {
            Set(talk.gameObject.AddComponent<AudioSourceFunctions>(), ("audioSource", talk));
            Set(talk.gameObject.AddComponent<SequenceSendMessage>(), ("message", "SM_PlayTallaVexAudio"));
            particles.gameObject.AddComponent<SequenceParticleSystem>();
        });

        // The pause comes before the scene load, so the load has to wait for ResumeSequencer.
        Play(Element<SequenceAnimatorTrigger>(("anim", animator), ("trigger", "Go")), Element<SequenceEnableBehaviour>(("behaviour", light)),
            Make<SequenceGameObjectChanger>("Flip"), particles.GetComponent<SequenceParticleSystem>(), talk.GetComponent<SequenceSendMessage>(),
            Raise("GliderGame.ResetGliderEvent"), Element<SequenceCameraFade>(("duration", 0.5f)), Make<GliderGame.GliderSequencePlayAudio>(),
            pause, Element<SequenceLoadScene>(("sceneName", "Next")));
        // 0.6 s covers the 0.5 s camera fade. By then every step before the pause has acted: the
        // trigger is set, the light is disabled, Flip is gone, particles and voice are playing,
        // one reset has fired and a "Ring" object exists.
        Host.Seconds(0.6f);
        Assert.True(animator.GetBool("Go") && particles.isPlaying && talk.isPlaying && resets() == 1);
        Assert.False(light.enabled || GameObject.Find("Flip") || !GameObject.Find("Ring"));
        Assert.Equal(Color.black, Host.Get<Image>(fade, "fadeImage").color);

        // Resuming lets the last step load the scene named Next within two frames.
        pause.ResumeSequencer();
        Host.Frame(2);
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SetTime_RampsTheTimeScale_ThenLetsItGo()
    {
        // The midpoint check expects about 1 - 0.8 × 0.5 = 0.6, as a steady ramp from 1 to 0.2
        // gives. After the 1 s duration the scale is back at 1.
        Play(Element<SequenceSetTime>(("targetTime", 0.2f), ("duration", 1f)));
        Host.Seconds(0.5f);
        Assert.InRange(Time.timeScale, 0.55f, 0.65f);
        Host.Seconds(0.6f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EndingLevelEvent_HoldsTheSequenceUntilItsListenersAreDone()
    {
        var owner = new GameObject().transform;
        EndingLevelEvent held = null;
        // The listener takes a wait on the event with owner as its key, which holds the sequence
        // until EndWait is called with the same owner.
        EventListener.Add<EndingLevelEvent>(owner.gameObject, e => (held = e).StartWait(owner));
        var quits = Count<LevelQuitEvent>();
        Play(Make<SequenceEndingLevelEvent>(), Raise("LevelQuitEvent"));

        // Five frames pass with the wait held, and the quit step does not run.
        Host.Frame(5);
        Assert.Equal(0, quits());
        // Releasing the wait lets the sequence reach the quit step within three frames.
        held.EndWait(owner);
        Host.Frame(3);
        Assert.Equal(1, quits());
    }

    [Fact]
    public void StoryDialogue_ShowsEntriesInTurn_WithCallbacksQueueAndForceClose()
    {
        var ui = DialogueUI();
        var animator = ui.GetComponent<Animator>();
        var manager = SceneSingleton<StoryDialogueManager>.Instance;
        var first = Entry("Intro_1");
        int shown = 0;
        first.onShowComplete.AddListener(() => shown++);
        manager.SetEntries(new[] { first, Entry("Intro_2") });

        // ShowComplete and HideComplete are sent by hand in place of the pop-up's animation
        // events.
        manager.StartSequence();
        ui.SendMessage("ShowComplete");
        Assert.Equal(("Intro_1", true, 1), (Shown(ui), animator.GetBool("Show"), shown));
        // An entry stays up about four seconds before the Hide trigger is set, and HideComplete
        // then moves on to the next entry.
        Host.Seconds(4.1f);
        Assert.True(animator.GetBool("Hide"));
        ui.SendMessage("HideComplete");
        Assert.Equal("Intro_2", Shown(ui));

        // The queued entry waits while ForceClose hides the current one. After HideComplete it is
        // shown, and a final HideComplete leaves nothing shown and no image displayed.
        manager.QueEntry(Entry("Queued"));
        manager.ForceClose();
        Host.Frame(2);
        ui.SendMessage("HideComplete");
        Assert.Equal("Queued", Shown(ui));
        ui.SendMessage("HideComplete");
        Assert.Equal((null, false), (Shown(ui), manager.IsDisplayingImage()));
    }

    [Fact]
    public void StoryDialogElements_HoldTheSequenceUntilClosed_AndSkipOtherLevels()
    {
        var ui = DialogueUI();
        // Each dialog step requires a level, and its entry's hide completion calls
        // OnUserInteractionFinished to release the sequence.
        LevelContextualSequenceShowStoryDialog Dialog(int level) => Make<LevelContextualSequenceShowStoryDialog>(null, d => Set(d, ("requiredLevel", level), ("entry", Entry("Level_" + level, d.OnUserInteractionFinished))));
        var quits = Count<LevelQuitEvent>();
        // Selecting level 1 makes the level-2 step pass without showing anything and the level-1
        // step hold.
        Play(Dialog(2), Dialog(1), Raise("LevelQuitEvent"));
        EventsManager.Raise(new SelectLevelEvent(1));

        // After 5 s only Level_1 is shown and the quit step has not run. Closing the entry
        // releases the sequence within two frames.
        Host.Seconds(5f);
        Assert.Equal(("Level_1", 0), (Shown(ui), quits()));
        ui.SendMessage("HideComplete");
        Host.Frame(2);
        Assert.Equal(1, quits());
    }

    [Fact]
    public void FadePanel_FadesToItsColourAtStart_OrToClear_OrToBlack()
    {
        var image = Host.Get<Image>(Filled<VRCameraFade>(), "fadeImage");
        // The first changer fades the panel to its opaque red start colour within about a second.
        var red = Element<FadePanelColourChanger>(("startColour", new Color(1, 0, 0, 1)));
        Host.Seconds(1.1f);
        Assert.Equal(new Color(1, 0, 0, 1), image.color);
        // A second changer with no fields set leaves the panel at (1, 0, 0, 0): the red channels
        // are kept and alpha is cleared.
        Make<FadePanelColourChanger>();
        Host.Seconds(1.1f);
        Assert.Equal(new Color(1, 0, 0, 0), image.color);
        // FadeToBlack on the first changer then takes the panel to opaque black.
        red.FadeToBlack();
        Host.Seconds(1.1f);
        Assert.Equal(Color.black, image.color);
    }

    [Fact]
    public void ScreenAnimator_LocksButtonsUntilShown_ThenOpensTheNextScene()
    {
        // Registers an Options scene holding a ScreenAnimator with two child buttons, the first of
        // which is listed in buttonsToExclude.
        Host.Scene("Options", () => Make<ScreenAnimator>("Options", a =>
        {
            a.gameObject.AddComponent<Animator>();
            for (int i = 0; i < 2; i++) new GameObject("", typeof(Button)).transform.SetParent(a.transform);
            Host.Set(a, "buttonsToExclude", new[] { a.GetComponentInChildren<Button>() });
        }));
        Host.LoadScene("Options", LoadSceneMode.Additive);
        var screen = Object.FindObjectOfType<ScreenAnimator>();
        var buttons = screen.GetComponentsInChildren<Button>();
        Host.Frame();
        Assert.DoesNotContain(buttons, b => b.interactable);
        // When the in-animation finishes, only the excluded button stays locked. Buttons come back
        // in child order, so the result reads false, then true.
        screen.SendMessage("OnAnimateInFinished");
        Assert.Equal(new[] { false, true }, Array.ConvertAll(buttons, b => b.interactable));

        // The out-animation carries an OpenScene step. Once it finishes, Shop becomes active and
        // Options is unloaded within two frames.
        screen.BeginAnimationOut(Element<OpenScene>(("sceneName", "Shop")));
        screen.SendMessage("OnAnimateOutFinished");
        Host.Frame(2);
        Assert.Equal(("Shop", false), (SceneManager.GetActiveScene().name, SceneManager.GetSceneByName("Options").isLoaded));
    }

    [Fact]
    public void BMOHolo_ShowsAndHidesByTurns_WithItsPanel()
    {
        // The panel starts inactive and has a CanvasGroup for its fades.
        var panel = Make<GameObjectActivateDeactivate>(null, p => p.gameObject.AddComponent<CanvasGroup>());
        panel.gameObject.SetActive(false);
        var holo = Filled<BMOHoloMessenger>(h => Set(h, ("panel", panel)));
        var animator = Host.Get<Animator>(holo, "bmoAnimator");

        // Each Toggle is followed by the light event it waits for. OnLightShow sets UIShow and
        // activates the panel; OnLightHide sets UIHide, and the panel is off 0.6 s later.
        holo.Toggle();
        holo.SendMessage("OnLightShow");
        Assert.True(animator.GetBool("UIShow") && !animator.GetBool("UIHide") && panel.gameObject.activeSelf);
        holo.Toggle();
        holo.SendMessage("OnLightHide");
        Host.Seconds(0.6f);
        Assert.True(animator.GetBool("UIHide") && !animator.GetBool("UIShow") && !panel.gameObject.activeSelf);
    }

    [Fact]
    public void AudioPitchVolumeEditor_MapsStrengthToTheEffectsTrack()
    {
        var audio = Filled<AudioManager>();
        // Strength 5 of a maximum of 10 gives a ratio of 0.5. Volume is 0.2 + 0.5 × 0.8 = 0.6 and
        // pitch is 1 + 0.5 × 1 = 1.5, both on the effects track.
        Element<AudioPitchVolumeEditor>(("maximumStrengthValue", 10f), ("minimumPitch", 1f), ("maxPitch", 2f), ("minVolume", 0.2f), ("maxVolume", 1f)).AdjustAudio(5f);
        Assert.Equal((0.6f, 1.5f), (audio.sfxTrack.volume, audio.sfxTrack.pitch));
    }

    [Fact]
    public void AnimatorHelpers_SetRandomValues_AndSendStateMessages()
    {
        var animator = Make<Animator>();
        // The parameter is set to change on state exit, so entering leaves Dance at 0. With
        // minValue 3 and maxValue 4, the exit call is expected to give exactly 3.
        var randomize = Host.Asset<RandomizeIntParameter>(r => Set(r, ("when", RandomizeIntParameter.eWhen.ON_STATE_EXIT), ("parameterName", "Dance"), ("minValue", 3), ("maxValue", 4)));
        randomize.OnStateEnter(animator, default, 0);
        Assert.Equal(0, animator.GetInteger("Dance"));
        randomize.OnStateExit(animator, default, 0);
        Assert.Equal(3, animator.GetInteger("Dance"));

        var target = new GameObject();
        target.SetActive(false);
        // The toggle on the animator's object receives the state's SM_Activate message and turns
        // target on.
        Host.Build(() => Set(animator.gameObject.AddComponent<GameObjectToggle>(), ("targetObj", target)));
        Host.Asset<StateSendMessage>(m => Set(m, ("message", "SM_Activate"), ("onStateEnter", true))).OnStateEnter(animator, default, 0);
        Assert.True(target.activeSelf);

        // With a single idle animation, one frame later EnterIdle is set and IdleIndex is 1.
        Element<CharacterTriggerRandomIdle>(("anim", animator), ("numOfIdleAnimations", 1));
        Host.Frame();
        Assert.True(animator.GetBool("EnterIdle") && animator.GetInteger("IdleIndex") == 1);
    }

    [Fact]
    public void SceneHelpers_SpawnMaybe_CombineMeshes_Splines_HUD()
    {
        var prefab = Host.Prefab("Penguin");
        // Probability 1 spawns and 0 does not, so exactly one Penguin clone appears.
        Element<InstantiateMaybe>(("prefab", prefab), ("probability", 1f));
        Element<InstantiateMaybe>(("prefab", prefab), ("probability", 0f));
        Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name.StartsWith("Penguin"));

        // The part holds one vertex at its origin and sits at world (0, 1, 0) under a parent at
        // (5, 0, 0). After combining, the parent's vertex still maps to world up, the parent stays
        // active and the part is gone.
        var rocks = Make<MeshFilter>(null, f =>
        {
            f.transform.position = Vector3.right * 5;
            var part = new GameObject("Part").AddComponent<MeshFilter>();
            part.sharedMesh = new Mesh { vertices = new[] { Vector3.zero } };
            part.transform.SetParent(f.transform);
            part.transform.position = Vector3.up;
            f.gameObject.AddComponent<CombineMeshes>();
        });
        Assert.True(rocks.transform.TransformPoint(rocks.mesh.vertices[0]) == Vector3.up && rocks.gameObject.activeSelf && !GameObject.Find("Part"));

        // Two control points sit 10 units apart on z and the speed is 2, so after 3 s the walker
        // is at 2 × 3 = 6. The walk-speed component copies 2 into WalkSpeed.
        var walker = Make<SplineController>(null, c =>
        {
            c.Spline = new GameObject().AddComponent<CurvySpline>();
            for (int i = 0; i < 2; i++) new GameObject("", typeof(CurvySplineSegment)).transform.SetParent(c.Spline.transform);
            c.Spline.transform.GetChild(1).localPosition = new Vector3(0, 0, 10);
            c.Speed = 2f;
            c.gameObject.AddComponent<SplineControllerSetWalkAnimationSpeed>().gameObject.AddComponent<Animator>();
        });
        Assert.Equal(new Vector3(0, 0, 6), walker.GetPosInXTime(3f));
        Host.Frame();
        Assert.Equal(2f, walker.GetComponent<Animator>().GetFloat("WalkSpeed"));

        // Disabling the Ammo item leaves no active object named Ammo under the HUD.
        Make<HUD.HUDEntity>(null, h => Set(new GameObject("Ammo").AddComponent<HUD.HUDBase>(), ("stringId", "Ammo")).transform.SetParent(h.transform));
        Element<EnableHUDBehaviour>(("itemName", "Ammo")).EnableHudBehaviour(false);
        Assert.Null(GameObject.Find("Ammo"));
    }

    [Fact]
    public void CanvasToggle_ItsButtonHidesAndShowsTheCanvas()
    {
        var toggle = Filled<CanvasToggle>();
        var canvas = Host.Get<GameObject>(toggle, "canvasToToggle");
        var button = Make<Button>(null, b => Host.Listen(b.onClick, (UnityAction)toggle.ToggleCanvas));
        button.onClick.Invoke();
        Assert.False(canvas.activeSelf);
        button.onClick.Invoke();
        Assert.True(canvas.activeSelf);
    }

    [Fact]
    public void SpriteSwaps_FollowThePointer()
    {
        Sprite normal = new Sprite(), lit = new Sprite(), off = new Sprite();
        var swap = Make<SwapSpriteOnHighlight>(null, s => Set(s, ("normalSprite", normal), ("highlightedSprite", lit), ("image", s.gameObject.AddComponent<Image>())));
        var swapper = Make<SpriteSwapper>(null, s =>
        {
            Set(s, ("normalSprite", normal), ("highlightedSprite", lit), ("disabledSprite", off)).gameObject.AddComponent<Image>();
            var trigger = s.gameObject.AddComponent<EventTrigger>();
            // Each trigger entry is added first and its callback is then taken from the last
            // index, so every entry is paired with its own handler.
            foreach (var (id, show) in new (EventTriggerType, UnityAction)[] { (EventTriggerType.PointerEnter, s.ShowHighlighted), (EventTriggerType.PointerExit, s.ShowNormal), (EventTriggerType.PointerClick, s.ShowDisabled) })
            {
                trigger.triggers.Add(new EventTrigger.Entry { eventID = id });
                Host.Listen(trigger.triggers[trigger.triggers.Count - 1].callback, show);
            }
        });
        (Sprite, Sprite) Point<T>(ExecuteEvents.EventFunction<T> pointer) where T : IEventSystemHandler
        {
            // Sends the same pointer event to both components and returns their sprites as (swap,
            // swapper).
            foreach (var c in new Component[] { swap, swapper }) ExecuteEvents.Execute(c.gameObject, new PointerEventData(null), pointer);
            return (swap.GetComponent<Image>().sprite, swapper.GetComponent<Image>().sprite);
        }

        Assert.Equal((lit, lit), Point(ExecuteEvents.pointerEnterHandler));
        Assert.Equal((normal, normal), Point(ExecuteEvents.pointerExitHandler));
        // A click changes only the swapper, which has a disabled sprite; the highlight swap stays
        // normal.
        Assert.Equal((normal, off), Point(ExecuteEvents.pointerClickHandler));
    }

    [Fact]
    public void StoryRibbon_ShowsItsCaption_FadingIn()
    {
        var ribbon = Filled<StoryRibbonManager>();
        var group = Host.Get<CanvasGroup>(ribbon, "canvasGroup");
        // The ribbon starts inactive. Show activates it and fades the group in, about halfway at
        // 0.5 s and fully by 1.1 s, with the caption set.
        ribbon.gameObject.SetActive(false);
        ribbon.Show("Finn!", 3f);
        Host.Seconds(0.5f);
        Assert.InRange(group.alpha, 0.4f, 0.6f);
        Host.Seconds(0.6f);
        Assert.Equal((true, "Finn!", 1f), (ribbon.gameObject.activeSelf, ribbon.GetComponentInChildren<Text>().text, group.alpha));
    }

    [Fact]
    public void ImageFlasher_PulsesForItsDuration_ThenEndsTheCycleHidden()
    {
        var image = Make<Image>();
        // Flash(1f) is opaque near 0.25 s, clear near 0.75 s and opaque again near 1.25 s. It ends
        // at alpha 0, which is checked at 2.25 s.
        Element<ImageFlasher>(("image", image)).Flash(1f);
        float Alpha(float seconds) { Host.Seconds(seconds); return image.color.a; }
        Assert.InRange(Alpha(0.25f), 0.95f, 1f);
        Assert.InRange(Alpha(0.5f), 0f, 0.05f);
        Assert.InRange(Alpha(0.5f), 0.95f, 1f);
        Assert.Equal(0f, Alpha(1f));
    }

    [Fact]
    public void PrizeBobble_PlaysItsSoundWhenTheCrystalOpens()
    {
        var audio = Filled<AudioManager>();
        Make<PrizeManager>();
        // The prize prefab is served as the resource Bobble and holds a UISoundEffect with the Pop
        // clip, and the crystal is set up with that name.
        Host.Resource("Bobble", Host.Prefab("Bobble", p => Set(new GameObject().AddComponent<UISoundEffect>(), ("audioClip", Clip("Pop"))).transform.SetParent(p.transform)));
        var crystal = Filled<LevelCompleteIceCrystalAnimationCallback>(c => Set(c, ("prizeRevealMaterial", new Material())));
        crystal.SetUpCrystal("Bobble", Vector3.one, Vector3.zero, null, true, false);
        // The crystal's animation-finished message makes the prize's sound play on the UI audio
        // source.
        crystal.SendMessage("OnIceCrystalAnimationFinished");
        Assert.True(audio.uiAudioSource.isPlaying && audio.uiAudioSource.clip.name == "Pop");
    }
}
