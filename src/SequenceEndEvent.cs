/// <summary>
/// Raised when the user interaction a sequence waits on is over.
/// </summary>
public class SequenceEndEvent : GameEvent
{
}
