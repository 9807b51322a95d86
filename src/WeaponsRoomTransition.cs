/*
 * One second after the scene starts, runs a dialogue. EnableSecondButton disables roomsButton and
 * moves the guide arrow from the first target to the second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WeaponsRoomTransition : MonoBehaviour {

    [SerializeField]
    private StoryDialogueEntry[] dialogueEntries;

    [SerializeField]
    private Button roomsButton;

    [SerializeField]
    private GameObject secondArrow;

    [SerializeField]
    private GameObject firstArrow;

	// Use this for initialization
	IEnumerator Start () {

        // Start runs as a coroutine, so this one-second delay holds back only the dialogue.
        yield return new WaitForSeconds(1f);
        SceneSingleton<StoryDialogueManager>.Instance.SetEntries(dialogueEntries);
        SceneSingleton<StoryDialogueManager>.Instance.StartSequence();

        
    }

    public void EnableSecondButton()
    {
        roomsButton.enabled = false;
        firstArrow.SetActive(false);
        secondArrow.SetActive(true);
    }
}
