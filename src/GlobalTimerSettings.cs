using UnityEngine;

/// <summary>
/// The parental lock's play-time choices, in minutes (seconds in test mode).
/// </summary>
[CreateAssetMenu(fileName = "GlobalTimerSettings", menuName = "Global Timer Settings")]
public class GlobalTimerSettings : ScriptableObject
{
	[SerializeField]
	public bool testMode;

	[SerializeField]
	public float[] timeToWait = new float[] { 0, 5, 10, 15 };
}
