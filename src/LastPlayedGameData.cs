using System;

/// <summary>
/// The result of the last level played, for the hub's summary; level 0 means none.
/// </summary>
[Serializable]
public class LastPlayedGameData
{
    public int level;
    public int score;
    public int starsUnlocked;
    public int highScoreLocation = -1;
    public int healthBonusScore;
}
