/// <summary>
/// Raised when the glider collects points; value is the points before the score multiplier.
/// </summary>
public class CollectedScoreEvent : GameEvent
{
    public readonly float value;

    public CollectedScoreEvent(float value)
    {
        this.value = value;
    }
}
