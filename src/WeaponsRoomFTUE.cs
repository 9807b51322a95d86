/*
 * Runs the weapons room tutorial. Awake starts the intro dialogue with the throwing stars button
 * disabled and adds a click entry to BMO's trigger. OnLastStoryEntryShown enables that button and
 * its arrow. Pressing the button, or closing the weapons UI, starts the second dialogue, and
 * OnLastSwordEntryShown then makes BMO clickable. Clicking BMO locks its trigger and shows every
 * arrow in arrows, and OnGameSelected saves FTUEComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponsRoomFTUE : MonoBehaviour {

    [SerializeField]
    private StoryDialogueEntry[] entriesRoomIntroduction;

    [SerializeField]
    private StoryDialogueEntry[] entriesOnSwordSelected;

    [SerializeField]
    private GameObject iceThrowingStarsArrow;

    [SerializeField]
    private WeaponsRoomButtonSets[] buttonSets;

    [SerializeField]
    private Button iceThrowingStarsButton;

    [SerializeField]
    private EventTrigger bmoEventTrigger;

    [SerializeField]
    private GameObject[] arrows;

    [SerializeField]
    private GameObject bmoArrow;

    [SerializeField]
    private GameObject gameNavButtons;

	// Use this for initialization
	void Awake () {
        StartExperience();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        // Added at runtime alongside any entries set in the inspector; Awake runs once per
        // instance, so one entry is added.
        entry.callback.AddListener((data) => { OnBMOClicked(); });
        bmoEventTrigger.triggers.Add(entry);
	}

    private void StartExperience()
    {
        SceneSingleton<StoryDialogueManager>.Instance.SetEntries(entriesRoomIntroduction);
        SceneSingleton<StoryDialogueManager>.Instance.StartSequence();
            
        iceThrowingStarsButton.enabled = false;
    }

    public void OnLastStoryEntryShown()
    {
        iceThrowingStarsButton.enabled = true;
        iceThrowingStarsArrow.SetActive(true);
        // Added here and removed in OnFinnSwordSelected, so each enabling of the button handles a
        // single press.
        iceThrowingStarsButton.onClick.AddListener(OnFinnSwordSelected);

        EventsManager.Raise(new ResetGazeTargetsEvent());
    }

    public void OnFinnSwordSelected()
    {
        // Removed first so that later presses do not restart the sword dialogue.
        iceThrowingStarsButton.onClick.RemoveListener(OnFinnSwordSelected);

        SceneSingleton<StoryDialogueManager>.Instance.SetEntries(entriesOnSwordSelected);
        SceneSingleton<StoryDialogueManager>.Instance.StartSequence();

        iceThrowingStarsArrow.SetActive(false);
        iceThrowingStarsButton.enabled = false;
    }

    public void OnWeaponsUIClosed()
    {
        iceThrowingStarsArrow.SetActive(false);
        iceThrowingStarsButton.enabled = false;

        // Starts the same dialogue as OnFinnSwordSelected but leaves the button listener attached.
        SceneSingleton<StoryDialogueManager>.Instance.SetEntries(entriesOnSwordSelected);
        SceneSingleton<StoryDialogueManager>.Instance.StartSequence();
    }

    public void OnLastSwordEntryShown()
    {
        bmoEventTrigger.enabled = true;
        Utilities.SetEventTriggerActive(bmoEventTrigger, UnityEngine.Events.UnityEventCallState.EditorAndRuntime);

        bmoArrow.SetActive(true);
        gameNavButtons.SetActive(true);
    }

    public void OnBMOClicked()
    {
        bmoArrow.SetActive(false);
        bmoEventTrigger.enabled = false;
        // Both the component and its callback state are turned off, so further clicks on BMO do
        // nothing.
        Utilities.SetEventTriggerActive(bmoEventTrigger, UnityEngine.Events.UnityEventCallState.Off);
        for(int i = 0; i < arrows.Length; i++)
        {
            arrows[i].SetActive(true);
        }
    }

    public void OnGameSelected()
    {
        // Written only when a game is picked, and saved at once.
        PlayerPrefsX.SetBool("FTUEComplete", true);
        PlayerPrefs.Save();
    }
}
