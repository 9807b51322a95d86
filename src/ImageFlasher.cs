/*
 * Pulses an Image's alpha as a sine wave at the set frequency for a duration, then lets the
 * current cycle run on down to fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ImageFlasher : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private float frequency = 1.0f;

    public Coroutine Flash(float duration)
    {
        return StartCoroutine(FlashRoutine(duration));
   	}

    private IEnumerator FlashRoutine(float duration)
    {
        // A frequency of 1 gives 2π radians per second, which is one full fade cycle per second.
        float angleStep = frequency * Mathf.PI * 2f;
        float t = 0;
        float angle = 0;

        Color color = image.color;

        while (t < duration)
        {
            angle = Mathf.Repeat(angle + Time.deltaTime * angleStep, Mathf.PI * 2);
            t += Time.deltaTime;
            // (sin + 1) / 2 maps the sine range -1 to 1 onto an alpha of 0 to 1.
            color.a = (Mathf.Sin(angle) + 1f) * .5f;
            image.color = color;
            yield return null;
        }

        // The sine is lowest at 1.5π. Moving an angle that has passed this point back one turn
        // lets the loop below run forward to the minimum instead of jumping.
        if (angle > Mathf.PI * 1.5f)
        {
            angle -= 2 * Mathf.PI;
        }

        while (true)
        {
            angle = angle + Time.deltaTime * angleStep;
            if (angle > Mathf.PI * 1.5f)
            {
                break;
            }
            color.a = (Mathf.Sin(angle) + 1f) * .5f;
            image.color = color;
            yield return null;
        }

        color.a = 0;
        image.color = color;
    }
}
