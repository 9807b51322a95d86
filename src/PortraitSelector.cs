using UnityEngine;

public class PortraitSelector : SceneSingleton<PortraitSelector> 
{
    /// <summary>
    /// All sprites should match the offsets from the CHARACTER list 
    /// </summary>
    [SerializeField]
    private Sprite[] characterPortraits;

    public Sprite GetPortrait(CHARACTER character)
    {
        return characterPortraits[(int)character];
    }
}
