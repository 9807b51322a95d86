/*
 * Scene singleton that exposes the snowball pool and the impact-particle pool through static
 * properties, so callers write PoolManager.SnowballPool instead of fetching the instance.
 */
using UnityEngine;

namespace SnowFight
{
    public class PoolManager : SceneSingleton<PoolManager>
    {
        [SerializeField] GameObjectPool snowballImpactParticlesPool;
        [SerializeField] SnowballPool snowballPool;

        public static GameObjectPool SnowballImpactParticlesPool
        {
            get
            {
                return Instance.snowballImpactParticlesPool;
            }
        }

        public static SnowballPool SnowballPool
        {
            get
            {
                return Instance.snowballPool;
            }
        }
    }
}
