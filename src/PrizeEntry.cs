using UnityEngine;

/// <summary>
/// A prize: its model (by prizeName, under PrizeManager's Resources folders), its dialogue, and
/// whether and in which game mode it has been unlocked.
/// </summary>
public class PrizeEntry : MonoBehaviour
{
    public string prizeName;
    public bool unlocked;
    public PrizeManagerGameMode gameModeUnlocked;
    public Vector3 localScale = Vector3.one;
    public Vector3 offset;
    public bool character;
    public DLCCode dlcPack;
    public QUEST_GROUP questGroup;
    public StoryDialogueEntry dataForDialogueUI;
    public PrizeEntry alternatePrizeEntries;
}
