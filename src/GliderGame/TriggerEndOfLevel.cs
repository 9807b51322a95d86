/*
 * Raises a level-completed event whenever any collider enters this object's trigger.
 */
using UnityEngine;

namespace GliderGame
{
    public class TriggerEndOfLevel : MonoBehaviour {

        void OnTriggerEnter(Collider other)
        {
            EventsManager.Raise(new LevelCompletedEvent());
        }
    }
}
