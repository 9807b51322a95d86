/// <summary>
/// Asks the tutorial to show its next dialog.
/// </summary>
public class ShowTutorialDialog : GameEvent
{
}
