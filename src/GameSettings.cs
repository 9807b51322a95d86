using UnityEngine;

/// <summary>
/// Build settings: the development switches are off unless the build's settings asset turns
/// them on.
/// </summary>
[CreateAssetMenu(menuName = "Settings/Game Settings")]
public class GameSettings : ScriptableObject
{
    [SerializeField] private bool isDeveloperMenuOn;
    [SerializeField] private bool isDevelopmentBuild;

    public bool IsDeveloperMenuOn
    {
        get { return isDeveloperMenuOn; }
    }

    public bool IsDevelopmentBuild
    {
        get { return isDevelopmentBuild; }
    }
}
