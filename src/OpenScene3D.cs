/*
 * Fades out only when a VRCameraFade exists and fadeTime is positive; otherwise the scene loads at
 * once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scene in VR: fades the view to black, then loads its scene.
/// </summary>
public class OpenScene3D : MonoBehaviour
{
    [SerializeField] private string sceneName;
    [SerializeField] private float fadeTime = 0.5f;

    /// <summary>
    /// LivingRoomSceneLoader sets the scene here before calling GoToScene.
    /// </summary>
    public void SetScene(string newSceneName)
    {
        sceneName = newSceneName;
    }

    public void GoToScene()
    {
        StartCoroutine(GoToSceneRoutine());
    }

    private IEnumerator GoToSceneRoutine()
    {
        VRCameraFade fade = SceneSingleton<VRCameraFade>.Instance;
        if (fade != null && fadeTime > 0f)
        {
            fade.FadeToBlack(fadeTime, true);
            // The wait matches fadeTime, so the load comes once the view has gone black.
            yield return Singleton<Timer>.Instance.TimeScaleIndependentWaitForSeconds(fadeTime);
        }
        SceneManager.LoadScene(sceneName);
    }
}
