/*
 * Ends the first-time tutorial in the party scene. If RUN_FTUE is set, a dialogue starts after
 * startDelay; otherwise the room UI is shown immediately. ShowScroll darkens the view, opens the
 * end cinematic and switches off the listed triggers and buttons. OnHideComplete undoes that when
 * the scroll hides, clears RUN_FTUE, saves EndOfGame and fades the room UI in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EndFTUEPartyScene : MonoBehaviour {

    [SerializeField]
    private FadePanelColourChanger darkPanel;
    [SerializeField]
    private FadePanelColourChanger lightPanel;
    [SerializeField]
    private StorySceneDataSet endCinematic;
    [SerializeField]
    private EventTrigger[] eventTriggersToDisable;
    [SerializeField]
    private Button[] buttons;
    [SerializeField]
    private float startDelay;
    [SerializeField]
    private StoryDialogueEntry[] entries;
    [SerializeField]
    private GameObject roomUI;
    [SerializeField]
    private GameObject bmoButtons;
    /// <summary>
    /// Static, so it survives scene loads; EndPartyFTUENormalLivingRoom sets it to true when it
    /// changes scenes.
    /// </summary>
    public static bool RUN_FTUE = false;

	// Use this for initialization
	IEnumerator Start () {
        // Unity runs an IEnumerator Start as a coroutine, so the wait delays only the dialogue,
        // not other objects.
        if(RUN_FTUE)
        {
            yield return new WaitForSeconds(startDelay);
            SceneSingleton<StoryDialogueManager>.Instance.SetEntries(entries);
            SceneSingleton<StoryDialogueManager>.Instance.StartSequence();
        }
        else
        {
            EnableUI(false);
        }
    }

    public void ShowScroll()
    {
        darkPanel.ChangeColour();
        SceneSingleton<ScrollPos>.Instance.Initialize(endCinematic, 0);
        // OnHideComplete unsubscribes itself, so each ShowScroll call gets exactly one callback.
        InSceneScrollManager.HideComplete += OnHideComplete;
        for(int i = 0; i < eventTriggersToDisable.Length; i++)
        {
            Utilities.SetEventTriggerActive(eventTriggersToDisable[i], UnityEngine.Events.UnityEventCallState.Off);
        }

        for(int i = 0; i < buttons.Length; i++)
        {
            buttons[i].enabled = false;
        }
    }

    private void OnHideComplete()
    {
        lightPanel.ChangeColour();
        InSceneScrollManager.HideComplete -= OnHideComplete;
        for (int i = 0; i < eventTriggersToDisable.Length; i++)
        {
            // Sets every listed trigger to EditorAndRuntime, whatever its state was before
            // ShowScroll.
            Utilities.SetEventTriggerActive(eventTriggersToDisable[i], UnityEngine.Events.UnityEventCallState.EditorAndRuntime);
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].enabled = true;
        }

        // Clearing the flag makes the next load of this scene skip the dialogue and show the UI at
        // once.
        RUN_FTUE = false;
        PlayerPrefsX.SetBool("EndOfGame", true);
        PlayerPrefs.Save();
        EnableUI(true);
    }

    /// <summary>
    /// Both branches read a CanvasGroup on roomUI. The fadeIn flag only chooses between an animated
    /// fade and setting alpha to 1 directly.
    /// </summary>
    private void EnableUI(bool fadeIn)
    {
        bmoButtons.SetActive(true);
        roomUI.SetActive(true);
        if (fadeIn)
        {
            StartCoroutine(Utilities.FadeInCanvasGroup(roomUI.GetComponent<CanvasGroup>(), 1.0f, 0.0f));
        }
        else
        {
            roomUI.GetComponent<CanvasGroup>().alpha = 1.0f;
        }

    }
}
