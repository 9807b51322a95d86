/*
 * Event with no payload, raised by GliderFuel when fuel reaches zero; the propeller and trail
 * effects listen for it.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderOutOfFuelEvent : GameEvent
    {

    }
}
