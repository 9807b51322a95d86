/// <summary>
/// Raised when the play-time lock engages (locked) or lets go.
/// </summary>
public class ParentalLockEvent : GameEvent
{
    public readonly bool locked;

    public ParentalLockEvent(bool locked)
    {
        this.locked = locked;
    }
}
