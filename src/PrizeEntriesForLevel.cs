using System;

/// <summary>
/// The prizes of one level and the stars each needs (1 to 3), in parallel arrays.
/// </summary>
[Serializable]
public class PrizeEntriesForLevel
{
    public PrizeEntry[] prizeEntries = new PrizeEntry[0];
    public int[] starsToUnlock = new int[0];
}
