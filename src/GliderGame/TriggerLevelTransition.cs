/*
 * Raises a LevelTransitionEvent, an empty GameEvent declared here, whenever any collider enters
 * this trigger.
 */
using UnityEngine;

namespace GliderGame
{
    public class TriggerLevelTransition : MonoBehaviour {

        void OnTriggerEnter(Collider other)
        {
            EventsManager.Raise(new LevelTransitionEvent());
        }
    }

    public class LevelTransitionEvent: GameEvent { }
}
