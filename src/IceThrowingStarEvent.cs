/// <summary>
/// Raised when the ice-star power is used: it clears the hazards around the glider.
/// </summary>
public class IceThrowingStarEvent : GameEvent
{
}
