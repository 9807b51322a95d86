/// <summary>
/// Asks the tutorial to start its next wait-for-action step.
/// </summary>
public class WaitForTutorialActionEvent : GameEvent
{
}
