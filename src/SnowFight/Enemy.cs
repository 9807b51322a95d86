using System.Collections.Generic;

using UnityEngine;

namespace SnowFight
{
    public abstract class Enemy : Entity
    {
        // Keep a list of all active enemies
        static List<Enemy> activeEnemies = new List<Enemy>();
        public static int ActiveEnemies { get { return activeEnemies.Count; } }

        #region Intialization & cleanup

        protected void StartEnemy()
        {
            activeEnemies.Add(this);
        }

        protected void KillEnemy()
        {
            // There could be orphaned snowballs hitting a dead enemy
            // They will call death twice so we just narrow it down here

            if (activeEnemies.Contains(this))
            {
                activeEnemies.Remove(this);

                EventsManager.Raise(new EnemyDiedEvent());
            }
        }

        void OnDestroy()
        {
            // When we are destroyed clean up
            KillEnemy();
        }
        #endregion Initialization & cleanup

        // Static Interface
        public static List<Enemy> GetEnemiesList()
        {
            return activeEnemies;
        }

        // Interface for the object
        public abstract void QuickKill();
    }



}
