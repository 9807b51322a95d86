// Stand-in for the Google Play expansion-file (OBB) downloader plugin (Android only; not available here):
// the device's expansion-file folder is a folder under persistentDataPath, and FetchOBB records the request
// that would start the download (the download itself is the Android host's part).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    /// <summary>The public key of each FetchOBB request, in order.</summary>
    public static readonly List<string> Requests = new List<string>();

    static GooglePlayDownloader() { Host.OnReset += Requests.Clear; }

    public static string GetExpansionFilePath() { return Path.Combine(Application.persistentDataPath, "obb"); }

    public static string GetMainOBBPath(string expansionFilePath)
    {
        string path = Path.Combine(expansionFilePath, "main.obb");
        return File.Exists(path) ? path : null;
    }

    public static void FetchOBB(string publicKey) { Requests.Add(publicKey); }
}
