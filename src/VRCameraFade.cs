using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A colour overlay in front of the VR camera that fades the view to a colour and back to clear.
/// OnFadeComplete is raised at the end of each fade. The pause canvas is put in front of the
/// overlay while paused.
/// </summary>
public class VRCameraFade : SceneSingleton<VRCameraFade>
{
    [SerializeField] private Image fadeImage;
    [SerializeField] private Canvas fadeCanvas;
    [SerializeField] private Canvas pauseCanvas;

    public event Action OnFadeComplete;

    private Coroutine fadeRoutine;

    public void FadeToClear(float duration, bool realTime)
    {
        Color clear = fadeImage.color;
        clear.a = 0f;
        StartFade(fadeImage.color, clear, duration, realTime);
    }

    public void FadeToBlack(float duration, bool realTime)
    {
        FadeToColor(duration, realTime, Color.black);
    }

    public void FadeToColor(float duration, bool realTime, Color colour)
    {
        StartFade(fadeImage.color, colour, duration, realTime);
    }

    public void FadeToColor(Color from, Color to, float duration, bool realTime)
    {
        StartFade(from, to, duration, realTime);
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

    private void StartFade(Color from, Color to, float duration, bool realTime)
    {
        if (fadeRoutine != null)
        {
            StopCoroutine(fadeRoutine);
        }
        fadeRoutine = StartCoroutine(FadeRoutine(from, to, duration, realTime));
    }

    private IEnumerator FadeRoutine(Color from, Color to, float duration, bool realTime)
    {
        for (float t = 0f; t < duration; t += realTime ? Time.unscaledDeltaTime : Time.deltaTime)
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
