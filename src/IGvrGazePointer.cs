using UnityEngine;

/// <summary>
/// The gaze pointer (the reticle) that GazeInputModule drives: told when the gaze starts, stays on
/// and leaves an object, and how far the dwell has filled.
/// </summary>
public interface IGvrGazePointer
{
    void OnGazeEnabled();
    void OnGazeDisabled();
    void FocusTime(float normalizedTime);
    void OnGazeStart(GameObject targetObject, Vector3 intersectionPosition);
    void OnGazeStay(GameObject targetObject, Vector3 intersectionPosition);
    void OnGazeExit(GameObject targetObject);
    void OnGazeTriggerStart(Camera camera);
    void OnGazeTriggerEnd(Camera camera);
}
