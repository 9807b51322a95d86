/*
 * Jitters the local position by a random offset that shrinks to nothing over the duration, then
 * puts the position back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a moment; ShakeMainCamera shakes the main one.
/// </summary>
public class CameraShake : MonoBehaviour
{
    [SerializeField] private float duration = 0.3f;
    [SerializeField] private float magnitude = 0.05f;

    public static void ShakeMainCamera()
    {
        CameraShake shake = FindObjectOfType<CameraShake>();
        if (shake != null)
        {
            shake.Shake();
        }
    }

    public void Shake()
    {
        // Stopping any running shake first means only one routine moves the camera at a time.
        StopAllCoroutines();
        StartCoroutine(ShakeRoutine());
    }

    private IEnumerator ShakeRoutine()
    {
        Vector3 start = transform.localPosition;
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            // Example: with duration 0.3 and magnitude 0.05, at t = 0.15 the offset is at most
            // 0.025.
            transform.localPosition = start + Random.insideUnitSphere * magnitude * (1f - t / duration);
            yield return null;
        }
        transform.localPosition = start;
    }
}
