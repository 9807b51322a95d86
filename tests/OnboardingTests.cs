/*
 * Walks through the first-time onboarding scene by scene: the party cinematic, the destroyed party
 * with the frozen companion, the checkpoint saves that steer the start button, the end-of-party
 * cinematic, the exit that grants starter prizes and opens level two, the glider hint, and the
 * camera and station helpers. Story builds StorySceneDataSet assets whose terms are
 * title_CHARACTER, so the page text shows which page the scroll is on. Rig builds the shared story
 * rig and registers the scroll prefab. Scroll, Page and UI read the live scroll singleton, its
 * text and the dialogue UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SequenceTests;
using Object = UnityEngine.Object;

public class OnboardingTests : GameTest
{
    /// <summary>
    /// There are four portraits, indexed by CHARACTER value. The party test checks by identity that
    /// BMO's portrait is shown.
    /// </summary>
    private static readonly Sprite[] portraits = { new Sprite(), new Sprite(), new Sprite(), new Sprite() };

    /// <summary>
    /// HideComplete is static, so it is cleared for each test; otherwise a handler from an earlier
    /// test would still be attached.
    /// </summary>
    public OnboardingTests() { InSceneScrollManager.HideComplete = null; }

    private static StorySceneDataSet Story(string title, params CHARACTER[] pages)
    {
        // Each page's term is the title, an underscore and the character, so Story("Party", FINN,
        // BMO) gives Party_FINN and then Party_BMO.
        return Host.Asset<StorySceneDataSet>(s => s.individualEntries = Array.ConvertAll(pages, c => Host.Asset<StorySceneData>(d => { d.term = title + "_" + c; d.character = c; })));
    }

    /// <summary>
    /// The panel does not change colour at start, so it fades only when a scene asks it to.
    /// </summary>
    private static FadePanelColourChanger Panel() { return Element<FadePanelColourChanger>(("changeAtStart", false)); }

    /// <summary>The player's rig of a story scene: audio, fade, dialogue, portraits and the scroll's place.</summary>
    private static void Rig()
    {
        Filled<AudioManager>();
        Filled<VRCameraFade>();
        DialogueUI();
        Filled<ScrollPos>();
        Element<PortraitSelector>(("characterPortraits", portraits));
        // The scroll prefab is registered as a resource named "Scroll02Parent".
        Host.Resource("Scroll02Parent", Host.Prefab("Scroll02Parent", go => Fill(go.AddComponent<InSceneScrollManager>())));
    }

    private static InSceneScrollManager Scroll => SceneSingleton<InSceneScrollManager>.Instance;
    private static string Page => Scroll.GetComponentInChildren<Text>().text;
    private static StoryDialogueUI UI => Host.Get<StoryDialogueUI>(SceneSingleton<StoryDialogueManager>.Instance, "ui");

    private static void CloseScroll()
    {
        Scroll.OnCloseHit();
        // The close press and CloseScreen are sent together, and the tests check the next dialogue
        // or scene straight after, or one frame later.
        Scroll.SendMessage("CloseScreen");
    }

    /// <summary>Onboarding from its start to the party's scroll.</summary>
    private static void StartParty()
    {
        Host.Scene("FTUE Start", () => { Rig(); Make<FTUEStart>(); });
        Host.Scene("Living Room Party", () => Element<PartyManager>(("partyCinematic", Story("Party", CHARACTER.FINN, CHARACTER.BMO))));
        Host.Scene("Living Room Destroyed Party", () =>
        {
            // The destroyed party's entries call back into its manager: the free-ice lines end in
            // OnBMOIceEntriesComplete and the select lines end in OnBmoButtonCinematicClosed.
            var d = Filled<DestroyedPartyManager>(m => Set(m, ("storySceneData", Story("Ice", CHARACTER.JAKE)), ("fadeColourChanger", Panel()),
                ("bmoFreeIceEntries", new[] { Entry("FreeIce", m.OnBMOIceEntriesComplete) }), ("bmoSelectEntries", new[] { Entry("SelectBMO", m.OnBmoButtonCinematicClosed) })));
            var ice = Host.Get<EventTrigger>(d, "iceSelectEventTrigger");
            // The first entry, on pointer enter, highlights the crystal. The second keeps its
            // default event ID, is wired to OnBMOClicked, and is fired by a pointer click.
            ice.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter });
            ice.triggers.Add(new EventTrigger.Entry());
            Host.Listen(ice.triggers[0].callback, (UnityAction)d.OnIceCrystalHighlighted);
            Host.Listen(ice.triggers[1].callback, (UnityAction)(() => d.OnBMOClicked(ice)));
            // Both entries start switched off. The test fires them only after the FreeIce dialogue
            // has hidden.
            Utilities.SetEventTriggerActive(ice, UnityEventCallState.Off);
        });
        Host.LoadScene("FTUE Start");
        // 5.1 seconds carry the start scene into the party and open the first page of its scroll.
        Host.Seconds(5.1f);
    }

    [Fact]
    public void Party_EndsInTheDestroyedParty_WhereTheCompanionIsFreedFromTheIce()
    {
        StartParty();
        Assert.Equal("Party_FINN", Page);
        // Turning forward shows BMO's portrait, and by then the destroyed party has already loaded
        // behind the scroll.
        Scroll.SetDirection(1);
        Host.Seconds(1.1f);
        Assert.Same(portraits[(int)CHARACTER.BMO], Host.Get<Image>(Scroll, "characterPortrait").sprite);
        Assert.True(SceneManager.GetSceneByName("Living Room Destroyed Party").isLoaded);

        CloseScroll();
        Host.Frame();
        // Closing the scroll unloads the start scene, leaves no party manager, allows pausing
        // again and shows the FreeIce dialogue.
        Assert.Equal((false, null, true, "FreeIce"), (SceneManager.GetSceneByName("FTUE Start").isLoaded, Object.FindObjectOfType<PartyManager>(), Singleton<PauseManager>.Instance.allowedToPause, Shown(UI)));
        var party = SceneSingleton<DestroyedPartyManager>.Instance;
        var ice = Host.Get<EventTrigger>(party, "iceSelectEventTrigger");
        UI.SendMessage("HideComplete");
        Host.Frame();
        // Hovering shakes the ice. A click then disables the trigger, hides the ice and opens the
        // Ice_JAKE page, which is a single page with no page buttons.
        ice.OnPointerEnter(null);
        Assert.True(Host.Get<Animator>(party, "iceAnimator").GetBool("Shake"));

        ice.OnPointerClick(null);
        Host.Seconds(1f);
        Assert.Equal((false, false, "Ice_JAKE"), (ice.enabled, Host.Get<GameObject>(party, "iceStructure").activeSelf, Page));
        Assert.False(Host.Get<Button>(Scroll, "leftButton").gameObject.activeSelf || Host.Get<Button>(Scroll, "rightButton").gameObject.activeSelf);
        CloseScroll();
        Assert.Equal("SelectBMO", Shown(UI));
        UI.SendMessage("HideComplete");
        // Hiding the SelectBMO dialogue enables the BMO selection trigger.
        Assert.True(Host.Get<EventTrigger>(party, "bmoSelect").enabled);
    }

    [Fact]
    public void Party_ScrollClosedEarly_StillLeadsIntoTheDestroyedParty()
    {
        StartParty();
        // Even when the scroll is closed straight away, the destroyed party is shown with FreeIce
        // two frames later.
        CloseScroll();
        Host.Frame(2);
        Assert.Equal((false, "FreeIce"), (SceneManager.GetSceneByName("FTUE Start").isLoaded, Shown(UI)));
    }

    [Fact]
    public void Onboarding_SavesItsCheckpointAndItsEnd_ForTheStartButton()
    {
        Host.Scene("Menu", () => Element<LivingRoomSceneLoader>(("openScene", Make<OpenScene3D>())));
        Host.Scene("Weapons Room", () =>
        {
            DialogueUI();
            Filled<WeaponsRoomFTUE>(w => Set(w, ("entriesRoomIntroduction", new[] { Entry("Weapons") })));
            Make<FTUECheckpoint>();
        });
        // Each press restarts the host and runs the menu's loader, so the scene it opens depends
        // only on what was saved.
        string Press()
        {
            Host.Restart();
            Host.LoadScene("Menu");
            Object.FindObjectOfType<LivingRoomSceneLoader>().Execute();
            Host.Frame(2);
            return SceneManager.GetActiveScene().name;
        }

        Host.LoadScene("Weapons Room");
        // The weapons-room checkpoint makes the start button return there. Once the game is
        // selected, the start button opens the living room instead.
        Assert.Equal("Weapons Room", Press());
        Object.FindObjectOfType<WeaponsRoomFTUE>().OnGameSelected();
        Assert.Equal("Living Room", Press());
    }

    [Fact]
    public void EndOfParty_ShowsTheEndCinematic_RecordsTheEnd_AndRevealsTheRoom()
    {
        Host.Scene("End", () =>
        {
            Rig();
            Element<EndPartyFTUENormalLivingRoom>(("cinematic", Story("Return", CHARACTER.FINN)), ("darkPanelInitialCinematic", Panel()),
                ("partyLivingRoom", Element<OpenScene3D>(("sceneName", "Party Room"))));
        });
        Host.Scene("Party Room", () =>
        {
            Rig();
            var end = Filled<EndFTUEPartyScene>(e => Set(e, ("entries", new[] { Entry("Party", e.ShowScroll) }), ("endCinematic", Story("End", CHARACTER.BUBBLEGUM)),
                ("darkPanel", Panel()), ("lightPanel", Panel()), ("buttons", new[] { Make<Button>() })));
            Host.Get<GameObject>(end, "roomUI").AddComponent<CanvasGroup>();
        });
        Host.LoadScene("End");
        // 2.1 s bring up the return cinematic. After it closes, 5.6 s take the player into the
        // party room.
        Host.Seconds(2.1f);
        CloseScroll();
        Host.Seconds(5.6f);

        Assert.Equal("Party Room", SceneManager.GetActiveScene().name);
        UI.SendMessage("HideComplete");
        var leave = Object.FindObjectOfType<Button>();
        // The leave button stays disabled while the end page shows. It is enabled 1.1 s after the
        // scroll closes, with the room UI faded in and the EndOfGame flag saved.
        Assert.Equal(("End_BUBBLEGUM", false), (Page, leave.enabled));
        CloseScroll();
        Host.Seconds(1.1f);
        Assert.True(leave.enabled);
        Assert.Equal(1f, Object.FindObjectOfType<EndFTUEPartyScene>().GetComponentInChildren<CanvasGroup>().alpha);
        Assert.True(PlayerPrefsX.GetBool("EndOfGame", false));
    }

    [Fact]
    public void ExitFTUE_UnlocksStarterPrizes_OpensLevelTwoInBothModes_AndLeaves()
    {
        var prizes = Host.Prefab("Prizes", p =>
        {
            foreach (var name in new[] { "Jake", "Bubblegum" }) Set(new GameObject().AddComponent<PrizeEntry>(), ("prizeName", name)).transform.SetParent(p.transform);
            p.AddComponent<PrizeManager>();
        }).GetComponent<PrizeManager>();
        // Each save prefab gets its own key, so snowball progress and glider progress are stored
        // apart.
        LevelSaveManager Saves(string key) => Set(Host.Prefab(key).AddComponent<LevelSaveManager>(), ("saveKey", key));
        LevelSaveManager snowball = Saves("SnowballLevels"), glider = Saves("GliderLevels");
        // An existing snowball save with level one played at 500 is kept through the exit; glider
        // level one ends at 10.
        PlayerPrefs.SetString("SnowballLevels", "{\"levels\":[{\"levelPlayed\":true,\"topScore\":500}]}");
        Make<LevelSaveManager>();
        Element<ExitFTUE>(("prizeManagerPrefab", prizes), ("snowballLevelSaveManagerPrefab", snowball),
            ("gliderLevelSaveManagerPrefab", glider), ("sceneToLoad", Element<OpenScene3D>(("sceneName", "Hub")))).Execute();

        Host.Seconds(0.2f);
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
        // New instances load the state the exit saved, so the checks below read persisted values.
        Host.Build(() => { Object.Instantiate(prizes); snowball = Object.Instantiate(snowball); glider = Object.Instantiate(glider); });
        Assert.Equal(PrizeManagerGameMode.GLIDER, PrizeManager.GetPrizeInformation("Jake").gameModeUnlocked);
        Assert.True(PrizeManager.GetPrizeInformation("Bubblegum").unlocked);
        Assert.Equal((500, 10), (snowball.GetLevel(1).topScore, glider.GetLevel(1).topScore));
        Assert.True(snowball.GetLevel(2).levelUnlocked && glider.GetLevel(2).levelUnlocked && glider.GetLevel(1).levelPlayed);
    }

    [Fact]
    public void GliderTransition_TalksThenPointsAtTheCompanionAndButtons()
    {
        DialogueUI();
        // The glider dialogue's only entry calls EnableBMO when it ends, so BMO is clickable only
        // after the dialogue hides.
        var ftue = Filled<GliderTransitionFTUE>(g => Set(g, ("entries", new[] { Entry("Glider", g.EnableBMO) })));
        var bmo = Host.Get<EventTrigger>(ftue, "bmoEventTrigger");
        Assert.Equal(("Glider", false), (Shown(UI), bmo.enabled));

        UI.SendMessage("HideComplete");
        Assert.True(bmo.enabled);
        // Clicking BMO hides the companion arrow and shows the buttons arrow.
        ftue.OnBMOClicked();
        Assert.Equal((false, true), (Host.Get<GameObject>(ftue, "bmoArrow").activeSelf, Host.Get<GameObject>(ftue, "buttonArrow").activeSelf));
    }

    [Fact]
    public void CameraMovesOnCall_AndStationsReleaseWalkersWhenTheLastArrives()
    {
        var viewer = Make<GvrViewer>(null, v => v.gameObject.AddComponent<MoveCamera>());
        Make<CallMoveCamera>().DoCall();
        Host.Seconds(1f);
        // One second after the call the camera has moved about one unit along z.
        Assert.Equal(1f, viewer.transform.position.z, 1);

        var stations = Host.Build(() =>
        {
            var queue = new GameObject().transform;
            for (int i = 0; i < 3; i++) new GameObject("", typeof(Station)).transform.SetParent(queue);
            return queue.GetComponentsInChildren<Station>();
        });
        Host.Frame();
        var released = new List<int>();
        for (int walker = 1; walker <= 3; walker++)
        {
            // id copies walker, so each callback records its own number. Each walker takes the
            // first station whose ShouldStop is true, and all three are released in arrival order
            // once the last one arrives.
            int id = walker;
            Array.Find(stations, s => s.ShouldStop).Occupy(() => released.Add(id));
        }
        Assert.Equal(new[] { 1, 2, 3 }, released);
    }
}
