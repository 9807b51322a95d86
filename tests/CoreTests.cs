/*
 * Tests drive the game's core services through the headless host: typed event dispatch, listeners
 * tied to an owner object, scene singletons and persistent singletons, priority-based time-scale
 * locks, sequencers, and the service locator. Objects are built with the Make helper. Host.Frame
 * advances frames where a deferred destroy or a running sequence needs time to act. Each test then
 * asserts on counters, call lists or object identity. Tests that add listeners to EventsManager
 * remove them before returning.
 */
using System.Collections.Generic;
using SnowFight;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CoreTests : GameTest
{
    /// <summary>
    /// Wraps each element in a Sequencer.Step in argument order and hands the array to Host.Set
    /// under the name "steps", so the sequence plays the elements in the order they are passed.
    /// </summary>
    private static Sequencer MakeSequence(params SequenceElementBase[] elements)
    {
        var steps = new List<Sequencer.Step>();
        foreach (var element in elements) steps.Add(new Sequencer.Step { element = element });
        return Make<Sequencer>("Sequence", s => Host.Set(s, "steps", steps.ToArray()));
    }

    /// <summary>
    /// Names the object after the event and sets gameEventString to that same name. The tests
    /// expect the event type to be found from this string alone: "LevelStartEvent" must reach
    /// listeners of LevelStartEvent.
    /// </summary>
    private static SequenceEvent EventElement(string eventName)
    {
        return Make<SequenceEvent>(eventName, e => e.gameEventString = eventName);
    }

    [Fact]
    public void EventsManager_SendsAnEventBuiltByNameToItsListenersAtOnce()
    {
        int heard = 0;
        System.Action<LevelStartEvent> listener = e => heard++;
        EventsManager.AddListener(listener);

        // TriggerElement gets null. The assert follows with no Host.Frame in between, so the test
        // expects the event to be delivered synchronously.
        EventElement("LevelStartEvent").TriggerElement(null);

        Assert.Equal(1, heard);
        EventsManager.RemoveListener(listener);
    }

    [Fact]
    public void EventsManager_ListenersChangedDuringADispatch_DoNotBreakIt()
    {
        var calls = new List<string>();
        System.Action<LevelQuitEvent> second = e => calls.Add("second");
        System.Action<LevelQuitEvent> added = e => calls.Add("added");
        // Set to null first so that the lambda below can refer to itself and remove itself.
        System.Action<LevelQuitEvent> first = null;
        // Trace of the two raises. In the first, "first" runs, removes itself and "second", and
        // adds "added". Neither "second" nor "added" is called in that raise. In the second raise
        // only "added" runs. So the expected list is first then added: a removal takes effect
        // within the running dispatch, and an addition only from the next one.
        first = e =>
        {
            calls.Add("first");
            EventsManager.RemoveListener(first);
            EventsManager.RemoveListener(second);
            EventsManager.AddListener(added);
        };
        EventsManager.AddListener(first);
        EventsManager.AddListener(second);

        EventsManager.Raise(new LevelQuitEvent());
        EventsManager.Raise(new LevelQuitEvent());

        Assert.Equal(new[] { "first", "added" }, calls);
        EventsManager.RemoveListener(added);
    }

    [Fact]
    public void EventListener_StopsWhenItsOwnerIsDestroyed()
    {
        var owner = new GameObject("Owner");
        int heard = 0;
        EventListener.Add<LevelQuitEvent>(owner, e => heard++);
        EventsManager.Raise(new LevelQuitEvent());

        Object.Destroy(owner);
        // Object.Destroy takes effect only after a frame, so Host.Frame must run before the second
        // raise. The listener heard the first raise only, so the count stays at 1.
        Host.Frame();
        EventsManager.Raise(new LevelQuitEvent());

        Assert.Equal(1, heard);
    }

    [Fact]
    public void SceneSingleton_FindsItsObjectOrASubclassLazily_AndAgainAfterADestroy()
    {
        // With nothing in the scene the instance is null. A SnowballGlobalValues then satisfies
        // SceneSingleton<GlobalValues>, so a subclass counts. DestroyImmediate needs no frame, and
        // the next read must search again: first it gives null, then the newly made object.
        Assert.Null(SceneSingleton<GlobalValues>.Instance);

        var values = Make<SnowballGlobalValues>();
        Assert.Same(values, SceneSingleton<GlobalValues>.Instance);

        Object.DestroyImmediate(values.gameObject);
        Assert.Null(SceneSingleton<GlobalValues>.Instance);

        var next = Make<GlobalValues>();
        Assert.Same(next, SceneSingleton<GlobalValues>.Instance);
    }

    [Fact]
    public void Singleton_IsCreatedWhenMissing_AndSurvivesASceneLoad()
    {
        // The instance is read before any LevelNumberManager exists, so the test expects one to be
        // created. After the scene load the stored 3 must still be there, and exactly one manager
        // may exist.
        Singleton<LevelNumberManager>.Instance.SetLevelNumber(3);

        Host.LoadScene("Level");

        Assert.Equal(3, Singleton<LevelNumberManager>.Instance.GetLevelNumber());
        Assert.Single(Object.FindObjectsOfType<LevelNumberManager>());
    }

    [Fact]
    public void TimeManager_FollowsTheHighestPriorityLock_AndFallsBackWhenItGoes()
    {
        // The SequencePause only serves as an owner component for the two locks. Trace: VFX is set
        // to 0.5, OVERLAY to 0, then VFX to 0.25. The scale is 0 while the overlay lock lives, so
        // OVERLAY outranks VFX. Destroying it and running a frame exposes VFX's latest value of
        // 0.25. FreeLock leaves no lock, so the scale falls back to 1.
        var owner = Make<SequencePause>();
        var vfx = TimeLockBehaviour.Create(owner, TimePriority.VFX);
        vfx.SetScale(0.5f);
        var overlay = TimeLockBehaviour.Create(owner, TimePriority.OVERLAY);
        overlay.SetScale(0f);
        vfx.SetScale(0.25f);
        Assert.Equal(0f, TimeManager.Instance.TimeScale);

        Object.Destroy(overlay);
        Host.Frame();
        Assert.Equal(0.25f, TimeManager.Instance.TimeScale);

        vfx.FreeLock();
        Assert.Equal(1f, TimeManager.Instance.TimeScale);
    }

    [Fact]
    public void Sequencer_PlaysInOrder_PausesAndResumes()
    {
        var heard = new List<string>();
        System.Action<LevelStartEvent> onStart = e => heard.Add("start");
        System.Action<LevelQuitEvent> onQuit = e => heard.Add("quit");
        EventsManager.AddListener(onStart);
        EventsManager.AddListener(onQuit);
        var pause = Make<SequencePause>();
        var sequence = MakeSequence(EventElement("LevelStartEvent"), pause, EventElement("LevelQuitEvent"));

        sequence.Play();
        // Five frames run the start event and then stop at the pause, so quit has not fired. After
        // ResumeSequencer, two frames send quit and end the sequence, and GetPlayRoutine is then
        // null.
        Host.Frame(5);
        Assert.Equal(new[] { "start" }, heard);

        pause.ResumeSequencer();
        Host.Frame(2);
        Assert.Equal(new[] { "start", "quit" }, heard);
        Assert.Null(sequence.GetPlayRoutine());
        EventsManager.RemoveListener(onStart);
        EventsManager.RemoveListener(onQuit);
    }

    [Fact]
    public void Sequencer_WaitsForSequenceEndEventAfterAUserInteraction()
    {
        int quits = 0;
        System.Action<LevelQuitEvent> onQuit = e => quits++;
        EventsManager.AddListener(onQuit);
        var interaction = Make<SequenceElementUserInteractionBase>();
        var sequence = MakeSequence(interaction, EventElement("LevelQuitEvent"));

        sequence.Play();
        // The sequence must stay on the interaction element for five frames without sending quit.
        // The next element runs only after OnUserInteractionFinished.
        Host.Frame(5);
        Assert.Equal(0, quits);

        interaction.OnUserInteractionFinished();
        Host.Frame(2);
        Assert.Equal(1, quits);
        EventsManager.RemoveListener(onQuit);
    }

    [Fact]
    public void ServiceLocator_GivesTheRegisteredService_ElseOneInTheScene_ElseNull()
    {
        // Nothing exists yet, so the result is null. Then the SnowballGlobalValues in the scene is
        // returned for its base type.
        Assert.Null(ServiceLocator.Main.GetService<GlobalValues>());

        var inScene = Make<SnowballGlobalValues>();
        Assert.Same(inScene, ServiceLocator.Main.GetService<GlobalValues>());

        // Two LevelNumberManagers exist, and the test expects the one made last, named "Last".
        Make<LevelNumberManager>("First");
        var registered = Make<LevelNumberManager>("Last");
        Assert.Same(registered, ServiceLocator.Main.GetService<LevelNumberManager>());

        // With a name given, the object named "levelQuitSequence" is expected, even though
        // "StartSequence" was made after it.
        var quit = Make<Sequencer>("levelQuitSequence");
        Make<Sequencer>("StartSequence");
        Assert.Same(quit, ServiceLocator.Main.GetService<Sequencer>("levelQuitSequence"));
    }
}
