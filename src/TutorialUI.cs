/*
 * Shows a single tutorial dialog placed in front of the head and records in the static Instance
 * and TUTORIAL_DIALOG_ACTIVE that it is up. Close only starts the "Close" animation; the
 * animation's end event calls OnCloseAnimationComplete, which hides the panel, clears the flag and
 * then runs the close action given to the latest Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// The tutorial dialog: shows a term, a title and an image before the player's head, and on close
/// plays its close animation, whose end (OnCloseAnimationComplete) calls the close action.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last TutorialUI to wake is the one that callers reach.
    /// </summary>
    public static TutorialUI Instance { get; private set; }
    public static bool TUTORIAL_DIALOG_ACTIVE;

    [SerializeField] private GameObject panel;
    [SerializeField] private Localize text;
    [SerializeField] private Localize title;
    [SerializeField] private Image image;
    [SerializeField] private Animator animator;
    [SerializeField] private float distanceFromHead = 2f;

    /// <summary>
    /// Starts true, so a Close before any Show does nothing.
    /// </summary>
    protected bool closed = true;
    private Action closeAction;

    protected virtual void Awake()
    {
        Instance = this;
        TUTORIAL_DIALOG_ACTIVE = false;
    }

    public virtual void Show(string term, Sprite image, Action functionToClose, Transform targetParent, Transform head, string titleTerm, bool resizeImage = false)
    {
        closed = false;
        TUTORIAL_DIALOG_ACTIVE = true;
        // A later Show replaces a pending close action without calling it.
        closeAction = functionToClose;
        if (targetParent != null)
        {
            transform.SetParent(targetParent, false);
        }
        if (head != null)
        {
            transform.position = head.position + head.forward * distanceFromHead;
            transform.rotation = Quaternion.LookRotation(head.forward);
        }
        text.SetTerm(term);
        if (title != null)
        {
            title.SetTerm(titleTerm);
        }
        this.image.sprite = image;
        // With no sprite the image is hidden rather than drawn blank.
        this.image.enabled = image != null;
        if (resizeImage && image != null)
        {
            this.image.SetNativeSize();
        }
        panel.SetActive(true);
    }

    /// <summary>
    /// The close button: plays the close animation.
    /// </summary>
    public void Close()
    {
        if (closed)
        {
            return;
        }
        // Set before the trigger, so a second Close while the animation plays does not fire it
        // again.
        closed = true;
        animator.SetTrigger("Close");
    }

    public virtual void OnCloseAnimationComplete()
    {
        panel.SetActive(false);
        TUTORIAL_DIALOG_ACTIVE = false;
        // The action is taken and cleared before it runs, so if it calls Show again, the new close
        // action is kept rather than wiped.
        Action action = closeAction;
        closeAction = null;
        if (action != null)
        {
            action();
        }
    }
}
