/*
 * Each LateUpdate, moves and turns this object (each optional) to match the viewer's head pose
 * relative to the GvrViewer transform. It does nothing when no viewer exists.
 */
using UnityEngine;

public class HeadFollower : MonoBehaviour
{
    [SerializeField]
    private bool followPosition = true;
    [SerializeField]
    private bool followRotation = true;

    private void LateUpdate()
    {
        if (!GvrViewer.Exists())
        {
            return;
        }

        Pose3D headPose = GvrViewer.Instance.HeadPose;
        Transform cameraTransform = GvrViewer.Instance.transform;

        if (this.followPosition)
        {
            // The head position is local to the viewer, so it is rotated into world space and
            // added to the viewer's position.
            this.transform.position = cameraTransform.position + cameraTransform.rotation * headPose.Position;
        }
        if (this.followRotation)
        {
            this.transform.rotation = cameraTransform.rotation * headPose.Orientation;
        }
    }
}
