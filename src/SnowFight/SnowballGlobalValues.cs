namespace SnowFight
{
    /// <summary>
    /// The snowball mode's tuning: score by throw distance, the delay before a ball is given back
    /// at no ammo, and the damage of a hit.
    /// </summary>
    public class SnowballGlobalValues : GlobalValues
    {
        /// <summary>Upper distances of the super close, close and medium bands.</summary>
        public float[] distanceThresholds = { 1f, 4f, 7f };
        /// <summary>Score multipliers of the super close, close, medium and far bands.</summary>
        public float[] distanceMultipliers = { 10f, 20f, 30f, 50f };
        public float giftSnowballDelay = 1f;
        /// <summary>Armour pieces a penguin loses per hit.</summary>
        public int damagePerHit = 1;
    }
}
