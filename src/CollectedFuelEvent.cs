/// <summary>
/// Raised when the glider takes on fuel; value is the fuel added, in percent of a full tank.
/// </summary>
public class CollectedFuelEvent : GameEvent
{
    public readonly float value;

    public CollectedFuelEvent(float value)
    {
        this.value = value;
    }
}
