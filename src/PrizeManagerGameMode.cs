/// <summary>
/// The game modes that award prizes, indexing PrizeManager's prize entries.
/// </summary>
public enum PrizeManagerGameMode
{
    GLIDER,
    SNOWBALL
}
