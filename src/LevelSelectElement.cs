/*
 * Represents one level tile in the select grid. Build sets the locked or unlocked state, marks
 * stars tied to prize unlocks and fills earned stars from save data. Pointer handlers drive
 * Animator triggers and audio. OnSelect and SetDefault route through
 * LevelSelectContainer.SelectLevel, which calls OnDeselect on the previous tile. The selected flag
 * and raycastTarget keep a selected tile from being highlighted or reselected until it is
 * deselected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelectElement : MonoBehaviour, ISelectHandler, IPointerEnterHandler, IPointerExitHandler
{
    public int levelID;																						// What number level is this	  
	private bool played;																					// Has the player select this level
	private bool unlocked;																					// Is this level unlocked yet
    public Animator anim;																					// Animator for the level showing its state and interactions

    private bool selected;

    [SerializeField] private Image selectionButtonImage;
    [SerializeField] public StarImage[] stars = new StarImage[0];
	[SerializeField] private GameObject activeGraphic;														// What to show when the level is unlocked
	[SerializeField] private GameObject inactiveGraphic;													// What to show when the level is locked
	[SerializeField] private bool alwaysLock;																// Should the level never be unlocked (used for testing)

	[SerializeField] private AudioClip selectedAudioClip;													// What audio to play when unlocked
	[SerializeField] private AudioClip[] lockedAudioClips = new AudioClip[0];								// What audio to play when locked

	public void Build(LevelSaveManager.Level levelData, PrizeEntriesForLevel prizeEntry)
    {
        // UNLOCK_EVERYTHING overrides both the saved state and alwaysLock.
        unlocked = Utilities.UNLOCK_EVERYTHING || (levelData.levelUnlocked && !alwaysLock);

        for (int i = 0; i < prizeEntry.prizeEntries.Length; i++)
        {
            // starsToUnlock holds 1-based star numbers, so a value of 2 marks stars[1]. This runs
            // before the unlocked check, so locked tiles also mark their prize stars.
            stars[prizeEntry.starsToUnlock[i] - 1].isUnlockGem = true;
            stars[prizeEntry.starsToUnlock[i] - 1].SetImageIncomplete(false);
        }

		if (unlocked)
        {
			if(levelData.levelPlayed)
			{
				// For example, starsUnlocked 2 with 3 stars marks stars[0] and stars[1] complete
				// and stars[2] incomplete; starsUnlocked must not exceed stars.Length.
				for(int i = 0; i < levelData.starsUnlocked; i++)
				{
                    stars[i].SetImageComplete();
				}

                for (int i = levelData.starsUnlocked; i < stars.Length; i++)
                {
                    stars[i].SetImageIncomplete(false);
                }
            }
			else
			{
    			// An unplayed level only raises the NotPlayed layer; its stars keep whatever the
    			// prize loop set.
    			AnimatorControllerExt.SetLayerWeight(anim, "NotPlayed", 1);
            }
			
            AnimatorControllerExt.SetLayerWeight(anim, "Disabled", 0);
			activeGraphic.SetActive(true);
			inactiveGraphic.SetActive(false);
		}
		else
		{
			AnimatorControllerExt.SetLayerWeight(anim, "Disabled", 1);
			activeGraphic.SetActive(false);
			inactiveGraphic.SetActive(true);
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
    {
        if (!selected)
        {
            if (unlocked)
            {
                anim.SetTrigger("Highlighted");
                // highlightedBouncesLoops is 2, so this stores 1 remaining bounce.
                // CheckForMoreHighlightBounce retriggers and decrements it while it is above 0.
                anim.SetInteger("highlightBouncesRemaining", highlightedBouncesLoops - 1);
            }
            else
            {
                anim.SetTrigger("Highlighted");
                // Locked tiles still animate and play a random locked clip. Random.Range with ints
                // excludes its max, so any index of the array can be picked, but an empty array
                // throws.
                PlayAudio(lockedAudioClips[Random.Range(0, lockedAudioClips.Length)]);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (unlocked && !selected)
        {
            anim.SetTrigger("Normal");
        }
    }

    private int highlightedBouncesLoops = 2;
    /// <summary>
    /// Each call with a positive counter retriggers Highlighted and lowers the count. With the
    /// default of 2, one hover yields one extra bounce.
    /// </summary>
    public void CheckForMoreHighlightBounce()
    {
        int bounceLeft = anim.GetInteger("highlightBouncesRemaining");
        if (bounceLeft > 0)
        {
            anim.SetTrigger("Highlighted");
            bounceLeft--;
            anim.SetInteger("highlightBouncesRemaining", bounceLeft);
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        // SelectLevel runs before selected is set, so the previously selected tile is deselected
        // first.
        if (unlocked && !selected)
        {
            LevelSelectContainer.SelectLevel(this);
            anim.SetBool("Selected", true);
            anim.SetTrigger("Select");
            PlayAudio(selectedAudioClip);
            selected = true;
            // Turning raycastTarget off stops pointer events on this tile while it is selected;
            // OnDeselect turns it back on.
            selectionButtonImage.raycastTarget = false;
        }
    }

    /// <summary>
    /// Matches OnSelect but plays no audio; the container calls it to auto-select the next level
    /// after a build.
    /// </summary>
    public void SetDefault()
    {
        if (unlocked && !selected)
        {
            LevelSelectContainer.SelectLevel(this);
            anim.SetBool("Selected", true);
            anim.SetTrigger("Select");
            selected = true;
            selectionButtonImage.raycastTarget = false;
        }
    }

    public void OnDeselect()
    {
        anim.SetBool("Selected", false);
        anim.SetTrigger("Normal");
        selected = false;
        selectionButtonImage.raycastTarget = true;
    }

    public void PlayAudio(AudioClip clip)
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(clip, transform.position, 1f);
	}
}
