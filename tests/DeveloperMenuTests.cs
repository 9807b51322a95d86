/*
 * Tests for the developer menu's controls. Each test builds its scene inside Host.Build, then
 * drives it through public methods or button clicks. The asserts check components, PlayerPrefs and
 * static flags. Settings registers a GameSettings asset with the menu switched on and a chosen
 * development-build flag; tests that skip it leave that resource absent. Unqualified helpers such
 * as Add, Set, WeaponButton, Panel and Data come in through the static using of SpecialPowerTests.
 */
using System.Linq;
using SnowFight;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static SpecialPowerTests;

public class DeveloperMenuTests : GameTest
{
    /// <summary>
    /// The developer menu is always on here; only the development-build flag varies between
    /// callers.
    /// </summary>
    static void Settings(bool developmentBuild)
    {
        Host.Resource("GameSettings", Host.Asset<GameSettings>(s => Set(s, "isDeveloperMenuOn", true, "isDevelopmentBuild", developmentBuild)));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheMenuButton_ShowsOnlyWhenTheBuildTurnsTheMenuOn_AndOpensTheMenuOverThePauseMenu(bool on)
    {
        // Only the on case registers settings, and with the development flag off, so the button's
        // visibility is tested against the menu switch alone.
        if (on) Settings(false);
        Button resume = null, open = null;
        var menu = Host.Build(() =>
        {
            resume = Add<Button>("Resume");
            (open = Add<Button>("Developer")).gameObject.AddComponent<DeveloperMenuButton>();
            var m = Add<DeveloperMenu>("Menu");
            // The menu is told which pause-menu object it covers; the asserts below expect the
            // Resume button disabled while the menu shows and enabled again after Hide.
            m.SetPauseMenu(resume.gameObject);
            // Built inactive, so the menu appears only through the Developer button's click.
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
        // Toggling twice must turn every effect off again, including the static
        // Utilities.GOD_MODE, not just the shield and ammo values.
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
        // The sword is marked owned beforehand, so the final check shows that switching off clears
        // a saved power it did not set itself.
        PlayerPrefs.SetInt("SWORD", 1);
        var toggle = Host.Build(() => Set(Add<UnlockEverythingButton>("Unlock"), "text", Add<Text>("Label")));
        toggle.Toggle();
        Assert.Equal("UNLOCK EVERYTHING: True", Host.Get<Text>(toggle, "text").text);
        // The weapon button is built after the toggle, and its image is expected white only when
        // the development build is on.
        var sword = Host.Build(() => WeaponButton(Panel(), ACTIVE_POWER_UPS.SWORD, null));
        Assert.Equal(developmentBuild, Color.white.Equals(sword.GetComponent<Image>().color));
        toggle.Toggle();
        Assert.False(Utilities.UNLOCK_EVERYTHING);
        Assert.Equal(0, PlayerPrefs.GetInt("SWORD"));
    }

    [Fact]
    public void ResetProgress_WipesTheSavedData_AndRebuildsTheWeaponsRoomAndTheLeaderboard()
    {
        // Saved data the reset must wipe: the sword's weapon-room and prize flags, and a played
        // level recorded by HubTest.Played.
        PlayerPrefsX.SetBool("WeaponRoomButtonSWORD", true);
        PlayerPrefsX.SetBool("SWORDPrizeUnlocked", true);
        HubTest.Played(1, 500, 2);
        WeaponRoomButton sword = null;
        LevelSaveManager levels = null;
        SaveManager saves = null;
        HighScoreEntry row = null;
        var reset = Host.Build(() =>
        {
            levels = Add<LevelSaveManager>("Levels");
            saves = Add<SaveManager>("Saves");
            row = Set(Add<HighScoreEntry>("Row"), "levelNameTxt", Add<Text>("Level"), "highScoreValuetxt", Add<Text>("Score"), "avartar", Add<Image>("Avatar"));
            Add<HighScoreDisplay>("Leaderboard").entries = new[] { row };
            var prizes = Add<PrizeManager>("Prizes").transform;
            sword = WeaponButton(Panel(), ACTIVE_POWER_UPS.SWORD, prizes);
            return Add<ResetProgressDeveloperButton>("Reset");
        });
        // Before the reset the sword button is enabled because of the saved flags.
        Assert.True(sword.GetComponent<Button>().enabled);
        // One frame lets the leaderboard fill its row from the played level.
        Host.Frame();
        Assert.True(row.gameObject.activeSelf);
        // Unlocking and saving level 2 gives the reset something in LevelSaveManager to clear.
        levels.GetLevel(2).levelUnlocked = true;
        levels.Save();
        reset.OnButtonPress();
        Assert.False(sword.GetComponent<Button>().enabled);
        Assert.Equal(Host.Get<Color>(sword, "inactiveColor"), sword.GetComponent<Image>().color);
        Assert.False(levels.GetLevel(2).levelUnlocked);
        Assert.False(row.gameObject.activeSelf);
        // An entry added after the reset must survive the restart, so the leaderboard then holds
        // only the score of 100 and not the earlier played one.
        saves.AddToLeaderBoard(2, 100, 1, CharacterAvartar.FINN, out _);
        saves.Save();
        Host.Restart();
        Assert.False(PlayerPrefs.HasKey("SWORDPrizeUnlocked"));
        Assert.Equal(new[] { 100 }, Make<SaveManager>().LeaderBoard.Select(e => e.score));
    }

    [Fact]
    public void AnAbilityToggle_ForcesAPowerOnAndOff()
    {
        // Owning EXTRA_AMMO makes the toggle start on; the data points the power at
        // GlobalValues.healthToHeal with a target of 10.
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
        // Switching off drops the value to 0 and clears the saved ownership key.
        toggle.isOn = false;
        Assert.Equal(0, values.healthToHeal);
        Assert.Equal(0, PlayerPrefs.GetInt("EXTRA_AMMO"));
    }

    [Fact]
    public void DebugUI_ShowsItsLabels()
    {
        // The key and value are expected as one label joined by a space, recorded during the
        // frame's GUI pass.
        Make<DebugUI>().SetLabel("FPS", "60");
        Host.Frame();
        Assert.Contains("FPS 60", GUILayout.labels);
    }
}
