using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved progress of one game mode's levels, kept in PlayerPrefs under the mode's own key.
/// Callers change the live Level objects and then Save. The first level is open from the start.
/// </summary>
public class LevelSaveManager : SceneSingleton<LevelSaveManager>
{
    [Serializable]
    public class Level
    {
        public bool levelPlayed;
        public bool levelUnlocked;
        public int starsUnlocked;
        public int topScore;
    }

    [Serializable]
    private class SaveData
    {
        public List<Level> levels = new List<Level>();
    }

    [SerializeField] private string saveKey = "SnowballLevels";
    [SerializeField] private int levelCount = 10;

    private SaveData data;

    private void Awake()
    {
        Load();
        EventListener.Add<Utilities.CheckUnlockEvent>(gameObject, evt => Load());
    }

    private void Load()
    {
        data = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString(saveKey, string.Empty)) ?? new SaveData();
        while (data.levels.Count < levelCount)
        {
            data.levels.Add(new Level());
        }
        data.levels[0].levelUnlocked = true;
    }

    /// <summary>
    /// The level by its number, from 1; null past the last level.
    /// </summary>
    public Level GetLevel(int levelNumber)
    {
        if (data == null)
        {
            Load();
        }
        return levelNumber >= 1 && levelNumber <= data.levels.Count ? data.levels[levelNumber - 1] : null;
    }

    /// <summary>
    /// The number of the level to play next: the first open level not yet played, else the last
    /// open one.
    /// </summary>
    public int GetNextLevel()
    {
        int next = 1;
        for (int i = 1; i <= data.levels.Count; i++)
        {
            Level level = data.levels[i - 1];
            if (level.levelUnlocked && !level.levelPlayed)
            {
                return i;
            }
            if (level.levelUnlocked)
            {
                next = i;
            }
        }
        return next;
    }

    public void Save()
    {
        PlayerPrefs.SetString(saveKey, JsonUtility.ToJson(data));
        PlayerPrefs.Save();
    }
}
