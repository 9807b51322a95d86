/// <summary>
/// Tells the play-time lock whether the game is at a point where it may lock (the hub) or not (a level).
/// </summary>
public class ParentalCanBeLockedEvent : GameEvent
{
    public readonly bool canBeLocked;

    public ParentalCanBeLockedEvent(bool canBeLocked)
    {
        this.canBeLocked = canBeLocked;
    }
}
