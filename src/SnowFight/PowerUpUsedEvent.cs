/*
 * Carries no data. EnergyManager resets the stored energy to zero when this event is raised.
 */
namespace SnowFight
{
    public class PowerUpUsedEvent : GameEvent
    {

    }
}
