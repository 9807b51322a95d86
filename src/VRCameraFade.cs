using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A colour overlay in front of the VR camera that fades the view to a colour and back to clear.
/// OnFadeComplete is raised at the end of each fade. Fades run on unscaled time, as they also
/// run while the game is paused; their bool argument (false in every call of the game's own) changes
/// nothing here. The pause canvas is put in front of the overlay while paused.
/// </summary>
public class VRCameraFade : SceneSingleton<VRCameraFade>
{
    [SerializeField] private Image fadeImage;
    [SerializeField] private Canvas fadeCanvas;
    [SerializeField] private Canvas pauseCanvas;

    public event Action OnFadeComplete;

    private Coroutine fadeRoutine;

    public void FadeToClear(float duration, bool unusedFlag)
    {
        Color clear = fadeImage.color;
        clear.a = 0f;
        StartFade(fadeImage.color, clear, duration);
    }

    public void FadeToBlack(float duration, bool unusedFlag)
    {
        FadeToColor(duration, unusedFlag, Color.black);
    }

    public void FadeToColor(float duration, bool unusedFlag, Color colour)
    {
        StartFade(fadeImage.color, colour, duration);
    }

    public void FadeToColor(Color from, Color to, float duration, bool unusedFlag)
    {
        StartFade(from, to, duration);
    }

    public void SetCanvasForPause()
    {
        if (pauseCanvas != null)
        {
            pauseCanvas.sortingOrder = fadeCanvas.sortingOrder + 1;
        }
    }

    public void SetCanvasToResume(bool fadeToClear)
    {
        if (pauseCanvas != null)
        {
            pauseCanvas.sortingOrder = fadeCanvas.sortingOrder - 1;
        }
        if (fadeToClear)
        {
            FadeToClear(0f, true);
        }
    }

    private void StartFade(Color from, Color to, float duration)
    {
        if (fadeRoutine != null)
        {
            StopCoroutine(fadeRoutine);
        }
        fadeRoutine = StartCoroutine(FadeRoutine(from, to, duration));
    }

    private IEnumerator FadeRoutine(Color from, Color to, float duration)
    {
        for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
        {
            fadeImage.color = Color.Lerp(from, to, t / duration);
            yield return null;
        }
        fadeImage.color = to;
        fadeRoutine = null;
        if (OnFadeComplete != null)
        {
            OnFadeComplete();
        }
    }
}
