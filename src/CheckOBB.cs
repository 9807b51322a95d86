using UnityEngine;
using UnityEngine.SceneManagement;
//to check if the application was launched with an expansion file, and to fetch it if it was not

public class CheckOBB : MonoBehaviour
{
	[SerializeField]
	private string publicKey;
	[SerializeField]
	private OpenScene openScene;

	private void Awake()
	{
        // first off, we may not have enabled extra checking at all. If that is the case, skip some steps.

        // If we are not on Android we don't need to do anything.
        if (Application.platform != RuntimePlatform.Android) return;
        if (string.IsNullOrEmpty(publicKey)) return;

        // implement our own downloader, using settings managed by this component
        OBBDownloader downloader = new OBBDownloader(publicKey);

        if (!downloader.RunningOnAndroid())
        {
            Debug.LogError("Use GooglePlayDownloader only on Android device!");
            return;
        }

        string expPath = downloader.GetExpansionFilePath();
        if (expPath == null)
        {
            Debug.LogError("External storage is not available!");
        }
        else
        {
            string mainPath = downloader.GetMainOBBPath(expPath);
            if (mainPath == null)
            {
                downloader.FetchOBB();
            }
            else
            {
                Debug.Log("Main OBB path is '" + mainPath + "'");
            }
        }
    }
    
	private void Start()
	{
		openScene.GoToScene();
	}
}
