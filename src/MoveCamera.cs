using UnityEngine;

/// <summary>
/// On the VR viewer: moves the camera forward at its speed once started, for the given distance.
/// </summary>
public class MoveCamera : MonoBehaviour
{
    [SerializeField] private float speed = 1f;
    [SerializeField] private float distance = 5f;

    private float moved;
    private bool moving;

    public void StartMovingForward()
    {
        moving = true;
        moved = 0f;
    }

    private void Update()
    {
        if (!moving)
        {
            return;
        }
        float step = Mathf.Min(speed * Time.deltaTime, distance - moved);
        transform.position += transform.forward * step;
        moved += step;
        moving = moved < distance;
    }
}
