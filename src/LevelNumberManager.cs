/*
 * Holds the current level number, settable in the inspector or at runtime, and registers itself
 * with the main service locator on Awake so other code can look it up.
 */
using SnowFight;
using UnityEngine;

public class LevelNumberManager : Singleton<LevelNumberManager>
{
    [SerializeField] 
    private int levelNumber;

    void Awake()
    {
        ServiceLocator.Main.AddService(this);
    }

    public int GetLevelNumber()
    {
        return levelNumber;
    }

    public void SetLevelNumber(int newLevelNumber)
    {
        levelNumber = newLevelNumber;
    }
}
