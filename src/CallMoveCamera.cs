/*
 * Starts forward camera movement through the MoveCamera on the VR viewer object, and logs an error
 * if that component is absent.
 */
using UnityEngine;

public class CallMoveCamera : MonoBehaviour {

    public void DoCall()
    {
        MoveCamera cam = GvrViewer.Instance.GetComponent<MoveCamera>();
        if (cam != null)
        {
            cam.StartMovingForward();
        }
        else
        {
            Debug.LogError("Couldn't find a MoveCamera component on " + GvrViewer.Instance);
        }
    }
}
