/// <summary>
/// Who holds a time lock, lowest first: the highest priority lock sets the game's time scale.
/// </summary>
public enum TimePriority
{
    VFX,
    SPECIAL,
    OVERLAY
}
