using System.Collections.Generic;
using UnityEngine;

namespace GliderGame
{
    /// <summary>
    /// A debug readout of named values (the glider's speed), shown in the inspector.
    /// </summary>
    public class ValueMonitor : MonoBehaviour
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public void UpdateFloatValue(string valueName, float value)
        {
            values[valueName] = value;
        }
    }
}
