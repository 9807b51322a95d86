/*
 * Scene-wide tuning values, including star score thresholds for each level.
 */
using UnityEngine;

public class GlobalValues : SceneSingleton<GlobalValues>
{
	[SerializeField]
	public ScoreThresholds[] scoreThresholds;

    public float gameSpeed;
    public int healthToHeal;
	public int healthMultiplier = 5;
    public bool extendedSpecialPowers;
    public bool ignoreAmmo;
    public int maxNumberOfEnemiesToKill;

    public int GetScoreThreshold(int level, int star)
    {
        // Level and star are 1-based: level 2, star 3 reads scoreThresholds[1].thresholds[2].
        return scoreThresholds[level-1].thresholds[star-1];
    }
}

[System.Serializable]
public class ScoreThresholds
{
	[SerializeField]
	public int[] thresholds = new int[3];
}
