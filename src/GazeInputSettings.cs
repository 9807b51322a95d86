using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gaze settings: the gaze layers (an object's GazeLayerComponent, else layer 0) that the gaze
/// module may select, each of which can be switched off at run time, and how long a touch must
/// last to count as a hold.
/// </summary>
[CreateAssetMenu(menuName = "Settings/Gaze Input Settings")]
public class GazeInputSettings : ScriptableObject
{
    [SerializeField] private int[] layerIds = { 0 };
    [SerializeField] private float tapToPauseLength = 1f;

    private readonly HashSet<int> disabledLayers = new HashSet<int>();

    public float TapToPauseLength
    {
        get { return tapToPauseLength; }
    }

    public int[] GetAllLayerIds()
    {
        return (int[])layerIds.Clone();
    }

    public bool GetLayerEnabled(int layerId)
    {
        return !disabledLayers.Contains(layerId);
    }

    public void SetLayerEnabled(int layerId, bool layerEnabled)
    {
        if (layerEnabled)
        {
            disabledLayers.Remove(layerId);
        }
        else
        {
            disabledLayers.Add(layerId);
        }
    }
}
