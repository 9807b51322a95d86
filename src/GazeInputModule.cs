/*
 * Each frame it raycasts with one shared pointer data, which also carries the current target
 * between frames. On a change of target it sends exit and enter, restarts the dwell clock and
 * clears the clicked flag. On a steady target it reports the stay and fills the dwell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The gaze input module on the EventSystem. Each frame it takes what lies under the gaze from the
/// raycasters, skipping objects whose gaze layer is off or whose IGazeCondition says no, and tells
/// the gaze pointer. When the gaze has rested on a clickable object for the dwell time it clicks
/// it and raises GazeCompleteEvent; it clicks it again only after the gaze has left it.
/// </summary>
public class GazeInputModule : BaseInputModule
{
    /// <summary>
    /// Static so the reticle can register itself; every call on it is null-checked, so the module
    /// runs without one.
    /// </summary>
    public static IGvrGazePointer gazePointer;

    /// <summary>
    /// Seconds of unscaled time; zero or less clicks on the frame after the gaze arrives.
    /// </summary>
    [SerializeField] private float dwellTime = 1.5f;

    private PointerEventData pointerData;
    private readonly List<RaycastResult> results = new List<RaycastResult>();
    private float gazeStartTime;
    /// <summary>
    /// Set once the current target has been clicked; cleared only when the target changes.
    /// </summary>
    private bool clicked;

    private void OnEnable()
    {
        if (gazePointer != null)
        {
            gazePointer.OnGazeEnabled();
        }
    }

    private void OnDisable()
    {
        ClearTarget();
        if (gazePointer != null)
        {
            gazePointer.OnGazeDisabled();
        }
    }

    public override void Process()
    {
        if (pointerData == null)
        {
            pointerData = new PointerEventData(eventSystem);
        }

        eventSystem.RaycastAll(pointerData, results);
        // Takes the first result the gaze may select, so a blocked object in front lets one behind
        // it be chosen; no match gives a default result with a null object.
        RaycastResult hit = results.Find(r => CanGazeAt(r.gameObject));
        GameObject target = hit.gameObject;
        GameObject previous = pointerData.pointerEnter;
        pointerData.pointerCurrentRaycast = hit;

        if (target != previous)
        {
            if (previous != null && gazePointer != null)
            {
                gazePointer.OnGazeExit(previous);
            }
            HandlePointerExitAndEnter(pointerData, target);
            gazeStartTime = Time.unscaledTime;
            clicked = false;
            if (target != null && gazePointer != null)
            {
                gazePointer.OnGazeStart(target, hit.worldPosition);
            }
            // Returning here means the dwell starts counting from the next frame.
            return;
        }

        if (target == null)
        {
            return;
        }
        if (gazePointer != null)
        {
            gazePointer.OnGazeStay(target, hit.worldPosition);
        }
        // Objects with no click handler on them or their parents only get stay calls, never a
        // dwell.
        if (clicked || ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) == null)
        {
            return;
        }

        // Example: dwellTime 1.5 and 0.75 seconds of gaze give progress 0.5.
        float progress = dwellTime > 0f ? (Time.unscaledTime - gazeStartTime) / dwellTime : 1f;
        if (gazePointer != null)
        {
            gazePointer.FocusTime(Mathf.Clamp01(progress));
        }
        if (progress >= 1f)
        {
            clicked = true;
            pointerData.pointerPress = ExecuteEvents.ExecuteHierarchy(target, pointerData, ExecuteEvents.pointerClickHandler);
            EventsManager.Raise(new GazeCompleteEvent(target));
            if (gazePointer != null)
            {
                // Empties the reticle's fill, since no further click comes until the gaze leaves.
                gazePointer.FocusTime(0f);
            }
        }
    }

    private static bool CanGazeAt(GameObject target)
    {
        if (target == null)
        {
            return false;
        }
        GazeLayerComponent layer = target.GetComponentInParent<GazeLayerComponent>();
        // Objects without a GazeLayerComponent above them count as layer 0.
        if (!ProjectSettings.GazeInputSettings.GetLayerEnabled(layer == null ? 0 : layer.GazeLayerId))
        {
            return false;
        }
        foreach (IGazeCondition condition in target.GetComponents<IGazeCondition>())
        {
            if (!condition.CanGazeAt())
            {
                return false;
            }
        }
        return true;
    }

    private void ClearTarget()
    {
        if (pointerData == null || pointerData.pointerEnter == null)
        {
            return;
        }
        if (gazePointer != null)
        {
            gazePointer.OnGazeExit(pointerData.pointerEnter);
        }
        HandlePointerExitAndEnter(pointerData, null);
    }
}
