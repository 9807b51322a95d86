/*
 * Fills one score row from a LeaderBoardEntry. It turns on one star image per unlocked star,
 * writes the level and score text and shows the avatar sprite. The avatar can be changed later in
 * two steps: SetNewAvartar stores it and SetAvartarSprite shows it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is the entry asset used to display information about the last level played
/// </summary>
public class HighScoreEntry : MonoBehaviour
{
    [SerializeField]
    Text levelNameTxt;

    [SerializeField]
    Text highScoreValuetxt;

    [SerializeField]
    Image avartar;

    [SerializeField]
    public Animator anim;

    public CharacterAvartar avartarUsed;

    [SerializeField]
    Image[] stars = new Image[0];

    /// <summary>
    /// This builds the last high score entry based off the passed in entry
    /// </summary>
    public void Build(LeaderBoardEntry entry)
    {
        // Stars are only switched on here. starsUnlocked must not exceed the length of stars, so 3
        // stars needs three images.
        for (int i = 0; i < entry.starsUnlocked; i++)
        {
            stars[i].gameObject.SetActive(true);
        }

        levelNameTxt.text = "LEVEL " + entry.level;
        highScoreValuetxt.text = entry.score.ToString();
        avartarUsed = entry.avatar;

        avartar.sprite = AvartarEnumController.GetSprite(entry.avatar);
    }

    public void SetNewAvartar(CharacterAvartar newAvartar)
    {
        avartarUsed = newAvartar;
    }

    public void SetAvartarSprite()
    {
        avartar.sprite = AvartarEnumController.GetSprite(avartarUsed);
    }
}
