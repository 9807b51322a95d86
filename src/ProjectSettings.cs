/*
 * Settings assets are loaded once, on first use of each property, and cached in their static
 * fields; Load fills a field from Resources and, when no asset is found, with a new default
 * instance.
 */
using UnityEngine;

/// <summary>
/// The project's settings assets, loaded from Resources ("GameSettings", "GazeInputSettings",
/// "GlobalTimerSettings"); where the build holds none, the defaults apply.
/// </summary>
public static class ProjectSettings
{
    private static GameSettings gameSettings;
    private static GazeInputSettings gazeInputSettings;
    private static GlobalTimerSettings globalTimerSettings;

    public static GameSettings GameSettings
    {
        get { return Load(ref gameSettings, "GameSettings"); }
    }

    public static GazeInputSettings GazeInputSettings
    {
        get { return Load(ref gazeInputSettings, "GazeInputSettings"); }
    }

    public static GlobalTimerSettings GlobalTimerSettings
    {
        get { return Load(ref globalTimerSettings, "GlobalTimerSettings"); }
    }

    private static T Load<T>(ref T settings, string path) where T : ScriptableObject
    {
        if (settings == null)
        {
            settings = Resources.Load<T>(path);
            if (settings == null)
            {
                // A created default is cached like a loaded asset, so a later call does not look
                // in Resources again.
                settings = ScriptableObject.CreateInstance<T>();
            }
        }
        return settings;
    }
}
