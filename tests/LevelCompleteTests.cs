/*
 * Plays the hub's level complete summary after saved games and checks the stars, score and bonuses
 * it fills in, which prizes it reveals and grants, and where closing it leads. It also covers the
 * leaderboard, quest pop-ups, quest buttons and the end-of-level panels. Summary saves a game with
 * Played, enters the hub, sends OnObjectOpened to the window and waits four seconds. Each prize
 * crystal then needs OnIceCrystalAnimationFinished before the dialogue shows the prize's term and
 * continue becomes usable. Close clicks continue, which BuildHub wires to CloseScoreSummary.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelCompleteTests : HubTest
{
    private LevelCompleteIceCrystalAnimationCallback[] Crystals => Host.Get<LevelCompleteIceCrystalAnimationCallback[]>(summary, "prizeCrystals");
    private LevelCompleteIceCrystalAnimationCallback Crystal => Crystals[0];
    /// <summary>
    /// The first child under the first crystal's prize parent is the clone of the revealed prefab,
    /// e.g. "Jake(Clone)".
    /// </summary>
    private string Model => Host.Get<Transform>(Crystal, "objectParentLocation").GetChild(0).name;
    private string Text(string field) { return Host.Get<Text>(summary, field).text; }

    /// <summary>The hub after a level (off the leaderboard unless ranked), its summary window open and filled.</summary>
    private void Summary(int level, int score, int stars, bool ranked = false, int health = 0)
    {
        Played(level, score, stars, health, ranked);
        EnterHub();
        window.SendMessage("OnObjectOpened");
        Host.Seconds(4);
    }

    private void Close()
    {
        continueButton.GetComponent<Button>().onClick.Invoke();
        Host.Seconds(4);
    }

    /// <summary>The quest pop-up prefab: its panel (what it hides until shown), the group's progress text.</summary>
    private static void QuestPopUps()
    {
        // Registers the PARTY_PAT pop-up prefab. Its panel object carries the
        // GameObjectActivateDeactivate that PopUpsShown counts, and its two terms are what the
        // pop-up shows for the group's progress.
        Host.Resource("Collectables Pop Up Pat", Host.Prefab("Pop Up", go =>
        {
            var panel = Add<CanvasGroup>(go, "Panel");
            On<GameObjectActivateDeactivate>(panel);
            Add<QuestUnlockUI>(go, null, "group", QUEST_GROUP.PARTY_PAT, "darkTint", Add<FadePanelColourChanger>(go, null), "clear", Add<FadePanelColourChanger>(go, null), "ui", panel.gameObject, "objectActivateDeactivate", panel.GetComponent<GameObjectActivateDeactivate>(),
                "alphaMaterial", new Material(), "terms", new[] { "All found", "Keep looking" }, "localize", On<I2.Loc.Localize>(Label()));
        }));
    }

    /// <summary>The pop-up panels shown (the find sees active objects only).</summary>
    private static int PopUpsShown => Object.FindObjectsOfType<GameObjectActivateDeactivate>().Length;

    /// <summary>
    /// Enchiridion is switched on in the player prefs, and all three prizes are put in the
    /// PARTY_PAT group. Level 1 with 2 stars then opens Jake and Bubblegum, whose grants raise two
    /// pop-ups.
    /// </summary>
    [Fact]
    public void Summary_FillsStarsScoreAndBonuses_OpensTheNewPrizes_ThenGrantsThem_AndTheirQuestPopUpsClose()
    {
        QuestPopUps();
        PlayerPrefs.SetInt(PASSIVE_POWER_UPS.ENCHIRIDION.ToString(), 1);
        Host.Scene(HUB, () => { BuildHub(); jake.questGroup = gum.questGroup = marceline.questGroup = QUEST_GROUP.PARTY_PAT; });
        // 250 points, 2 stars and 40 health: the score, both bonus lines, a fill between the
        // two-star (0.6) and three-star (1) points, two crystal stars and an empty third slot.
        Summary(1, 250, 2, health: 40);

        Assert.Equal("250", Text("scoreTxt"));
        Assert.Equal("HEALTH BONUS: 40", Text("healthBonusText"));
        Assert.Equal("ENCHIRIDION BONUS: 105", Text("multiplierBonusText"));
        Assert.InRange(Host.Get<Image>(summary, "fillBar").fillAmount, 0.61f, 0.99f);
        Assert.Equal("CC.", Shown(Host.Get<StarImage[]>(summary, "stars")));
        Assert.Equal("Jake(Clone)", Model);
        Assert.True(Host.Get<ParticleSystem>(summary, "confetti").isPlaying);
        // Continue stays hidden until every crystal reports its animation finished.
        Assert.False(continueButton.gameObject.activeSelf);

        foreach (var crystal in Crystals) crystal.SendMessage("OnIceCrystalAnimationFinished");
        Host.Seconds(2);
        Assert.Equal("Jake Term", Host.Get<I2.Loc.Localize>(dialogue, "text").Term);
        Assert.True(continueButton.GetComponent<Button>().enabled);
        Close();
        Assert.Equal(2, PopUpsShown);
        foreach (var popUp in Object.FindObjectsOfType<QuestUnlockUI>())
        {
            popUp.HidePanel();
            Host.Seconds(1);
        }
        Assert.Equal(0, PopUpsShown);
        // Closing returns to the level select and hides the window. After a restart both prizes
        // are unlocked and the last played level reads 0.
        Assert.True(select.gameObject.activeSelf);
        Assert.False(window.gameObject.activeSelf);

        Host.Restart();
        EnterHub();
        Assert.True(gum.unlocked && jake.unlocked);
        Assert.Equal(0, SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel().level);
    }

    [Fact]
    public void Summary_PrizeOfTheOtherMode_OpensItsAlternate()
    {
        EnterHub();
        // Jake is first granted in glider mode, so the snowball summary reveals his alternate.
        // Closing grants Jake Glider in snowball while Jake keeps glider.
        SceneSingleton<PrizeManager>.Instance.UnlockPrize(jake, PrizeManagerGameMode.GLIDER);
        Summary(1, 150, 1);
        Assert.Equal("Jake Glider(Clone)", Model);
        Crystal.SendMessage("OnIceCrystalAnimationFinished");
        Host.Seconds(2);
        Close();
        Assert.Equal(PrizeManagerGameMode.SNOWBALL, jakeGlider.gameModeUnlocked);
        Assert.Equal(PrizeManagerGameMode.GLIDER, jake.gameModeUnlocked);
    }

    [Fact]
    public void Summary_PrizeOfAPackNotOwned_ShowsItsLockedModel_AndStaysLocked_ThenTheNextSummaryStartsAfresh()
    {
        // Level 2 with 3 stars prizes Marceline, whose pack is not owned, so her locked prefab is
        // shown and she stays locked.
        Summary(2, 300, 3);
        Assert.Equal("Locked Marceline(Clone)", Model);
        Crystal.SendMessage("OnIceCrystalAnimationFinished");
        Host.Seconds(2);
        Close();
        Assert.False(marceline.unlocked);

        // With currentDebugLevel 1, pressing A opens a summary for level 1 that starts from zero.
        // The score reads "0", the health bonus 0, and the first crystal reveals Jake again.
        hub.currentDebugLevel = 1;
        Host.KeyDown(KeyCode.A);
        Host.Seconds(1);
        Assert.Equal("0", Text("scoreTxt"));
        window.SendMessage("OnObjectOpened");
        Host.Seconds(4);
        Assert.Equal("HEALTH BONUS: 0", Text("healthBonusText"));
        Crystal.SendMessage("OnIceCrystalAnimationFinished");
        Assert.Equal("Jake Term", Host.Get<I2.Loc.Localize>(dialogue, "text").Term);
    }

    [Fact]
    public void HighScore_WithoutAPrize_GoesThroughAvatarSelect_WhichKeepsTheAvatarAndFinishes()
    {
        // Level 3 has no prizes, so continue shows at once. The ranked 320 highlights the top row,
        // and closing opens the avatar select instead of the level select.
        Summary(3, 320, 3, ranked: true);
        Assert.True(continueButton.gameObject.activeSelf);
        Assert.True(board.entries[0].anim.GetBool("Highlight"));
        Close();
        Assert.True(window.GetComponent<Animator>().GetBool("OpenAvatarSelect"));
        Assert.False(select.gameObject.activeSelf);

        // Picking BMO stores "BMO" as the last avatar and, three seconds later, shows the level
        // select. After a restart, the top row still shows BMO.
        avatars.SelectAvartar((int)CharacterAvartar.BMO);
        Host.Seconds(3);
        Assert.True(select.gameObject.activeSelf);
        Assert.Equal("BMO", PlayerPrefs.GetString("Last Avartar"));
        Host.Restart();
        EnterHub();
        Assert.Equal(CharacterAvartar.BMO, board.entries[0].avartarUsed);
    }

    [Fact]
    public void ThePartyButton_SavesASampleLastGame_WhoseSummaryFinishesOnTheAvatarPick_KeepingTheLeaderboard()
    {
        // The party button saves a last game of level 3 with 2000 points, whose summary also ends
        // on the avatar pick. Pressed again after a ranked 500, it replaces the last game but
        // leaves 500 at the top of the leaderboard.
        Make<PartyPatButton>().OnButtonPressed();
        Host.Restart();
        EnterHub();
        window.SendMessage("OnObjectOpened");
        Host.Seconds(4);
        Assert.Equal("2000", Text("scoreTxt"));
        Close();
        avatars.SelectAvartar((int)CharacterAvartar.BMO);
        Host.Seconds(3);
        Assert.Equal("BMO", PlayerPrefs.GetString("Last Avartar"));
        Host.Restart();
        EnterHub();
        Assert.True(select.gameObject.activeSelf);

        Played(1, 500, 2);
        Make<PartyPatButton>().OnButtonPressed();
        Host.Restart();
        var saves = Make<SaveManager>();
        Assert.Equal((3, 2000, 500), (saves.GetLastPlayedLevel().level, saves.GetLastPlayedLevel().score, saves.LeaderBoard[0].score));
    }

    [Fact]
    public void Leaderboard_RanksScoresHighestFirst_AndShowsThem()
    {
        var save = Make<SaveManager>(null, s => Host.Set(s, "leaderBoardSize", 3));
        // Select is lazy, so the scores enter the board only once, when ToArray runs. With three
        // places, 100 ranks 0, 300 ranks 0 and pushes 100 down, 200 ranks 1, and 50 falls off the
        // full board with -1.
        var ranks = new[] { 100, 300, 200, 50 }.Select(score => { save.AddToLeaderBoard(1, score, 1, CharacterAvartar.FINN, out int rank); return rank; });
        Assert.Equal(new[] { 0, 0, 1, -1 }, ranks.ToArray());
        save.Save();
        EnterHub();
        // The rows show the kept scores highest first.
        Assert.Equal(new[] { "300", "200", "100" }, board.entries.Select(e => Host.Get<Text>(e, "highScoreValuetxt").text));
    }

    [Fact]
    public void QuestPopUp_OpensFromItsSelector_ShowsTheGroupsProgress_AndCloses()
    {
        QuestPopUps();
        EnterHub();
        gum.questGroup = jake.questGroup = QUEST_GROUP.PARTY_PAT;
        var selector = Host.Build(() => Add<PartyPatCollectablesSelector>(null, null));
        // Only Bubblegum unlocked in the group gives "Keep looking". With Jake unlocked too, the
        // next pop-up gives "All found", and hiding each one leaves no panel shown.
        foreach (var (prize, term) in new[] { (gum, "Keep looking"), (jake, "All found") })
        {
            SceneSingleton<PrizeManager>.Instance.UnlockPrize(prize, PrizeManagerGameMode.SNOWBALL);
            selector.OnSelected();
            Host.Frame(2);
            var popUp = Object.FindObjectsOfType<QuestUnlockUI>().Last();
            Assert.Equal(term, Host.Get<I2.Loc.Localize>(popUp, "localize").Term);
            popUp.HidePanel();
            Host.Seconds(1);
            Assert.Equal(0, PopUpsShown);
        }
    }

    [Fact]
    public void QuestButtons_ShowLocked_FirstTimeUnlocked_ThenUnlocked()
    {
        EnterHub();
        SceneSingleton<PrizeManager>.Instance.UnlockPrize(gum, PrizeManagerGameMode.SNOWBALL);
        // Builds one quest button for the named prize and lets a frame pass, so each call is a
        // fresh button.
        Animator Button(string prize)
        {
            var button = Host.Build(() => On<Animator>(Add<QuestUnlockButton>(null, null, "prizeString", prize, "unlockedObject", new GameObject(), "lockedObject", new GameObject(), "crystalAnimator", Add<Animator>(null, null))));
            Host.Frame();
            return button;
        }
        // Jake is not unlocked, so his button is locked. The first button for the newly unlocked
        // Bubblegum leaves Unlock false, and the next one sets it.
        Assert.True(Button("Jake").GetBool("Locked"));
        Assert.False(Button("Bubblegum").GetBool("Unlock"));
        Assert.True(Button("Bubblegum").GetBool("Unlock"));
    }

    [Fact]
    public void EndPanels_FollowTheHead_AndTheOneForTheOutcomePlaysAtTheEnd()
    {
        // The panels follow the head under the viewer, and the last check expects the follower
        // about two units along z.
        Host.Build(() => Add<GvrHead>(Add<GvrViewer>(null, null).gameObject, null));
        // Builds a sequence with one pause and a display of type T that plays it.
        Sequencer Display<T>() where T : Component
        {
            var sequence = Host.Build(() => Add<Sequencer>(null, null, "steps", new[] { new Sequencer.Step { element = Add<SequencePause>(null, null) } }));
            Host.Build(() => Add<T>(null, null, "displaySequence", sequence, "smoothFollow", Add<SmoothFollowWithVert>(null, null)));
            return sequence;
        }
        // With no LevelFailedEvent, EndingLevelEvent plays the completed panel, and after one it
        // plays the failed panel. Either way the ending event is told to wait.
        foreach (bool failed in new[] { false, true })
        {
            var done = Display<LevelCompletedDisplay>();
            var fail = Display<LevelFailedDisplay>();
            Host.Seconds(2);
            if (failed) EventsManager.Raise(new LevelFailedEvent());
            var end = new EndingLevelEvent();
            EventsManager.Raise(end);
            Host.Frame(2);
            Assert.True(end.ShouldWait());
            Assert.Equal(failed, fail.GetPlayRoutine() != null);
            Assert.Equal(!failed, done.GetPlayRoutine() != null);
        }
        Assert.InRange(Object.FindObjectOfType<SmoothFollowWithVert>().transform.position.z, 1.9f, 2.1f);
    }
}
