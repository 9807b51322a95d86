using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the onboarding party in "Living Room Party": after the party it shows the scroll. The
/// destroyed party is loaded on top once its last page is reached (or the scroll is closed), and
/// DestroyedPartyManager takes over when the scroll closes; it then removes this manager.
/// </summary>
public class PartyManager : MonoBehaviour
{
    private const string DESTROYED_PARTY_SCENE = "Living Room Destroyed Party";

    [SerializeField]
    private StorySceneDataSet partyCinematic;
    [SerializeField]
    private float partyTime = 5f;

    void Start()
    {
        Invoke("ShowScroll", partyTime);
    }

    private void ShowScroll()
    {
        SceneSingleton<ScrollPos>.Instance.Initialize(partyCinematic, 0, OnLastPageReached);
        InSceneScrollManager.HideComplete += OnScrollClosed;
    }

    private void OnLastPageReached()
    {
        DestroyedPartyManager.LAST_PAGE_OF_SCROLL_REACHED = true;
        SceneManager.LoadScene(DESTROYED_PARTY_SCENE, LoadSceneMode.Additive);
    }

    private void OnScrollClosed()
    {
        InSceneScrollManager.HideComplete -= OnScrollClosed;
        DestroyedPartyManager.PREVIOUS_SCENE_SCROLL_CLOSED = true;
        if (SceneSingleton<DestroyedPartyManager>.Instance != null)
        {
            SceneSingleton<DestroyedPartyManager>.Instance.OnScrollClosed();
        }
        else if (!DestroyedPartyManager.LAST_PAGE_OF_SCROLL_REACHED)
        {
            SceneManager.LoadScene(DESTROYED_PARTY_SCENE, LoadSceneMode.Additive);
        }
    }
}
