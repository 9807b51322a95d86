/*
 * An Image that swaps between serialized sprites to show a star's state, with isUnlockGem choosing
 * the gem set. Complete shows starIndent for gems or star otherwise. Incomplete shows
 * starUnfinished, or for gems starCrystal while locked and starCrystalIndentGrey once unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarImage : Image
{
    [SerializeField]
    public bool isUnlockGem;
    [SerializeField]
    public Sprite star;
    [SerializeField]
    public Sprite starCrystal;
    [SerializeField]
    public Sprite starIndent;
    [SerializeField]
    public Sprite starUnfinished;
    [SerializeField]
    public Sprite starCrystalIndentGrey;

    public void SetImageComplete()
    {
        if (isUnlockGem)
        {
            sprite = starIndent;
        }
        else
        {
            sprite = star;
        }
    }

    /// <summary>
    /// unlocked is only read when isUnlockGem is true.
    /// </summary>
    public void SetImageIncomplete(bool unlocked = false)
    {
        if (isUnlockGem)
        {
            if (!unlocked)
            {
                sprite = starCrystal;
            }
            else
            {
                sprite = starCrystalIndentGrey;
            }
        }
        else
        {
            sprite = starUnfinished;
        }
    }
}
