/*
 * Carries no data. GliderController raises it each time a flight begins.
 */
namespace SnowFight
{
    public class GliderFlightStartingEvent : GameEvent
    {
    }
}
