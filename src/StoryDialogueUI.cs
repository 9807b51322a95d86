/*
 * Shows a timed dialogue pop-up. Display activates the object, sets the portrait and the localized
 * term, fires the reveal trigger and starts a coroutine, stopping the one of an earlier showing.
 * The coroutine waits timeToShow seconds, or until ForceClose, then fires the hide trigger.
 * ShowComplete and HideComplete run the stored callbacks, and HideComplete also deactivates the
 * object; this class never calls either of them itself.
 */
using System;
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class StoryDialogueUI : MonoBehaviour
{
    private Animator animator;

    [SerializeField]
    private Image characterImage;
    [SerializeField]
    private Localize text;

    public delegate void OnDisplayEventComplete();
    public Action showComplete;
    public Action hideComplete;

    [SerializeField]
    private string revealTrigger;
    [SerializeField]
    private string hideTrigger;

    private bool forceClose;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Display(Sprite sprite, string term, float timeToShow)
    {
        gameObject.SetActive(true);
        characterImage.sprite = sprite;
        text.SetTerm(term, null);
        animator.SetTrigger(revealTrigger);
        StopAllCoroutines();
        StartCoroutine(DisplayElement(timeToShow));
    }

    public void Display(Sprite sprite, string term, float timeToShow, Action showAction, Action hideAction)
    {
        // The callbacks stay stored after this call, so later calls to the three-argument overload
        // run them again.
        showComplete = showAction;
        hideComplete = hideAction;
        Display(sprite, term, timeToShow);
    }

    public void ShowComplete()
    {
        if (showComplete != null)
        {
            showComplete();
        }
    }

    public void ForceClose()
    {
        forceClose = true;
    }

    public IEnumerator DisplayElement(float timeToShow)
    {
        // Resetting here stops a ForceClose left over from an earlier showing from ending this one
        // on its first frame.
        forceClose = false;
        float timer = 0f;
        while (timer < timeToShow && !forceClose)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        animator.SetTrigger(hideTrigger);
    }

    public void HideComplete()
    {
        gameObject.SetActive(false);
        if (hideComplete != null)
        {
            hideComplete();
        }
    }
}
