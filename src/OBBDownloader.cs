using UnityEngine;

/// <summary>
/// Checks for the Android expansion file (OBB) through the Play Store downloader plugin, and asks
/// it to download the file, with this app's public key, when it is missing.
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
        return GooglePlayDownloader.GetExpansionFilePath();
    }

    /// <summary>
    /// The main expansion file in that folder; null when it is missing.
    /// </summary>
    public string GetMainOBBPath(string expansionFilePath)
    {
        return GooglePlayDownloader.GetMainOBBPath(expansionFilePath);
    }

    public void FetchOBB()
    {
        GooglePlayDownloader.FetchOBB(publicKey);
    }
}
