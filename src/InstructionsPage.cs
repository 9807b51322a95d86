/*
 * Pages through instruction entries, each a localization term and a sprite. Awake shows the first
 * entry with the left arrow off, and OnArrowPressed moves by the step it is given.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

[System.Serializable]
public class InstructionsPageEntry 
{
    [Term]
    public string description;
    public Sprite image;
}

public class InstructionsPage : MonoBehaviour 
{
    [SerializeField]
    InstructionsPageEntry[] pageEntries;

    int currentPageIndex = 0;

    [SerializeField]
    private Localize descriptionLocalize;

    [SerializeField]
    Image spriteImage;

    [SerializeField]
    Button leftButton;

    [SerializeField]
    Button rightButton;

    void Awake()
    {
        leftButton.interactable = false;

        LoadPageEntry(pageEntries[0]);
    }

    void LoadPageEntry(InstructionsPageEntry pageEntry)
    {
        descriptionLocalize.SetTerm(pageEntry.description, null);
        spriteImage.sprite = pageEntry.image;
    }

    public void OnArrowPressed(int direction)
    {
        currentPageIndex += direction;

        leftButton.interactable = true;
        rightButton.interactable = true;

        // Both arrows are enabled again, then the one at the end just reached is turned off. With
        // three pages, pressing right twice from 0 reaches index 2 and disables the right arrow.
        if (currentPageIndex <= 0)
        {
            leftButton.interactable = false;
        }
        else if (currentPageIndex >= pageEntries.Length - 1)
        {
            rightButton.interactable = false;
        }

        LoadPageEntry(pageEntries[currentPageIndex]);
    }
}
