using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the leaderboard and the last game's result in PlayerPrefs ("SaveData"), loaded at first use
/// and again after unlocks are checked anew (as after the saved progress is wiped).
/// </summary>
public class SaveManager : SceneSingleton<SaveManager>
{
    private const string SAVE_KEY = "SaveData";

    [Serializable]
    private class SaveData
    {
        public LastPlayedGameData lastPlayedGame = new LastPlayedGameData();
        public List<LeaderBoardEntry> leaderBoard = new List<LeaderBoardEntry>();
    }

    [SerializeField] private int levelCount = 10;
    [SerializeField] private int leaderBoardSize = 5;

    private SaveData data;

    public int LevelCount
    {
        get { return levelCount; }
    }

    public List<LeaderBoardEntry> LeaderBoard
    {
        get { return Data.leaderBoard; }
    }

    private SaveData Data
    {
        get
        {
            if (data == null)
            {
                data = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString(SAVE_KEY, string.Empty)) ?? new SaveData();
            }
            return data;
        }
    }

    private void Awake()
    {
        EventListener.Add<Utilities.CheckUnlockEvent>(gameObject, evt => data = null);
    }

    public LastPlayedGameData GetLastPlayedLevel()
    {
        return Data.lastPlayedGame;
    }

    public void StoreLastGameData(int level, int score, int stars, int highScoreLocation, int healthBonus)
    {
        LastPlayedGameData last = Data.lastPlayedGame;
        last.level = level;
        last.score = score;
        last.starsUnlocked = stars;
        last.highScoreLocation = highScoreLocation;
        last.healthBonusScore = healthBonus;
    }

    public void ClearLastPlayedGameData()
    {
        Data.lastPlayedGame = new LastPlayedGameData();
        Save();
    }

    /// <summary>
    /// Enters a score on the leaderboard, highest first; rank is its place, or -1 when it does not
    /// make the board.
    /// </summary>
    public void AddToLeaderBoard(int level, int score, int stars, CharacterAvartar avatar, out int rank)
    {
        List<LeaderBoardEntry> board = Data.leaderBoard;
        rank = board.FindIndex(e => score > e.score);
        if (rank < 0)
        {
            rank = board.Count;
        }
        if (rank >= leaderBoardSize)
        {
            rank = -1;
            return;
        }
        board.Insert(rank, new LeaderBoardEntry { level = level, score = score, starsUnlocked = stars, avatar = avatar });
        if (board.Count > leaderBoardSize)
        {
            board.RemoveRange(leaderBoardSize, board.Count - leaderBoardSize);
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString(SAVE_KEY, JsonUtility.ToJson(Data));
        PlayerPrefs.Save();
    }
}
