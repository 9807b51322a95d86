/*
 * Event with no data that triggers glider and camera resets.
 */
using UnityEngine;

namespace GliderGame
{
    public class ResetGliderEvent : GameEvent {
    }
}
