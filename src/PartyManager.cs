using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the onboarding party in the living room; when the party ends it loads the destroyed party
/// on top, which merges the two and removes this manager.
/// </summary>
public class PartyManager : MonoBehaviour
{
    public void EndParty()
    {
        SceneManager.LoadScene("Living Room Destroyed Party", LoadSceneMode.Additive);
    }
}
