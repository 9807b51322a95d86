using UnityEngine;

/// <summary>
/// Reads the phone's display metrics on Android; elsewhere there are none to read.
/// </summary>
public class DisplayMetricsAndroid : Singleton<DisplayMetricsAndroid>
{
    public bool Created { get; private set; }

    public void Create()
    {
        Created = Application.platform == RuntimePlatform.Android;
    }
}
