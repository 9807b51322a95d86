/*
 * On OnSceneTransitionToSelect with previousLevelComplete set, fades the canvas group out, and
 * other transitions leave it as it is. The listener is registered from Awake until OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialLeaderboardHider : MonoBehaviour {

    [SerializeField] CanvasGroup canvasGroup;

    void Awake()
    {
        EventsManager.AddListener<OnSceneTransitionToSelect>(OnTransitionToSelect);
    }

    void OnDestroy()
    {
        EventsManager.RemoveListener<OnSceneTransitionToSelect>(OnTransitionToSelect);
    }

    void OnTransitionToSelect(OnSceneTransitionToSelect sceneTransition)
    {
        if (sceneTransition.previousLevelComplete == true)
            StartCoroutine(Utilities.FadeOutCanvasGroup(canvasGroup, 1.0f, 0.0f));
    }
}
