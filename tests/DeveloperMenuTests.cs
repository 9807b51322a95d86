using SnowFight;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static SpecialPowerTests;

public class DeveloperMenuTests : GameTest
{
    static void Settings(bool developmentBuild)
    {
        Host.Resource("GameSettings", Host.Asset<GameSettings>(s => Set(s, "isDeveloperMenuOn", true, "isDevelopmentBuild", developmentBuild)));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheMenuButton_ShowsOnlyWhenTheBuildTurnsTheMenuOn_AndOpensTheMenuOverThePauseMenu(bool on)
    {
        if (on) Settings(false);
        Button resume = null, open = null;
        var menu = Host.Build(() =>
        {
            resume = Add<Button>("Resume");
            (open = Add<Button>("Developer")).gameObject.AddComponent<DeveloperMenuButton>();
            var m = Add<DeveloperMenu>("Menu");
            m.SetPauseMenu(resume.gameObject);
            m.gameObject.SetActive(false);
            Host.Listen(open.onClick, (UnityAction)m.Show);
            return m;
        });
        Assert.Equal(on, open.gameObject.activeSelf);
        if (!on) return;
        open.onClick.Invoke();
        Assert.True(menu.gameObject.activeSelf && !resume.enabled);
        menu.Hide();
        Assert.True(!menu.gameObject.activeSelf && resume.enabled);
    }

    [Fact]
    public void GodMode_TogglesTheShieldAndUnlimitedAmmo_AndShowsItsState()
    {
        GlobalValues values = null;
        PlayerHealthManager player = null;
        var button = Host.Build(() =>
        {
            values = Add<GlobalValues>("GlobalValues");
            player = Add<PlayerHealthManager>("Player");
            return Set(Add<GodModeDeveloperButton>("GodMode"), "text", Add<Text>("Label"));
        });
        button.Toggle();
        Assert.True(player.shield && values.ignoreAmmo);
        Assert.Equal("God Mode: True", Host.Get<Text>(button, "text").text);
        button.Toggle();
        Assert.False(player.shield || values.ignoreAmmo || Utilities.GOD_MODE);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void UnlockEverything_UnlocksThePowersOnlyInADevelopmentBuild_AndOffUnequipsThem(bool developmentBuild)
    {
        Settings(developmentBuild);
        PlayerPrefs.SetInt("SWORD", 1);
        var toggle = Host.Build(() => Set(Add<UnlockEverythingButton>("Unlock"), "text", Add<Text>("Label")));
        toggle.Toggle();
        Assert.Equal("UNLOCK EVERYTHING: True", Host.Get<Text>(toggle, "text").text);
        var sword = Host.Build(() => WeaponButton(Panel(), ACTIVE_POWER_UPS.SWORD, null));
        Assert.Equal(developmentBuild, Color.white.Equals(sword.GetComponent<Image>().color));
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
        LevelSaveManager levels = null;
        var reset = Host.Build(() =>
        {
            levels = Add<LevelSaveManager>("Levels");
            var prizes = Add<PrizeManager>("Prizes").transform;
            sword = WeaponButton(Panel(), ACTIVE_POWER_UPS.SWORD, prizes);
            return Add<ResetProgressDeveloperButton>("Reset");
        });
        Assert.True(sword.GetComponent<Button>().enabled);
        levels.GetLevel(2).levelUnlocked = true;
        levels.Save();
        reset.OnButtonPress();
        Assert.False(sword.GetComponent<Button>().enabled);
        Assert.Equal(Host.Get<Color>(sword, "inactiveColor"), sword.GetComponent<Image>().color);
        Assert.False(levels.GetLevel(2).levelUnlocked);
        Host.Restart();
        Assert.False(PlayerPrefs.HasKey("SWORDPrizeUnlocked"));
    }

    [Fact]
    public void AnAbilityToggle_ForcesAPowerOnAndOff()
    {
        PlayerPrefs.SetInt("EXTRA_AMMO", 1);
        var data = Data<SpecialPowerDataInt>(PASSIVE_POWER_UPS.EXTRA_AMMO, "GlobalValues", "healthToHeal");
        data.targetValueWithoutPassiveBoost = 10;
        GlobalValues values = null;
        var toggle = Host.Build(() =>
        {
            values = Add<GlobalValues>("GlobalValues");
            Add<PassiveSpecialPower>("Power").data = data;
            var t = Add<Toggle>("Ability");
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
        saves.AddToLeaderBoard(1, 500, 2, CharacterAvartar.FINN, out int rank);
        saves.Save();
        Make<PartyPatButton>().OnButtonPressed();
        Host.Restart();
        saves = Make<SaveManager>();
        Assert.Equal(3, saves.GetLastPlayedLevel().level);
        Assert.Equal(2000, saves.GetLastPlayedLevel().score);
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
