/*
 * Tests the special powers end to end: each test builds a scene inside Host.Build, fills
 * serialized fields by name with Set, then drives frames, touches, seconds and messages before
 * asserting on components and PlayerPrefs. Data makes the power data assets that name a target
 * object, class and field, and Level builds a play level whose powers object holds the
 * extended-power passive first, any other passives, and then the tap listener. PlayerPrefs keys
 * named after power enums mark which powers are owned or equipped before a scene is built. The
 * values and player fields are set during a build so test bodies can assert on them afterwards.
 */
using System;
using GliderGame;
using HUD;
using I2.Loc;
using SnowFight;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SpecialPowerTests : GameTest
{
    /// <summary>
    /// Assigned inside Level's build callback or the time machine test's own build, so they are
    /// only valid after Host.Build has run.
    /// </summary>
    GlobalValues values;
    PlayerHealthManager player;

    /// <summary>
    /// The object names passed here match the objectName strings given to Data, such as
    /// "GlobalValues" and "PlayerHealthManager".
    /// </summary>
    internal static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    /// <summary>Sets serialized fields by name and value pairs, as the inspector does.</summary>
    internal static T Set<T>(T obj, params object[] fields)
    {
        // Expects name and value pairs: the name at i, the value at i + 1, so an odd count throws
        // IndexOutOfRangeException on the last name, and a non-string name throws
        // InvalidCastException.
        for (int i = 0; i < fields.Length; i += 2) Host.Set(obj, (string)fields[i], fields[i + 1]);
        return obj;
    }

    /// <summary>
    /// Assertions compare localization terms, not translated text, by reading the Localize
    /// component held in obj's field.
    /// </summary>
    static string Term(object obj, string field = "text") { return Host.Get<Localize>(obj, field).Term; }

    internal static T Data<T>(Enum power, string obj, string field, string ns = null) where T : SpecialPowerDataBase
    {
        // Any PASSIVE_POWER_UPS value makes passive data, any other enum active; for example
        // Data(ACTIVE_POWER_UPS.SHIELD, "PlayerHealthManager", "shield", "SnowFight") gives
        // Active, the SHIELD index, object and class "PlayerHealthManager", namespace "SnowFight"
        // and variable "shield".
        return Host.Asset<T>(d => { d.abilityType = power is PASSIVE_POWER_UPS ? ABILITY_TYPE.Passive : ABILITY_TYPE.Active; d.chosenEnumIndex = Convert.ToInt32(power); d.objectName = d.className = obj; d.nameSpaceName = ns; d.variableName = field; });
    }

    /// <summary>A level: game values, the player, and the powers' object (passives, then the tap listener).</summary>
    T Level<T>(Action<T> scene, params SpecialPowerDataBase[] passives) where T : ActiveSpecialPowerClickListener
    {
        // The extended-power passive sets GlobalValues.extendedSpecialPowers to true; it is added
        // before the other passives so the GetComponent call below finds it as the listener's
        // passiveBoostPower.
        var boost = Data<SpecialPowerDataBool>(PASSIVE_POWER_UPS.EXTENDED_POWER, "GlobalValues", "extendedSpecialPowers");
        boost.targetValueWithoutPassiveBoost = true;
        return Host.Build(() =>
        {
            values = Add<GlobalValues>("GlobalValues");
            player = Add<PlayerHealthManager>("PlayerHealthManager");
            var go = new GameObject("Powers");
            go.AddComponent<PassiveSpecialPower>().data = boost;
            foreach (var data in passives) go.AddComponent<PassiveSpecialPower>().data = data;
            var listener = Set(go.AddComponent<T>(), "passiveBoostPower", go.GetComponent<PassiveSpecialPower>());
            // Runs before the listener is returned, so each test adds its own objects within the
            // same build.
            scene(listener);
            return listener;
        });
    }

    [Fact]
    public void ATap_UsesTheEquippedPower_ForItsBoostedTime()
    {
        // Shield owned and extended power on, so the shield should use its boosted 4-second
        // period, not the 2-second one.
        PlayerPrefs.SetInt("SHIELD", 1);
        PlayerPrefs.SetInt("EXTENDED_POWER", 1);
        var shield = Data<SpecialPowerDataBool>(ACTIVE_POWER_UPS.SHIELD, "PlayerHealthManager", "shield", "SnowFight");
        shield.targetValueWithoutPassiveBoost = true;
        shield.timePeriodWithoutPassiveAbility = 2;
        shield.timePeriodWithPassiveAbility = 4;
        // The model prefab gets a child mesh whose bounds are a unit cube centred on the origin.
        var model = Host.Prefab("Model", p => Add<MeshFilter>("Mesh").transform.SetParent(p.transform));
        model.GetComponentInChildren<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
        Image vignette = null, fill = null;
        var parent = new GameObject("ModelParent").transform;
        Level<GliderActiveSpecialPowerClickListener>(listener =>
        {
            var starts = new ActiveSpecialPowerEvent();
            // Starting the power raises starts, which calls the listener's SpecialEffectSelected
            // with that power.
            Host.Listen(starts, (UnityAction<ActiveSpecialPower>)listener.SpecialEffectSelected);
            var power = Set(listener.gameObject.AddComponent<ActiveSpecialPower>(), "data", shield, "model", model, "eventStarts", starts);
            // The sequencer's single step waits one second and then raises
            // "ResetGazeTargetsEvent".
            var step = new Sequencer.Step { delay = 1, element = Set(Add<SequenceEvent>("Step"), "gameEventString", "ResetGazeTargetsEvent") };
            Set(listener, "allPotentialActivePowers", new[] { power }, "objectParent", parent, "sequencer", Set(Add<Sequencer>("Sequence"), "steps", new[] { step }));
            Add<TapHandler>("Tap");
            vignette = Add<Image>("Vignette");
            vignette.gameObject.AddComponent<SpecialAbilitiesVignette>();
            fill = Add<Image>("Energy");
            Set(fill.gameObject.AddComponent<HUDFillImage>(), "stringId", "NormalizedEnergy").gameObject.AddComponent<HUDEntity>();
            // Both power images point at the energy fill image, and each sprite array holds six
            // empty slots.
            Set(fill.gameObject.AddComponent<EnergyManager>(), "activePowerUpImage", fill, "passivePowerUpImage", fill, "activePowerSprites", new Sprite[6], "passivePowerSprites", new Sprite[6]);
        });
        Host.Frame();
        // Raising AddPowerUp with 9 is expected to fill the energy image completely.
        EventsManager.Raise(new AddPowerUp(9));
        Assert.Equal(1f, fill.fillAmount);

        // A tap is a touch begin, one frame, a touch end and two frames; it spends all the energy
        // and puts one model under parent while the shield is still off.
        Host.TouchBegin(); Host.Frame(); Host.TouchEnd(); Host.Frame(2);
        Assert.Equal(0f, fill.fillAmount);
        Assert.Equal(1, parent.childCount);
        Assert.False(player.shield);
        // Trace: at 1.1 s the model is gone and the shield is on; at 4.6 s it is still on, which a
        // 2-second period would not allow; at 5.2 s it is off, so it lasted about 4 seconds.
        Host.Seconds(1.1f);
        Assert.Equal(0, parent.childCount);
        Assert.True(player.shield && vignette.enabled);
        Host.Seconds(3.5f);
        Assert.True(player.shield);
        Host.Seconds(0.6f);
        Assert.False(player.shield);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(1, 20)]
    [InlineData(0, 10)]
    public void PassivePowers_ApplyWhenTheLevelLoads_BoostedByTheExtendedPower(int boosted, int healthToHeal)
    {
        // Case 1 expects the flag on and 20 health; case 0 expects the flag off and the unboosted
        // 10.
        PlayerPrefs.SetInt("EXTENDED_POWER", boosted);
        PlayerPrefs.SetInt("EXTRA_HEALTH", 1);
        var health = Data<SpecialPowerDataInt>(PASSIVE_POWER_UPS.EXTRA_HEALTH, "GlobalValues", "healthToHeal");
        health.targetValueWithoutPassiveBoost = 10;
        health.targetValueWithPassiveBoost = 20;
        // No scene extras; the extra-health passive is added after the extended power and both are
        // checked right after the build.
        Level<ActiveSpecialPowerClickListener>(listener => { }, health);
        Assert.Equal(boosted == 1, values.extendedSpecialPowers);
        Assert.Equal(healthToHeal, values.healthToHeal);
    }

    [Fact]
    public void TheTimeMachine_SlowsTheGameThroughASpecialLock_AndEasesBack()
    {
        // Halves gameSpeed for 3 unboosted seconds.
        var slow = Data<SpecialPowerDataFloat>(ACTIVE_POWER_UPS.TIME_MACHINE, "GlobalValues", "gameSpeed");
        slow.targetValueWithoutPassiveBoost = 0.5f;
        slow.timePeriodWithoutPassiveAbility = 3;
        var power = Host.Build(() =>
        {
            values = Add<GlobalValues>("GlobalValues");
            values.gameSpeed = 1;
            var machine = Add<TimeMachine>("TimeMachine");
            UnityEvent starts = new UnityEvent(), finished = new UnityEvent();
            // The power's start and finish events run the time machine's Execute and Stop.
            Host.Listen(starts, (UnityAction)machine.Execute);
            Host.Listen(finished, (UnityAction)machine.Stop);
            return Set(machine.gameObject.AddComponent<ActiveSpecialPower>(), "data", slow, "eventStartsNoParams", starts, "eventFinished", finished);
        });
        power.Execute(false);
        // At 2.5 s the time scale sits between 0.5 and 0.6 under a SPECIAL-priority lock; after
        // 3.1 s gameSpeed is back to 1.
        Host.Seconds(2.5f);
        Assert.InRange(Time.timeScale, 0.5f, 0.6f);
        Assert.Equal(TimePriority.SPECIAL, power.GetComponent<TimeLockBehaviour>().Priority);
        Host.Seconds(0.6f);
        Assert.Equal(1f, values.gameSpeed);
        // Runs the host until the lock component is removed, with a limit of 10, after which the
        // time scale is within 0.99 and 1.
        Assert.True(Host.RunUntil(() => power.GetComponent<TimeLockBehaviour>() == null, 10));
        Assert.InRange(Time.timeScale, 0.99f, 1f);
    }

    internal static WeaponsRoomButtonSets Panel()
    {
        // The "Reveal" and "Hide" trigger names are read back later as Animator bools.
        return Set(new GameObject("Panel", typeof(Animator)).AddComponent<WeaponsRoomButtonSets>(), "activeSelectionTransform", new GameObject("Highlight").transform,
            "title", Add<Localize>("Title"), "description", Add<Localize>("Text"), "revealTriggerName", "Reveal", "hideTriggerName", "Hide");
    }

    /// <summary>A weapons-room button for an active power, its prize held by the prize manager.</summary>
    internal static WeaponRoomButton WeaponButton(WeaponsRoomButtonSets panel, ACTIVE_POWER_UPS power, Transform prizes)
    {
        // The test's PlayerPrefsX keys use these names, such as "SHIELDPrizeUnlocked" from the
        // entry and "WeaponRoomButtonSHIELD" from the button.
        var entry = Add<PrizeEntry>(power + "Prize");
        entry.prizeName = power.ToString();
        entry.transform.SetParent(prizes);
        var button = new GameObject(power.ToString(), typeof(Image), typeof(Button), typeof(Animator)).AddComponent<WeaponRoomButton>();
        button.transform.SetParent(panel.transform);
        // Only the power's type and index are meaningful here; object and field names are left
        // empty.
        button.specialPowerData = Data<SpecialPowerDataBool>(power, "", "");
        button.entry = entry;
        button.itemName = power + "_NAME";
        // The lambda captures this button, so each click selects its own button on the panel.
        Host.Listen(button.GetComponent<Button>().onClick, (UnityAction)(() => panel.OnButtonSelected(button)));
        return Set(button, "lockedObject", new GameObject("Locked", typeof(Animator)), "unlockedObject", new GameObject("Unlocked", typeof(Animator)), "selectedSprite", new Sprite());
    }

    [Fact]
    public void TheWeaponsRoom_ShowsPowersLockedRevealedOrUnlocked_AndEquipsTheOneSelected()
    {
        // Stars and shield prizes unlocked, the shield button key set, and the shield equipped;
        // the sword stays locked.
        foreach (var key in new[] { "ICE_THROWING_STARSPrizeUnlocked", "SHIELDPrizeUnlocked", "WeaponRoomButtonSHIELD" }) PlayerPrefsX.SetBool(key, true);
        PlayerPrefs.SetInt("SHIELD", 1);
        WeaponRoomButton sword = null, stars = null, shield = null;
        var panel = Host.Build(() =>
        {
            var prizes = Add<PrizeManager>("Prizes").transform;
            var sets = Panel();
            sword = WeaponButton(sets, ACTIVE_POWER_UPS.SWORD, prizes);
            stars = WeaponButton(sets, ACTIVE_POWER_UPS.ICE_THROWING_STARS, prizes);
            shield = WeaponButton(sets, ACTIVE_POWER_UPS.SHIELD, prizes);
            // The panel starts inactive so the first Toggle opens it.
            sets.gameObject.SetActive(false);
            return sets;
        });
        panel.Toggle();
        Assert.True(panel.GetComponent<Animator>().GetBool("Reveal"));
        // On opening, the locked sword and the newly unlocked stars are not clickable, the sword
        // is tinted, and the title shows the equipped shield.
        Assert.False(sword.GetComponent<Button>().enabled || stars.GetComponent<Button>().enabled);
        Assert.True(shield.GetComponent<Button>().enabled);
        Assert.NotEqual(Color.white, sword.GetComponent<Image>().color);
        Assert.Equal("SHIELD_NAME", Term(panel, "title"));

        // Once the panel's reveal finishes, the stars button plays its Unlock state and becomes
        // clickable only after its own reveal animation ends.
        panel.SendMessage("RevealFinished");
        Assert.True(stars.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Unlock"));
        stars.SendMessage("OnRevealAnimationFinished");
        Assert.True(stars.GetComponent<Button>().enabled);

        // Selecting the stars moves the equip flag: stars 1, shield 0, and the title follows.
        stars.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("ICE_THROWING_STARS"));
        Assert.Equal(0, PlayerPrefs.GetInt("SHIELD"));
        Assert.Equal("ICE_THROWING_STARS_NAME", Term(panel, "title"));

        panel.Toggle();
        Assert.True(panel.GetComponent<Animator>().GetBool("Hide"));
        // The second Toggle sets Hide, and the hide-complete message deactivates the panel.
        panel.SendMessage("OnHideComplete");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>The story dialogue pop-up and its manager.</summary>
    static StoryDialogueUI Dialogue()
    {
        // The dialogue manager is created next to the pop-up.
        Add<StoryDialogueManager>("Dialogues");
        return Set(new GameObject("Dialogue", typeof(Animator)).AddComponent<StoryDialogueUI>(), "characterImage", Add<Image>("Face"), "text", Add<Localize>("Text"), "revealTrigger", "Reveal", "hideTrigger", "Hide");
    }

    static StoryDialogueEntry[] Entry(string term, UnityAction onShown)
    {
        // One entry whose show-complete event calls onShown.
        var entry = new StoryDialogueEntry { term = term, onShowComplete = new UnityEvent() };
        Host.Listen(entry.onShowComplete, onShown);
        return new[] { entry };
    }

    [Fact]
    public void TheWeaponsRoomOnboarding_RunsItsDialogsAndButtons_AndRecordsItDone()
    {
        StoryDialogueUI ui = null;
        Button stars = null;
        GameObject nav = null, arrow = null, second = null;
        WeaponsRoomTransition transition = null;
        var ftue = Host.Build(() =>
        {
            ui = Dialogue();
            var f = Add<WeaponsRoomFTUE>("FTUE");
            stars = Add<Button>("Stars");
            (nav = new GameObject("Nav")).SetActive(false);
            (arrow = new GameObject("Arrow")).SetActive(false);
            (second = new GameObject("Second")).SetActive(false);
            transition = Add<WeaponsRoomTransition>("Transition");
            Set(transition, "dialogueEntries", Entry("ROOMS", transition.EnableSecondButton), "roomsButton", Add<Button>("Rooms"), "firstArrow", new GameObject("First"), "secondArrow", second);
            return Set(f, "entriesRoomIntroduction", Entry("INTRO", f.OnLastStoryEntryShown), "entriesOnSwordSelected", Entry("SWORD", f.OnLastSwordEntryShown),
                "iceThrowingStarsButton", stars, "iceThrowingStarsArrow", new GameObject("StarsArrow"), "bmoEventTrigger", Add<EventTrigger>("BMO"),
                "bmoArrow", new GameObject("BmoArrow"), "arrows", new[] { arrow }, "gameNavButtons", nav);
        });
        Assert.Equal("INTRO", Term(ui));
        // The intro dialogue shows first, and the stars button stays disabled until that dialogue
        // finishes showing.
        Assert.False(stars.enabled);
        ui.SendMessage("ShowComplete");
        Assert.True(stars.enabled);

        // Clicking stars shows the sword dialogue; when it finishes, the game navigation buttons
        // turn on.
        stars.onClick.Invoke();
        Assert.Equal("SWORD", Term(ui));
        ui.SendMessage("ShowComplete");
        Assert.True(nav.activeSelf);
        // Sends a pointer click with null event data straight to the BMO trigger's object.
        ExecuteEvents.Execute(Host.Get<EventTrigger>(ftue, "bmoEventTrigger").gameObject, null, ExecuteEvents.pointerClickHandler);
        Assert.True(arrow.activeSelf);

        // The rooms dialogue appears about a second later; 3.2 s after that it has still not set
        // Hide.
        Host.Seconds(1.1f);
        Assert.Equal("ROOMS", Term(ui));
        Host.Seconds(3.2f);
        Assert.False(ui.GetComponent<Animator>().GetBool("Hide"));
        // Finishing the rooms dialogue runs EnableSecondButton, which disables the rooms button
        // and first arrow and shows the second arrow.
        ui.SendMessage("ShowComplete");
        Assert.False(Host.Get<Button>(transition, "roomsButton").enabled || Host.Get<GameObject>(transition, "firstArrow").activeSelf);
        Assert.True(second.activeSelf);

        ftue.OnGameSelected();
        // The FTUEComplete flag is checked after a restart, so it must be saved to PlayerPrefsX.
        Host.Restart();
        Assert.True(PlayerPrefsX.GetBool("FTUEComplete", false));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheHub_ShowsTheEquippedPower_AndItsDescriptionDialog()
    {
        PlayerPrefs.SetInt("SHIELD", 1);
        StoryDialogueUI ui = null;
        var selector = Host.Build(() =>
        {
            ui = Dialogue();
            var power = Add<ActiveSpecialPower>("Shield");
            power.data = Data<SpecialPowerDataBool>(ACTIVE_POWER_UPS.SHIELD, "PlayerHealthManager", "shield", "SnowFight");
            power.model = Host.Prefab("ShieldModel");
            Set(power.gameObject.AddComponent<SpecialPowerHubDescription>(), "displayName", "SHIELD_NAME", "dialogText", "SHIELD_TEXT");
            return Set(new GameObject("Selector", typeof(Animator)).AddComponent<SpecialPowerImageSelector>(), "placementContainer", new GameObject("Box").transform, "text", Add<Localize>("Name"));
        });
        // Entering select puts a clone of the equipped shield's model under the container, shows
        // its name and sets Open.
        EventsManager.Raise(new OnSceneTransitionToSelect(true));
        Assert.Equal("ShieldModel(Clone)", Host.Get<Transform>(selector, "placementContainer").GetChild(0).name);
        Assert.Equal("SHIELD_NAME", Term(selector));
        Assert.True(selector.GetComponent<Animator>().GetBool("Open"));
        // After 0.3 s the selector sits at the origin.
        Host.Seconds(0.3f);
        Assert.Equal(Vector3.zero, selector.transform.position);
        // A second transition must still leave only one model in the container.
        EventsManager.Raise(new OnSceneTransitionToSelect(true));
        Host.Frame();
        Assert.Equal(1, Host.Get<Transform>(selector, "placementContainer").childCount);

        // The dialog uses the hub description's dialogText term.
        selector.ShowDialog();
        Assert.Equal("SHIELD_TEXT", Term(ui));
    }
}
