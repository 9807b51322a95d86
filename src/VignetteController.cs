using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hit vignette: a full-screen image that flashes in and fades out; BurstMainVignette flashes
/// the one in the scene.
/// </summary>
public class VignetteController : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private float burstTime = 0.5f;
    [SerializeField, Range(0f, 1f)] private float maxAlpha = 0.8f;

    public static void BurstMainVignette()
    {
        VignetteController vignette = FindObjectOfType<VignetteController>();
        if (vignette != null)
        {
            vignette.Burst();
        }
    }

    public void Burst()
    {
        StopAllCoroutines();
        StartCoroutine(BurstRoutine());
    }

    private IEnumerator BurstRoutine()
    {
        image.enabled = true;
        Color colour = image.color;
        for (float t = 0f; t < burstTime; t += Time.deltaTime)
        {
            colour.a = maxAlpha * (1f - t / burstTime);
            image.color = colour;
            yield return null;
        }
        colour.a = 0f;
        image.color = colour;
        image.enabled = false;
    }
}
