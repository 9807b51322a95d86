/// <summary>
/// Content packs, stored as numbers in "DLC": keep INCLUDED 0 and never reorder.
/// </summary>
public enum DLCCode
{
    INCLUDED
}
