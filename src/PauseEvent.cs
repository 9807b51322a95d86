/// <summary>
/// Raised when the game pauses or resumes.
/// </summary>
public class PauseEvent : GameEvent
{
    public readonly bool isPaused;

    public PauseEvent(bool isPaused)
    {
        this.isPaused = isPaused;
    }
}
