/*
 * Drives a scene's story scroll. Initialize loads a StorySceneDataSet, shows its first entry, and
 * activates the scroll object now or after a delay. Each entry sets the two sprites, the localized
 * caption term and a character portrait, then the arrow buttons are toggled by position,
 * optionally after a delayed fade. Reaching the last entry fires and clears the last-page
 * listeners; each page turn fires the next-page listeners, which are not cleared. OnScreenShown
 * and CloseScreen invoke the static ShowComplete and HideComplete callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections;
using UnityEngine.Events;

public class InSceneScrollManager : SceneSingleton<InSceneScrollManager>
{
    [SerializeField]
    Image foregroundImage;

    [SerializeField]
    Image backgroundImage;

    [SerializeField]
    GameObject scrollObject;

    [SerializeField]
    protected CanvasGroup closeCanvasGroup;

    [SerializeField]
    Button closeButton;

    [SerializeField]
    protected Animator animator;

    [SerializeField]
    AudioClip scrollOpen;

    [SerializeField]
    AudioClip scrollClose;

    [SerializeField]
    Localize captionText;

	[SerializeField]
	Image characterPortrait;

	[SerializeField]
	Text title;

    [SerializeField]
    FadePanelColourChanger fadeColourPanel;

    /// <summary>
    /// Static callbacks shared by all instances, invoked when the scroll has finished showing or
    /// hiding.
    /// </summary>
    public delegate void TransitionComplete();
    public static TransitionComplete ShowComplete;
    public static TransitionComplete HideComplete;

    StorySceneDataSet newDataSet;
    /// <summary>
    /// Index of the shown entry; SetDirection changes it, and the arrow buttons, hidden at each
    /// end, are what keep it in range.
    /// </summary>
    int activeIndex;

    [SerializeField]
    Button leftButton;

    [SerializeField]
    Button rightButton;

    [SerializeField]
    CanvasGroup leftRightCanvasGroup;

    [SerializeField]
    protected float canvasGroupFadeTime = 1.0f;
    
    [SerializeField]
    float delayBeforeLeftRightButtonFadeIn = 1.0f;

    [SerializeField]
    float leftRightButtonsFadeInTime = 1.0f;

    /// <summary>
    /// Last-page listeners are one-shot and cleared once fired; next-page listeners stay registered
    /// across Initialize calls.
    /// </summary>
    UnityEvent lastPageEvent = new UnityEvent();
    UnityEvent nextPageEvent = new UnityEvent();
    
    public virtual void Initialize(StorySceneDataSet setToUse, float delay)
    {
        newDataSet = setToUse;
        title.text = setToUse.title;
        activeIndex = 0;
        ChangeEntry(false);

        // Invoke looks SetObjectActive up by name, so renaming that method breaks the delayed
        // path.
        if (delay > 0)
            Invoke("SetObjectActive", delay);
        else
            SetObjectActive();

        if (fadeColourPanel != null)
            fadeColourPanel.ChangeColour();
    }

    public void SetNextPageAction(UnityAction action)
    {
        nextPageEvent.AddListener(action);
    }

    public void SetLastPageAction(UnityAction action)
    {
        lastPageEvent.AddListener(action);
    }

    void ChangeEntry(bool fadeInArrows)
    {
        StorySceneData dataToUse = newDataSet.individualEntries[activeIndex];

        foregroundImage.sprite = dataToUse.storySceneForegroundImage;
        backgroundImage.sprite = dataToUse.storySceneBackgroundImage;

        captionText.Term = dataToUse.term;

		//Set and activate portrait
		characterPortrait.sprite = SceneSingleton<PortraitSelector>.Instance.GetPortrait(dataToUse.character);

		// Run as a coroutine because the fade-in path waits before showing the arrows; without
		// fading it completes within this call.
		StartCoroutine(SetArrows(fadeInArrows));
    }

    IEnumerator SetArrows(bool fadeInArrows)
    {
        if (fadeInArrows)
        {
            leftRightCanvasGroup.alpha = 0.0f;
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);

            yield return new WaitForSeconds(delayBeforeLeftRightButtonFadeIn);
        }

        //Toggle left-right arrow buttons
        if (activeIndex <= 0 && newDataSet.individualEntries.Length > 1)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(true);
        }
        else if (activeIndex >= newDataSet.individualEntries.Length - 1)
        {
            leftButton.gameObject.SetActive(activeIndex > 0);
            rightButton.gameObject.SetActive(false);
            // Clearing after the invoke means returning to the last page later does not fire these
            // listeners again.
            lastPageEvent.Invoke();
            lastPageEvent.RemoveAllListeners();
        }
        else
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
        }

        if (fadeInArrows)
            StartCoroutine(Utilities.FadeInCanvasGroup(leftRightCanvasGroup, leftRightButtonsFadeInTime));
    }

    void SetObjectActive()
    {
        scrollObject.SetActive(true);
    }

    public void ShowScrollAudio()
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(scrollOpen, transform.position);
    }

    public void HideScrollAudio()
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(scrollClose, transform.position);
    }

    public virtual void OnScreenShown()
    {
        StartCoroutine(Utilities.FadeInCanvasGroup(closeCanvasGroup, canvasGroupFadeTime));
        closeButton.gameObject.SetActive(true);

        if (ShowComplete != null)
            ShowComplete();
    }

    public virtual void OnCloseHit()
    {
        StartCoroutine(Utilities.FadeOutCanvasGroup(closeCanvasGroup, canvasGroupFadeTime));
        // Only starts the close animation; CloseScreen, not this method, deactivates the scroll
        // and fires HideComplete.
        animator.SetTrigger("Close");
    }

    public void SetDirection(int direction)
    {
        activeIndex += direction;

        // Fires before the entry changes, for either direction.
        if (nextPageEvent != null)
            nextPageEvent.Invoke();

        ChangeEntry(true);
    }

    public virtual void CloseScreen()
    {
        scrollObject.SetActive(false);

        if (HideComplete != null)
            HideComplete();
    }
}
