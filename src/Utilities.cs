using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shared helpers: the development switches, fades for canvas groups and materials, and the
/// re-arming of gaze targets.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// Raised when unlock state changes outside the normal flow (developer tools), so whatever
    /// shows locks rebuilds itself.
    /// </summary>
    public class CheckUnlockEvent : GameEvent
    {
    }

    public static bool GOD_MODE = false;
    public static bool UNLOCK_EVERYTHING = false;

    public static IEnumerator FadeInCanvasGroup(CanvasGroup group, float duration = 1f, float startAlpha = 0f)
    {
        return FadeCanvasGroup(group, duration, startAlpha, 1f);
    }

    public static IEnumerator FadeOutCanvasGroup(CanvasGroup group, float duration = 1f, float startAlpha = 1f)
    {
        return FadeCanvasGroup(group, duration, startAlpha, 0f);
    }

    private static IEnumerator FadeCanvasGroup(CanvasGroup group, float duration, float startAlpha, float endAlpha)
    {
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            group.alpha = Mathf.Lerp(startAlpha, endAlpha, t / duration);
            yield return null;
        }
        group.alpha = endAlpha;
    }

    public static IEnumerator ChangeMaterialColour(Material material, Color colour, float duration)
    {
        Color start = material.color;
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            material.color = Color.Lerp(start, colour, t / duration);
            yield return null;
        }
        material.color = colour;
    }

    public static IEnumerator LerpToNewColourAlbedo(Renderer renderer, Color colour, float duration)
    {
        return ChangeMaterialColour(renderer.sharedMaterial, colour, duration);
    }

    /// <summary>
    /// Turns the colliders off for one frame, so the gaze sees the target anew and can select it
    /// again.
    /// </summary>
    public static IEnumerator ResetCollidersRoutine(Collider[] colliders)
    {
        foreach (Collider c in colliders)
        {
            c.enabled = false;
        }
        yield return null;
        foreach (Collider c in colliders)
        {
            c.enabled = true;
        }
    }

    public static IEnumerator ResetCollidersRoutine(Image[] images)
    {
        foreach (Image image in images)
        {
            image.raycastTarget = false;
        }
        yield return null;
        foreach (Image image in images)
        {
            image.raycastTarget = true;
        }
    }

    public static void SetEventTriggerActive(EventTrigger trigger, UnityEventCallState state)
    {
        foreach (EventTrigger.Entry entry in trigger.triggers)
        {
            for (int i = 0; i < entry.callback.GetPersistentEventCount(); i++)
            {
                entry.callback.SetPersistentListenerState(i, state);
            }
        }
    }
}
