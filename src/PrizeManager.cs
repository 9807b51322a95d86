using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The prizes of both game modes, level by level. Which prizes are unlocked, and in which mode,
/// is kept in PlayerPrefs under each prize's name.
/// </summary>
public class PrizeManager : SceneSingleton<PrizeManager>
{
    [Serializable]
    public class PrizeEntriesForMode
    {
        public PrizeEntriesForLevel[] prizes = new PrizeEntriesForLevel[0];
    }

    private const string UNLOCKED_KEY = "PrizeUnlocked";
    private const string MODE_KEY = "PrizeMode";

    public string folderName;
    public string lockedFolderName;
    /// <summary>Indexed by PrizeManagerGameMode.</summary>
    public PrizeEntriesForMode[] prizeEntries = new PrizeEntriesForMode[0];

    private void Awake()
    {
        Load();
        EventListener.Add<Utilities.CheckUnlockEvent>(gameObject, evt => Load());
    }

    /// <summary>
    /// Reads which prizes are unlocked, and in which mode; again when unlocks are checked anew (as
    /// after the saved progress is wiped).
    /// </summary>
    private void Load()
    {
        foreach (PrizeEntry entry in GetComponentsInChildren<PrizeEntry>(true))
        {
            entry.unlocked = PlayerPrefsX.GetBool(entry.prizeName + UNLOCKED_KEY, false);
            entry.gameModeUnlocked = (PrizeManagerGameMode)PlayerPrefs.GetInt(entry.prizeName + MODE_KEY, 0);
        }
    }

    /// <summary>
    /// The prizes of a level (from 1) in a mode; null when it has none.
    /// </summary>
    public PrizeEntriesForLevel RetrievePrizes(int level, PrizeManagerGameMode gameMode)
    {
        int mode = (int)gameMode;
        if (mode >= prizeEntries.Length || level < 1 || level > prizeEntries[mode].prizes.Length)
        {
            return null;
        }
        return prizeEntries[mode].prizes[level - 1];
    }

    /// <summary>
    /// Unlocks a prize for a mode; one already unlocked in the other mode unlocks its alternate. A
    /// prize of a content pack that is not unlocked (DLCManager) stays locked.
    /// </summary>
    public void UnlockPrize(PrizeEntry entry, PrizeManagerGameMode gameMode)
    {
        if (entry.unlocked && entry.gameModeUnlocked != gameMode && entry.alternatePrizeEntries != null)
        {
            entry = entry.alternatePrizeEntries;
        }
        DLCManager dlc = SceneSingleton<DLCManager>.Instance;
        bool packUnlocked = dlc != null ? dlc.unlockedDLC.unlockedDLC.Contains(entry.dlcPack) : entry.dlcPack == DLCCode.INCLUDED;
        if (entry.unlocked || !packUnlocked)
        {
            return;
        }
        entry.unlocked = true;
        entry.gameModeUnlocked = gameMode;
        PlayerPrefsX.SetBool(entry.prizeName + UNLOCKED_KEY, true);
        PlayerPrefs.SetInt(entry.prizeName + MODE_KEY, (int)gameMode);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Whether every prize of a quest group is unlocked; displayUntil is the number unlocked less
    /// one (0 when none is).
    /// </summary>
    public bool AllPrizesInGroupUnlocked(QUEST_GROUP group, out int displayUntil)
    {
        PrizeEntry[] inGroup = GetComponentsInChildren<PrizeEntry>(true).Where(e => e.questGroup == group).ToArray();
        int unlockedCount = inGroup.Count(e => e.unlocked);
        displayUntil = Mathf.Max(unlockedCount - 1, 0);
        return unlockedCount == inGroup.Length;
    }

    public static PrizeEntry GetPrizeInformation(string prizeName)
    {
        return Instance == null ? null : Instance.GetComponentsInChildren<PrizeEntry>(true).FirstOrDefault(e => e.prizeName == prizeName);
    }
}
