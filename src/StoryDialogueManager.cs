/*
 * Plays a list of story dialogue entries in sequence through a StoryDialogueUI. SetEntries or
 * SetEntry load the list and reset the index, and StartSequence displays the current entry. The UI
 * then calls back OnEntryShown, and OnEntryFinishedDisplay fires the entry's hide event, advances
 * the index and shows the next entry. An entry queued with QueEntry replaces whatever remains of
 * the list once the current entry finishes.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This script is used when the main campaign story is happening. It will show the
/// story dialogue entries one after another. 
/// </summary>
public class StoryDialogueManager : SceneSingleton<StoryDialogueManager>
{
    private StoryDialogueEntry[] entries;
    private int entryIndex = 0;

    [SerializeField]
    private StoryDialogueUI ui;

    private bool isDisplayingImage = false;

	private StoryDialogueEntry[] quedEntries;

    void Awake()
    {
        // Falls back to the first StoryDialogueUI found in the scene when none is assigned.
        if (ui == null)
        {
            ui = FindObjectOfType<StoryDialogueUI>();
        }
    }

    public void SetEntries(StoryDialogueEntry[] newEntries)
    {
		entries = newEntries;
        entryIndex = 0;
    }

    public void SetEntry(StoryDialogueEntry entry)
    {
		entries = new StoryDialogueEntry[] { entry };
        entryIndex = 0;
    }

	public void QueEntry(StoryDialogueEntry entry)
	{
		// Holds just one entry; a second call before the current entry finishes replaces the
		// first.
		quedEntries = new StoryDialogueEntry[] { entry };
	}

    public StoryDialogueEntry CurrentEntry()
    {
        // Returns null before any sequence is set and after the last entry, because the list is
        // cleared at the end.
        if (entries == null || entries.Length <= 0)
        {
            return null;
        }

        return entries[entryIndex];
    }

    public void StartSequence()
    {
        ShowEntry();
    }

    public void OnEntryShown()
    {
        if (entries[entryIndex].onShowComplete != null)
        {
            entries[entryIndex].onShowComplete.Invoke();
        }
    }

    private void ShowEntry()
    {
        // Hands over both callbacks, so from here the UI drives the sequence forward.
        ui.Display(entries[entryIndex].entryImage, entries[entryIndex].term, entries[entryIndex].timeOnScreen, OnEntryShown, OnEntryFinishedDisplay);
        isDisplayingImage = true;
    }

    private void OnEntryFinishedDisplay()
    {
        isDisplayingImage = false;

        if (entries[entryIndex].onHideComplete != null)
        {
            entries[entryIndex].onHideComplete.Invoke();
        }

        // The index advances before the queue check. SetEntries then resets it to 0, so a queued
        // entry is shown next; with 3 entries at index 0, the queue drops the remaining two.
        entryIndex += 1;

        //Show the queued entries other wise continue
        if (quedEntries != null)
        {
			SetEntries(quedEntries);
			quedEntries = null;
        }

        if (entryIndex < entries.Length)
        {
            ShowEntry();
        }
        else
        {
            // Clearing entries ends the sequence and makes CurrentEntry return null.
            entries = null;
        }
    }

    public bool IsDisplayingImage()
    {
        return isDisplayingImage;
    }

    public void ForceClose()
    {
        ui.ForceClose();
    }
}
