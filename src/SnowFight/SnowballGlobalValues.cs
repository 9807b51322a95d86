namespace SnowFight
{
    /// <summary>
    /// The snowball mode's tuning: score by throw distance, the delay before a ball is given back
    /// at no ammo, and the damage of a hit.
    /// </summary>
    public class SnowballGlobalValues : GlobalValues
    {
        /// <summary>Upper distances of the super close, close and medium bands.</summary>
        public float[] distanceThresholds = { 5f, 10f, 20f };
        /// <summary>Score multipliers of the super close, close, medium and far bands.</summary>
        public float[] distanceMultipliers = { 1f, 1.5f, 2f, 3f };
        public float giftSnowballDelay = 3f;
        public int damagePerHit = 10;
    }
}
