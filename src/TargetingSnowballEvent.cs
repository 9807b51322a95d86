/// <summary>
/// Raised when the gaze starts or stops resting on an incoming snowball.
/// </summary>
public class TargetingSnowballEvent : GameEvent
{
    public readonly bool isTargetingSnowball;

    public TargetingSnowballEvent(bool isTargetingSnowball)
    {
        this.isTargetingSnowball = isTargetingSnowball;
    }
}
