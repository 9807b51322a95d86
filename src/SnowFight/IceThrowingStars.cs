/*
 * Kills up to the configured maximum number of enemies at once. Each one first gets an
 * SM_HitByStar message and then a quick kill.
 */
namespace SnowFight
{
    using System.Collections.Generic;
    using UnityEngine;

    public class IceThrowingStars : MonoBehaviour
    {
        public void DropPenguinsRoutine()
        {
            List<Enemy> enemyList = Enemy.GetEnemiesList();
            int maxAmount = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).maxNumberOfEnemiesToKill;

            // For example, 7 enemies with a maximum of 5 gives 5 passes, while 3 enemies gives 3.
            int limit = Mathf.Min(enemyList.Count, maxAmount);

            for (int i = 0; i < limit; i++)
            {
                enemyList[0].SendMessage("SM_HitByStar");
                enemyList[0].QuickKill();
            }
        }
    }
}
