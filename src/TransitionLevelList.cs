using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sub-level scenes of a glider level, in order.
/// </summary>
public class TransitionLevelList : MonoBehaviour
{
    [SerializeField] private List<string> levels = new List<string>();

    /// <summary>
    /// A copy of the list, for the caller to consume.
    /// </summary>
    public List<string> GetLevels()
    {
        return new List<string>(levels);
    }
}
