/*
 * Keeps one instance alive across scene loads and loads the next build index each time
 * LoadNextSceneEvent is raised.
 */
namespace SnowFight
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class LoadNextSceneOnEndLevel : MonoBehaviour
    {
        static LoadNextSceneOnEndLevel instance = null;

        int sceneIndex;

        void Awake()
        {
            // A later copy destroys its whole object and returns before adding a listener, so only
            // the first instance responds.
            if (instance == null)
                instance = this;
            else
            {
                Destroy(gameObject);
                return;
            }

            EventsManager.AddListener<LoadNextSceneEvent>(HandleLoadNextScene);
            DontDestroyOnLoad(gameObject);
        }

        private void OnDisable()
        {
            EventsManager.RemoveListener<LoadNextSceneEvent>(HandleLoadNextScene);
        }

        private void HandleLoadNextScene(LoadNextSceneEvent evt)
        {
            // The counter starts at 0, not at the current scene's index. The first event loads
            // build index 1, the next loads 2, and so on.
            sceneIndex++;
            SceneManager.LoadScene(sceneIndex);
        }
    }
}
