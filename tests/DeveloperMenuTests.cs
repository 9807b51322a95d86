using SnowFight;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class DeveloperMenuTests : GameTest
{
    static void Settings(bool developerMenu, bool developmentBuild)
    {
        Host.Resource("GameSettings", Host.Asset<GameSettings>(s => { Host.Set(s, "isDeveloperMenuOn", developerMenu); Host.Set(s, "isDevelopmentBuild", developmentBuild); }));
    }

    static Text Label() { return new GameObject("Label").AddComponent<Text>(); }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheMenuButton_ShowsOnlyWhenTheBuildTurnsTheMenuOn_AndOpensTheMenuOverThePauseMenu(bool on)
    {
        if (on) Settings(true, false);
        Button pauseButton = null, menuButton = null;
        var menu = Host.Build(() =>
        {
            var pause = new GameObject("Pause");
            pauseButton = new GameObject("Resume").AddComponent<Button>();
            pauseButton.transform.SetParent(pause.transform);
            menuButton = new GameObject("DevButton").AddComponent<Button>();
            menuButton.gameObject.AddComponent<DeveloperMenuButton>();
            var m = new GameObject("DevMenu").AddComponent<DeveloperMenu>();
            m.SetPauseMenu(pause);
            m.gameObject.SetActive(false);
            Host.Listen(menuButton.onClick, (UnityAction)m.Show);
            return m;
        });
        Assert.Equal(on, menuButton.gameObject.activeSelf);
        if (!on) return;
        menuButton.onClick.Invoke();
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(pauseButton.enabled);
        menu.Hide();
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(pauseButton.enabled);
    }

    [Fact]
    public void GodMode_TogglesTheShieldAndUnlimitedAmmo_AndShowsItsState()
    {
        GlobalValues values = null;
        PlayerHealthManager player = null;
        var button = Host.Build(() =>
        {
            values = new GameObject("GlobalValues").AddComponent<GlobalValues>();
            player = new GameObject("Player").AddComponent<PlayerHealthManager>();
            return Host.Set(new GameObject("GodMode").AddComponent<GodModeDeveloperButton>(), "text", Label());
        });
        var text = Host.Get<Text>(button, "text");
        Assert.Equal("God Mode: False", text.text);
        button.Toggle();
        Assert.True(player.shield && values.ignoreAmmo);
        Assert.Equal("God Mode: True", text.text);
        button.Toggle();
        Assert.False(player.shield || values.ignoreAmmo || Utilities.GOD_MODE);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void UnlockEverything_UnlocksThePowers_OnlyInADevelopmentBuild_AndTurnedOffUnequipsThem(bool developmentBuild)
    {
        Settings(true, developmentBuild);
        PlayerPrefs.SetInt("SWORD", 1);
        var toggle = Host.Build(() => Host.Set(new GameObject("Unlock").AddComponent<UnlockEverythingButton>(), "text", Label()));
        toggle.Toggle();
        Assert.Equal("UNLOCK EVERYTHING: True", Host.Get<Text>(toggle, "text").text);
        var sword = Host.Build(() => SpecialPowerTests.WeaponButton(SpecialPowerTests.Panel(), ACTIVE_POWER_UPS.SWORD, null));
        Assert.Equal(developmentBuild, PlayerPrefsX.GetBool("WeaponRoomButtonSWORD", false));
        toggle.Toggle();
        Assert.False(Utilities.UNLOCK_EVERYTHING);
        Assert.Equal(0, PlayerPrefs.GetInt("SWORD"));
    }

    [Fact]
    public void ResetProgress_WipesTheSavedData_AndRebuildsTheWeaponsRoom()
    {
        PlayerPrefsX.SetBool("WeaponRoomButtonSWORD", true);
        PlayerPrefsX.SetBool("SWORDPrizeUnlocked", true);
        WeaponRoomButton sword = null;
        var reset = Host.Build(() =>
        {
            var prizes = new GameObject("Prizes").AddComponent<PrizeManager>().transform;
            sword = SpecialPowerTests.WeaponButton(SpecialPowerTests.Panel(), ACTIVE_POWER_UPS.SWORD, prizes);
            return new GameObject("Reset").AddComponent<ResetProgressDeveloperButton>();
        });
        Assert.True(sword.GetComponent<Button>().enabled);
        reset.OnButtonPress();
        Assert.False(sword.GetComponent<Button>().enabled);
        Host.Restart();
        Assert.False(PlayerPrefs.HasKey("SWORDPrizeUnlocked"));
    }

    [Fact]
    public void AnAbilityToggle_ForcesAPowerOnAndOff()
    {
        PlayerPrefs.SetInt("EXTRA_AMMO", 1);
        var data = Host.Asset<SpecialPowerDataInt>(d => { d.abilityType = ABILITY_TYPE.Passive; d.chosenEnumIndex = (int)PASSIVE_POWER_UPS.EXTRA_AMMO; d.objectName = d.className = "GlobalValues"; d.variableName = "healthToHeal"; d.targetValueWithoutPassiveBoost = 10; });
        GlobalValues values = null;
        var toggle = Host.Build(() =>
        {
            values = new GameObject("GlobalValues").AddComponent<GlobalValues>();
            new GameObject("Power").AddComponent<PassiveSpecialPower>().data = data;
            var t = new GameObject("Ability").AddComponent<Toggle>();
            var button = t.gameObject.AddComponent<AbilityDeveloperButton>();
            button.specialPowerData = data;
            Host.Listen(t.onValueChanged, (UnityAction<bool>)button.OnSelectedValueChanged);
            return t;
        });
        Assert.True(toggle.isOn);
        Assert.Equal(10, values.healthToHeal);
        toggle.isOn = false;
        Assert.Equal(0, values.healthToHeal);
        Assert.Equal(0, PlayerPrefs.GetInt("EXTRA_AMMO"));
    }

    [Fact]
    public void ThePartyButton_SavesASampleLastGame_KeepingTheLeaderboard()
    {
        var saves = Make<SaveManager>();
        int rank;
        saves.AddToLeaderBoard(1, 500, 2, CharacterAvartar.FINN, out rank);
        saves.Save();
        Make<PartyPatButton>().OnButtonPressed();
        Host.Restart();
        saves = Make<SaveManager>();
        Assert.Equal(2000, saves.GetLastPlayedLevel().score);
        Assert.Equal(3, saves.GetLastPlayedLevel().level);
        Assert.Equal(500, saves.LeaderBoard[0].score);
    }

    [Fact]
    public void DebugUI_ShowsItsLabels()
    {
        Make<DebugUI>().SetLabel("FPS", "60");
        Host.Frame();
        Assert.Contains("FPS 60", GUILayout.labels);
    }
}
