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
}
