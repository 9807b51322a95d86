/*
 * Exposes an inspector-set gaze layer id as read-only; FrameRateMonitor keeps this layer enabled
 * while its warning is up.
 */
using UnityEngine;

public class GazeLayerComponent : MonoBehaviour
{
    [SerializeField]
    private int gazeLayerId;

    public int GazeLayerId
    {
        get { return gazeLayerId; }
    }
}
