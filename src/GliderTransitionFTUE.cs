/*
 * Awake disables BMO's event trigger and starts a dialogue. EnableBMO then shows BMO's arrow and
 * the nav buttons and makes BMO clickable again. Clicking BMO swaps its arrow for the button
 * arrow, and unfocusing the buttons swaps them back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GliderTransitionFTUE : MonoBehaviour
{

    [SerializeField]
    private GameObject bmoArrow;
    [SerializeField]
    private GameObject buttonArrow;
    [SerializeField]
    private StoryDialogueEntry[] entries;
    [SerializeField]
    private EventTrigger bmoEventTrigger;
    [SerializeField]
    private GameObject navButtons;

    void Awake()
    {
        // Disabled before the dialogue starts, so BMO cannot be clicked during it.
        bmoEventTrigger.enabled = false;

        SceneSingleton<StoryDialogueManager>.Instance.SetEntries(entries);
        SceneSingleton<StoryDialogueManager>.Instance.StartSequence();
    }

    public void EnableBMO()
    {
        bmoArrow.SetActive(true);
        navButtons.SetActive(true);
        bmoEventTrigger.enabled = true;
        // Restoring the callback state together with the enabled flag is what makes the trigger
        // respond again.
        Utilities.SetEventTriggerActive(bmoEventTrigger, UnityEngine.Events.UnityEventCallState.EditorAndRuntime);
    }

    public void OnBMOClicked()
    {
        bmoArrow.SetActive(false);
        buttonArrow.SetActive(true);
    }

    public void OnButtonsUnFocused()
    {
        bmoArrow.SetActive(true);
        buttonArrow.SetActive(false);
    }
}
