/*
 * Carries no data. EnergyManager raises it when the stored energy reaches full.
 */
namespace SnowFight
{
    public class EnergyUnlockEvent : GameEvent
    {
        public EnergyUnlockEvent()
        {
        }
    }
}
