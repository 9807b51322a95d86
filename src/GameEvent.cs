/// <summary>
/// Base of every game event sent through EventsManager. Subclasses keep a parameterless
/// constructor where a sequence raises them by name (SequenceEvent).
/// </summary>
public class GameEvent
{
}
