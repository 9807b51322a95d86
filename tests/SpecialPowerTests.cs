using System;
using GliderGame;
using HUD;
using SnowFight;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class SpecialPowerTests : GameTest
{
    GlobalValues values;
    PlayerHealthManager player;

    static T Data<T>(ABILITY_TYPE type, int index, string obj, string field, string ns = null) where T : SpecialPowerDataBase
    {
        return Host.Asset<T>(d => { d.abilityType = type; d.chosenEnumIndex = index; d.objectName = d.className = obj; d.nameSpaceName = ns; d.variableName = field; });
    }

    /// <summary>A level: game values, the player and its powers' object (passives first, then the tap listener).</summary>
    T Level<T>(Action<GameObject> powers, Action<T> scene = null) where T : ActiveSpecialPowerClickListener
    {
        var boost = Data<SpecialPowerDataBool>(ABILITY_TYPE.Passive, (int)PASSIVE_POWER_UPS.EXTENDED_POWER, "GlobalValues", "extendedSpecialPowers");
        boost.targetValueWithoutPassiveBoost = true;
        return Host.Build(() =>
        {
            values = new GameObject("GlobalValues").AddComponent<GlobalValues>();
            player = new GameObject("PlayerHealthManager").AddComponent<PlayerHealthManager>();
            var go = new GameObject("Powers");
            var passive = go.AddComponent<PassiveSpecialPower>();
            passive.data = boost;
            powers(go);
            var listener = go.AddComponent<T>();
            Host.Set(listener, "passiveBoostPower", passive);
            scene?.Invoke(listener);
            return listener;
        });
    }

    [Fact]
    public void ATap_UsesTheEquippedPower_ForItsBoostedTime()
    {
        PlayerPrefs.SetInt("SHIELD", 1);
        PlayerPrefs.SetInt("EXTENDED_POWER", 1);
        var shield = Data<SpecialPowerDataBool>(ABILITY_TYPE.Active, (int)ACTIVE_POWER_UPS.SHIELD, "PlayerHealthManager", "shield", "SnowFight");
        shield.targetValueWithoutPassiveBoost = true;
        shield.timePeriodWithoutPassiveAbility = 2;
        shield.timePeriodWithPassiveAbility = 4;
        var model = Host.Prefab("Model", p => new GameObject("Mesh").AddComponent<MeshFilter>().transform.SetParent(p.transform));
        model.GetComponentInChildren<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
        Image vignette = null, fill = null;
        var parent = new GameObject("ModelParent").transform;
        Level<GliderActiveSpecialPowerClickListener>(go => { }, listener =>
        {
            var active = listener.gameObject.AddComponent<ActiveSpecialPower>();
            active.data = shield;
            active.model = model;
            var starts = new ActiveSpecialPowerEvent();
            Host.Set(active, "eventStarts", starts);
            Host.Listen(starts, (UnityAction<ActiveSpecialPower>)listener.SpecialEffectSelected);
            var step = new Sequencer.Step { delay = 1, element = new GameObject("Step").AddComponent<SequenceEvent>() };
            ((SequenceEvent)step.element).gameEventString = "ResetGazeTargetsEvent";
            Host.Set(listener, "allPotentialActivePowers", new[] { active });
            Host.Set(listener, "sequencer", Host.Set(new GameObject("Sequence").AddComponent<Sequencer>(), "steps", new[] { step }));
            Host.Set(listener, "objectParent", parent);
            new GameObject("Tap").AddComponent<TapHandler>();
            vignette = new GameObject("Vignette").AddComponent<Image>();
            vignette.gameObject.AddComponent<SpecialAbilitiesVignette>();
            var hud = new GameObject("Energy");
            fill = hud.AddComponent<Image>();
            Host.Set(hud.AddComponent<HUDFillImage>(), "stringId", "NormalizedEnergy");
            hud.AddComponent<HUDEntity>();
            var icon = new GameObject("Icon").AddComponent<Image>();
            var energy = hud.AddComponent<EnergyManager>();
            foreach (var f in new[] { "activePowerUpImage", "passivePowerUpImage" }) Host.Set(energy, f, icon);
            foreach (var f in new[] { "activePowerSprites", "passivePowerSprites" }) Host.Set(energy, f, new Sprite[6]);
        });
        Host.Frame();
        EventsManager.Raise(new AddPowerUp(9));
        Assert.Equal(1f, fill.fillAmount);

        Host.TouchBegin(); Host.Frame(); Host.TouchEnd(); Host.Frame(2);
        Assert.Equal(0f, fill.fillAmount);
        Assert.Equal(1, parent.childCount);
        Assert.False(player.shield);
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
        PlayerPrefs.SetInt("EXTENDED_POWER", boosted);
        PlayerPrefs.SetInt("EXTRA_HEALTH", 1);
        var health = Data<SpecialPowerDataInt>(ABILITY_TYPE.Passive, (int)PASSIVE_POWER_UPS.EXTRA_HEALTH, "GlobalValues", "healthToHeal");
        health.targetValueWithoutPassiveBoost = 10;
        health.targetValueWithPassiveBoost = 20;
        Level<ActiveSpecialPowerClickListener>(go => go.AddComponent<PassiveSpecialPower>().data = health);
        Assert.Equal(boosted == 1, values.extendedSpecialPowers);
        Assert.Equal(healthToHeal, values.healthToHeal);
    }

    [Fact]
    public void TheTimeMachine_SlowsTheGameThroughASpecialLock_AndEasesBack()
    {
        var slow = Data<SpecialPowerDataFloat>(ABILITY_TYPE.Active, (int)ACTIVE_POWER_UPS.TIME_MACHINE, "GlobalValues", "gameSpeed");
        slow.targetValueWithoutPassiveBoost = 0.5f;
        slow.timePeriodWithoutPassiveAbility = 3;
        var power = Host.Build(() =>
        {
            values = new GameObject("GlobalValues").AddComponent<GlobalValues>();
            values.gameSpeed = 1;
            var go = new GameObject("TimeMachine");
            var machine = go.AddComponent<TimeMachine>();
            var active = go.AddComponent<ActiveSpecialPower>();
            active.data = slow;
            Host.Set(active, "eventStartsNoParams", new UnityEvent());
            Host.Set(active, "eventFinished", new UnityEvent());
            Host.Listen(Host.Get<UnityEvent>(active, "eventStartsNoParams"), (UnityAction)machine.Execute);
            Host.Listen(Host.Get<UnityEvent>(active, "eventFinished"), (UnityAction)machine.Stop);
            return active;
        });
        power.Execute(false);
        Host.Seconds(2.5f);
        Assert.InRange(Time.timeScale, 0.5f, 0.6f);
        Assert.Equal(TimePriority.SPECIAL, power.GetComponent<TimeLockBehaviour>().Priority);
        Host.Seconds(0.6f);
        Assert.Equal(1f, values.gameSpeed);
        Assert.True(Host.RunUntil(() => power.GetComponent<TimeLockBehaviour>() == null, 10));
        Assert.InRange(Time.timeScale, 0.99f, 1f);
        Assert.Empty(Host.Errors);
    }

    internal static WeaponsRoomButtonSets Panel()
    {
        var sets = new GameObject("Panel", typeof(Animator)).AddComponent<WeaponsRoomButtonSets>();
        Host.Set(sets, "activeSelectionTransform", new GameObject("Highlight").transform);
        Host.Set(sets, "title", new GameObject("Title").AddComponent<I2.Loc.Localize>());
        Host.Set(sets, "description", new GameObject("Text").AddComponent<I2.Loc.Localize>());
        Host.Set(sets, "revealTriggerName", "Reveal");
        return Host.Set(sets, "hideTriggerName", "Hide");
    }

    /// <summary>A weapons-room button for an active power, its prize held by the prize manager.</summary>
    internal static WeaponRoomButton WeaponButton(WeaponsRoomButtonSets panel, ACTIVE_POWER_UPS power, Transform prizes)
    {
        var entry = new GameObject(power + "Prize").AddComponent<PrizeEntry>();
        entry.prizeName = power.ToString();
        entry.transform.SetParent(prizes);
        var button = new GameObject(power.ToString(), typeof(Image), typeof(Button), typeof(Animator)).AddComponent<WeaponRoomButton>();
        button.transform.SetParent(panel.transform);
        button.specialPowerData = Data<SpecialPowerDataBool>(ABILITY_TYPE.Active, (int)power, "", "");
        button.entry = entry;
        button.itemName = power + "_NAME";
        foreach (var f in new[] { "lockedObject", "unlockedObject" })
        {
            var part = new GameObject(f, typeof(Animator));
            part.transform.SetParent(button.transform);
            Host.Set(button, f, part);
        }
        Host.Set(button, "selectedSprite", new Sprite());
        Host.Listen(button.GetComponent<Button>().onClick, (UnityAction)(() => panel.OnButtonSelected(button)));
        return button;
    }

    [Fact]
    public void TheWeaponsRoom_ShowsEachPowerLockedRevealedOrUnlocked_AndEquipsTheOneSelected()
    {
        PlayerPrefsX.SetBool("ICE_THROWING_STARSPrizeUnlocked", true);
        PlayerPrefsX.SetBool("SHIELDPrizeUnlocked", true);
        PlayerPrefsX.SetBool("WeaponRoomButtonSHIELD", true);
        PlayerPrefs.SetInt("SHIELD", 1);
        WeaponRoomButton sword = null, stars = null, shield = null;
        var panel = Host.Build(() =>
        {
            var prizes = new GameObject("Prizes").AddComponent<PrizeManager>().transform;
            var sets = Panel();
            sword = WeaponButton(sets, ACTIVE_POWER_UPS.SWORD, prizes);
            stars = WeaponButton(sets, ACTIVE_POWER_UPS.ICE_THROWING_STARS, prizes);
            shield = WeaponButton(sets, ACTIVE_POWER_UPS.SHIELD, prizes);
            sets.gameObject.SetActive(false);
            return sets;
        });
        panel.Toggle();
        Assert.True(panel.GetComponent<Animator>().GetBool("Reveal"));
        Assert.False(sword.GetComponent<Button>().enabled || stars.GetComponent<Button>().enabled);
        Assert.True(shield.GetComponent<Button>().enabled);
        Assert.NotEqual(Color.white, sword.GetComponent<Image>().color);
        Assert.Equal("SHIELD_NAME", Host.Get<I2.Loc.Localize>(panel, "title").Term);

        panel.SendMessage("RevealFinished");
        Assert.True(stars.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Unlock"));
        Assert.False(sword.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Unlock"));
        stars.SendMessage("OnRevealAnimationFinished");
        Assert.True(stars.GetComponent<Button>().enabled);

        stars.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("ICE_THROWING_STARS"));
        Assert.Equal(0, PlayerPrefs.GetInt("SHIELD"));
        Assert.Equal("ICE_THROWING_STARS_NAME", Host.Get<I2.Loc.Localize>(panel, "title").Term);

        panel.Toggle();
        Assert.True(panel.GetComponent<Animator>().GetBool("Hide"));
        panel.SendMessage("OnHideComplete");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>The story dialogue pop-up and its manager.</summary>
    internal static StoryDialogueUI Dialogue()
    {
        var ui = new GameObject("Dialogue", typeof(Animator)).AddComponent<StoryDialogueUI>();
        Host.Set(ui, "characterImage", new GameObject("Face").AddComponent<Image>());
        Host.Set(ui, "text", new GameObject("Text").AddComponent<I2.Loc.Localize>());
        Host.Set(ui, "revealTrigger", "Reveal");
        Host.Set(ui, "hideTrigger", "Hide");
        new GameObject("Dialogues").AddComponent<StoryDialogueManager>();
        return ui;
    }

    static StoryDialogueEntry[] Entry(string term, UnityAction onShown)
    {
        var entry = new StoryDialogueEntry { term = term, onShowComplete = new UnityEvent() };
        Host.Listen(entry.onShowComplete, onShown);
        return new[] { entry };
    }

    [Fact]
    public void TheWeaponsRoomOnboarding_LeadsThroughItsDialogsToAGame_AndRecordsItDone()
    {
        StoryDialogueUI ui = null;
        Button stars = null;
        GameObject nav = null, arrow = null;
        var ftue = Host.Build(() =>
        {
            ui = Dialogue();
            var go = new GameObject("FTUE");
            stars = new GameObject("Stars").AddComponent<Button>();
            nav = new GameObject("Nav");
            arrow = new GameObject("Arrow");
            var f = go.AddComponent<WeaponsRoomFTUE>();
            Host.Set(f, "entriesRoomIntroduction", Entry("INTRO", f.OnLastStoryEntryShown));
            Host.Set(f, "entriesOnSwordSelected", Entry("SWORD", f.OnLastSwordEntryShown));
            Host.Set(f, "iceThrowingStarsButton", stars);
            Host.Set(f, "iceThrowingStarsArrow", new GameObject("StarsArrow"));
            Host.Set(f, "bmoEventTrigger", new GameObject("BMO").AddComponent<UnityEngine.EventSystems.EventTrigger>());
            Host.Set(f, "bmoArrow", new GameObject("BmoArrow"));
            Host.Set(f, "arrows", new[] { arrow });
            Host.Set(f, "gameNavButtons", nav);
            arrow.SetActive(false);
            nav.SetActive(false);
            return f;
        });
        Assert.Equal("INTRO", Host.Get<I2.Loc.Localize>(ui, "text").Term);
        Assert.False(stars.enabled);
        ui.SendMessage("ShowComplete");
        Assert.True(stars.enabled);

        stars.onClick.Invoke();
        Assert.Equal("SWORD", Host.Get<I2.Loc.Localize>(ui, "text").Term);
        ui.SendMessage("ShowComplete");
        Assert.True(nav.activeSelf);
        UnityEngine.EventSystems.ExecuteEvents.Execute(Host.Get<UnityEngine.EventSystems.EventTrigger>(ftue, "bmoEventTrigger").gameObject, null, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
        Assert.True(arrow.activeSelf);

        ftue.OnGameSelected();
        Host.Restart();
        Assert.True(PlayerPrefsX.GetBool("FTUEComplete", false));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheWeaponsRoomTransition_StartsItsDialogAfterASecond_ThenPointsAtTheNextButton()
    {
        StoryDialogueUI ui = null;
        var transition = Host.Build(() =>
        {
            ui = Dialogue();
            var t = new GameObject("Transition").AddComponent<WeaponsRoomTransition>();
            Host.Set(t, "dialogueEntries", Entry("ROOMS", t.EnableSecondButton));
            Host.Set(t, "roomsButton", new GameObject("Rooms").AddComponent<Button>());
            Host.Set(t, "firstArrow", new GameObject("First"));
            Host.Set(t, "secondArrow", new GameObject("Second"));
            Host.Get<GameObject>(t, "secondArrow").SetActive(false);
            return t;
        });
        Host.Seconds(0.9f);
        Assert.Equal("", Host.Get<I2.Loc.Localize>(ui, "text").Term);
        Host.Seconds(0.2f);
        Assert.Equal("ROOMS", Host.Get<I2.Loc.Localize>(ui, "text").Term);
        ui.SendMessage("ShowComplete");
        Assert.False(Host.Get<Button>(transition, "roomsButton").enabled || Host.Get<GameObject>(transition, "firstArrow").activeSelf);
        Assert.True(Host.Get<GameObject>(transition, "secondArrow").activeSelf);
    }

    [Fact]
    public void TheHub_ShowsTheEquippedPower_AndItsDescriptionDialog()
    {
        PlayerPrefs.SetInt("SHIELD", 1);
        StoryDialogueUI ui = null;
        var selector = Host.Build(() =>
        {
            ui = Dialogue();
            var power = new GameObject("Shield").AddComponent<ActiveSpecialPower>();
            power.data = Data<SpecialPowerDataBool>(ABILITY_TYPE.Active, (int)ACTIVE_POWER_UPS.SHIELD, "PlayerHealthManager", "shield", "SnowFight");
            power.model = Host.Prefab("ShieldModel");
            var description = power.gameObject.AddComponent<SpecialPowerHubDescription>();
            description.displayName = "SHIELD_NAME";
            description.dialogText = "SHIELD_TEXT";
            var s = new GameObject("Selector", typeof(Animator)).AddComponent<SpecialPowerImageSelector>();
            Host.Set(s, "placementContainer", new GameObject("Container").transform);
            Host.Set(s, "text", new GameObject("Name").AddComponent<I2.Loc.Localize>());
            return s;
        });
        var container = Host.Get<Transform>(selector, "placementContainer");
        Assert.NotEqual(Vector3.zero, selector.transform.position);

        EventsManager.Raise(new OnSceneTransitionToSelect(true));
        Assert.Equal("ShieldModel(Clone)", container.GetChild(0).name);
        Assert.Equal("SHIELD_NAME", Host.Get<I2.Loc.Localize>(selector, "text").Term);
        Assert.True(selector.GetComponent<Animator>().GetBool("Open"));
        Host.Seconds(0.3f);
        Assert.Equal(Vector3.zero, selector.transform.position);

        selector.ShowDialog();
        Assert.Equal("SHIELD_TEXT", Host.Get<I2.Loc.Localize>(ui, "text").Term);
        Assert.Empty(Host.Errors);
    }
}
