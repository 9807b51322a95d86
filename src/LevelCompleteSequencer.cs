/*
 * Plays the level-complete screen's Animator in response to scene-transition events. A transition
 * to the complete state opens the screen and hides the navigation buttons. The avatar-select event
 * opens that view. Transitions to level select, the cinematic or the quest dialog close both views
 * and deactivate this GameObject a second later. Construct must supply the navigation buttons
 * before a complete or select transition arrives.
 */
using UnityEngine;

public class LevelCompleteSequencer : MonoBehaviour
{
    Animator anim;

    private GameNavigationButtons gameNavButtons;

    public void Construct(GameNavigationButtons gameNavButtons)
    {
        this.gameNavButtons = gameNavButtons;
    }

    private void Awake()
    {
        // Listeners are added in Awake and removed only in OnDestroy, so they still fire after
        // TurnObjectOffDelay deactivates the object, which lets a closed screen reopen.
        EventsManager.AddListener<OnSceneTransitionToComplete>(OnSceneTransitionToComplete);
        EventsManager.AddListener<OnSceneTransitionToSelect>(OnSceneTransitionToSelect);
        EventsManager.AddListener<OnSceneTransitionToPatCinematic>(OnPatFTUEStarted);
        EventsManager.AddListener<OnSceneTransitionToQuestDialog>(OnQuestScreenTransition);
        EventsManager.AddListener<OnSceneTransitionToAvatarSelect>(OnAvatarSelectTransition);

        anim = GetComponent<Animator>();
        //ensure that animator is disabled on start
        anim.enabled = false;
    }

    private void OnDestroy()
    {
        EventsManager.RemoveListener<OnSceneTransitionToComplete>(OnSceneTransitionToComplete);
        EventsManager.RemoveListener<OnSceneTransitionToSelect>(OnSceneTransitionToSelect);
        EventsManager.RemoveListener<OnSceneTransitionToPatCinematic>(OnPatFTUEStarted);
        EventsManager.RemoveListener<OnSceneTransitionToQuestDialog>(OnQuestScreenTransition);
        EventsManager.RemoveListener<OnSceneTransitionToAvatarSelect>(OnAvatarSelectTransition);
    }

    void OnSceneTransitionToComplete(OnSceneTransitionToComplete evt)
    {
        // Re-enabled here because Awake disables it.
        anim.enabled = true;

        anim.SetTrigger("OpenLevelComplete");

        gameNavButtons.SetActive(false);
    }

    void OnSceneTransitionToSelect(OnSceneTransitionToSelect evt)
    {
        // Buttons are restored only on the way back to level select, so the cinematic and quest
        // transitions leave them hidden.
        gameNavButtons.SetActive(true);
        CloseScreen();
    }

    void OnPatFTUEStarted(OnSceneTransitionToPatCinematic evt)
    {
        CloseScreen();
    }

    void OnQuestScreenTransition(OnSceneTransitionToQuestDialog evt)
    {
        CloseScreen();
    }

    void OnAvatarSelectTransition(OnSceneTransitionToAvatarSelect evt)
    {
        anim.SetTrigger("OpenAvatarSelect");
    }

    private void CloseScreen()
    {
        // Both close triggers are set, so whichever view is open gets closed.
        anim.SetTrigger("CloseAvatarSelect");
        anim.SetTrigger("CloseLevelComplete");

        // The one-second delay lets the close animation play before the object is deactivated.
        // Invoke calls the method by name, so renaming TurnObjectOffDelay needs this string
        // changed too.
        Invoke("TurnObjectOffDelay", 1f);
    }

    void TurnObjectOffDelay()
    {
        gameObject.SetActive(false);
    }

    public void PlayAudio(AudioClip clip)
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(clip, transform.position, 1f);
    }

    public void OnObjectOpened()
    {
        Debug.Log("On Object Opened");
        // Releases the wait in LevelCompleteUI.Build. FindObjectOfType searches active objects
        // only.
        FindObjectOfType<LevelCompleteUI>().WaitForAnim();
    }
}
