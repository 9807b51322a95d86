using UnityEngine;

namespace SnowFight
{
    /// <summary>
    /// Marks where throwers spawn; its children are the spline paths they walk.
    /// </summary>
    public class ThrowerSpawnPoint : MonoBehaviour
    {
    }
}
