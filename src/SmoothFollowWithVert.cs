using UnityEngine;

/// <summary>
/// Keeps a panel before a target (the head), following it smoothly, up and down included.
/// </summary>
public class SmoothFollowWithVert : MonoBehaviour
{
    [SerializeField] private float distance = 2f;
    [SerializeField] private float followSpeed = 3f;

    private Transform target;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 wanted = target.position + target.forward * distance;
        transform.position = Vector3.Lerp(transform.position, wanted, Mathf.Clamp01(followSpeed * Time.deltaTime));
        transform.rotation = Quaternion.LookRotation(transform.position - target.position);
    }
}
