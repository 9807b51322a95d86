using System;

/// <summary>
/// One row of the leaderboard.
/// </summary>
[Serializable]
public class LeaderBoardEntry
{
    public int level;
    public int score;
    public int starsUnlocked;
    public CharacterAvartar avatar;
}
