/*
 * Shows a caption ribbon: Show activates the object, fades its canvas group in, sets the text, and
 * schedules Hide by name after onScreenTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryRibbonManager : MonoBehaviour
{
    [SerializeField]
    CanvasGroup canvasGroup;

    [SerializeField]
    Text captionText;

    public void Show(string text, float onScreenTime)
    {
        gameObject.SetActive(true);

        StartCoroutine(Utilities.FadeInCanvasGroup(canvasGroup));

        captionText.text = text;

        Invoke("Hide", onScreenTime);
    }

    public void Hide()
    {
    }
}
