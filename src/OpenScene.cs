using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A 2D menu button that loads its scene.
/// </summary>
public class OpenScene : MonoBehaviour
{
    [SerializeField] private string sceneName;

    public void GoToScene()
    {
        SceneManager.LoadScene(sceneName);
    }
}
