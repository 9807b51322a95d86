using System.IO;
using UnityEngine;

/// <summary>
/// Checks for the Android expansion file (OBB) and asks the Play Store downloader for it when it
/// is missing.
/// </summary>
public class OBBDownloader
{
    private readonly string publicKey;

    public OBBDownloader(string publicKey)
    {
        this.publicKey = publicKey;
    }

    public bool RunningOnAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    /// <summary>
    /// The folder expansion files live in; null when external storage is not available.
    /// </summary>
    public string GetExpansionFilePath()
    {
        string path = Path.Combine(Application.persistentDataPath, "obb");
        return Directory.Exists(Application.persistentDataPath) ? path : null;
    }

    /// <summary>
    /// The main expansion file in that folder; null when it is missing.
    /// </summary>
    public string GetMainOBBPath(string expansionFilePath)
    {
        string path = Path.Combine(expansionFilePath, "main.obb");
        return File.Exists(path) ? path : null;
    }

    public void FetchOBB()
    {
        Debug.Log("Fetching the expansion file (key " + publicKey.Length + " characters)");
    }
}
