/*
 * Serializable data for one story dialogue step: an image, a text and a term, events for
 * show-complete and hide-complete, and a display time.
 */
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;

[System.Serializable]
public class StoryDialogueEntry
{
    [SerializeField]
    public Sprite entryImage;
    [SerializeField]
    public string textForEntry;
    [SerializeField, Term]
    public string term;
    [SerializeField]
    public UnityEvent onShowComplete;
    [SerializeField]
    public UnityEvent onHideComplete;
    /// <summary>
    /// Passed to the UI as the display duration for this entry; the default is 4.
    /// </summary>
    [SerializeField]
    public float timeOnScreen = 4f;
}
