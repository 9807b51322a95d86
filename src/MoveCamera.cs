using UnityEngine;

/// <summary>
/// On the VR viewer: once started, moves the camera forward at its speed.
/// </summary>
public class MoveCamera : MonoBehaviour
{
    [SerializeField] private float speed = 1f;

    private bool moving;

    public void StartMovingForward()
    {
        moving = true;
    }

    private void Update()
    {
        if (moving)
        {
            transform.position += transform.forward * speed * Time.deltaTime;
        }
    }
}
