/*
 * Event that tells whether ducking has just started (true) or stopped (false).
 */
using UnityEngine;

namespace SnowFight{
public class PlayerDuckEvent : GameEvent
{
    public readonly bool isDucking;

    public PlayerDuckEvent(bool isDucking)
    {
        this.isDucking = isDucking;
    }
}}
