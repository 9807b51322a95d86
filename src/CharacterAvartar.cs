/// <summary>
/// The avatars a leaderboard entry can carry, in the order of their sprites.
/// </summary>
public enum CharacterAvartar
{
    FINN,
    JAKE,
    BMO,
    BUBBLEGUM
}
