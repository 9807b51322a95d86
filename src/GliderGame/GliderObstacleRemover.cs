/*
 * Destroys any object reported to it, but only while the component is enabled; GliderSystem
 * enables it for scenes whose name starts with C.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderObstacleRemover : MonoBehaviour
    {
        public void RegisterCollision(GameObject other)
        {
            if (!enabled)
                return;

            Destroy(other);
        }
    }
}
