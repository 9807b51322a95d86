/// <summary>
/// The characters with a dialogue portrait, in the order of PortraitSelector's sprites.
/// </summary>
public enum CHARACTER
{
    FINN,
    JAKE,
    BMO,
    BUBBLEGUM
}
