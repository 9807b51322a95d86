/*
 * On start, slides the object along its forward axis from moveFrom units away to where it was
 * placed, at `speed` units per second. Gizmos show that path in the editor.
 */
using System.Collections;
using UnityEngine;

public class MoveOnStart : MonoBehaviour
{
    [SerializeField] float moveFrom = -2;
    [SerializeField] float speed = 1;

    IEnumerator Start()
    {
        // The end point is captured once at Start, so the placed position is the target. With
        // moveFrom -2, the start is 2 units behind.
        var from = transform.position + transform.forward * moveFrom;
        var to = transform.position;

        var distance = Vector3.Distance(from, to);

        // For example, a distance of 2 at speed 1 gives 2 seconds. With moveFrom 0 the duration is
        // 0 and the loop is skipped.
        var duration = distance / speed;

        var timer = 0f;

        while(timer < duration)
        {
            transform.position = Vector3.Lerp(from, to, timer/duration);
            yield return null;
            timer += Time.deltaTime;
        }

        // The timer usually overshoots on the last frame, so this snaps the object exactly onto
        // the target.
        transform.position = to;
    }

    void OnDrawGizmos()
    {
        var from = transform.position + transform.forward * moveFrom;
        var to = transform.position;

        Gizmos.DrawLine(from, to);
        Gizmos.DrawSphere(from, 0.1f);
        Gizmos.DrawSphere(to, 0.1f);

    }
}
