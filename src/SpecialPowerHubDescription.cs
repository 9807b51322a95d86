/*
 * Holds two localization term fields and a sprite for a hub dialog; it has no behaviour.
 */
using UnityEngine;
using I2.Loc;

public class SpecialPowerHubDescription : MonoBehaviour
{
    [Term]
    public string displayName;

    [Term]
    public string dialogText;
    public Sprite dialogSprite;
}
