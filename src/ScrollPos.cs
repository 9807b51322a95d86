/*
 * Makes sure an InSceneScrollManager exists before passing it a story set. When none is found, the
 * Resources prefab named by SCROLL_PREFAB_NAME is spawned under scrollPos with zero local position
 * and rotation.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScrollPos : SceneSingleton<ScrollPos>
{
    [SerializeField]
    Transform scrollPos;
    const string SCROLL_PREFAB_NAME = "Scroll02Parent";

    public void Initialize(StorySceneDataSet setToUse, float delay)
    {
        if (SceneSingleton<InSceneScrollManager>.Instance == null)
        {
            GameObject scroll = Instantiate(Resources.Load(SCROLL_PREFAB_NAME)) as GameObject;
            scroll.transform.parent = scrollPos;
            scroll.transform.localPosition = Vector3.zero;
            scroll.transform.localRotation = Quaternion.identity;
        }

        SceneSingleton<InSceneScrollManager>.Instance.Initialize(setToUse, delay);
    }

    public void Initialize(StorySceneDataSet setToUse, float delay, UnityAction action)
    {
        Initialize(setToUse, delay);
        // Added after Initialize as a one-shot last-page listener on the manager.
        SceneSingleton<InSceneScrollManager>.Instance.SetLastPageAction(action);
    }
}
