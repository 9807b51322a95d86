/// <summary>
/// Raised when a glider sub-level has been loaded, with its scene name.
/// </summary>
public class FinishedLevelTransitionEvent : GameEvent
{
    public readonly string newSceneName;

    public FinishedLevelTransitionEvent(string newSceneName)
    {
        this.newSceneName = newSceneName;
    }
}
