public static class RandomPlus
{
    /// <summary>
    /// True with the given probability (0 never, 1 always).
    /// </summary>
    public static bool RandomBool(float probability)
    {
        return UnityEngine.Random.value < probability;
    }
}
