/// <summary>
/// Whether a special power is used on a tap (active) or always on (passive); the order matches the power data assets.
/// </summary>
public enum ABILITY_TYPE
{
    Active,
    Passive
}
