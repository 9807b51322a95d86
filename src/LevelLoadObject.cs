using UnityEngine;

/// <summary>
/// Made by the hub when it launches a level and kept across the load: tells the level which hub
/// scene to return to.
/// </summary>
public class LevelLoadObject : MonoBehaviour
{
    public string levelToLoad;
}
