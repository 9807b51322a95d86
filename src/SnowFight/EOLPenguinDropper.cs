/*
 * Once the SM_DropPenguins message arrives, a coroutine loops forever, killing a random active
 * enemy on each pass and waiting between kills for the inverse of the rate curve at the elapsed
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace SnowFight
{
	public class EOLPenguinDropper : MonoBehaviour
	{
		[SerializeField] AnimationCurve rate;
		

		void SM_DropPenguins()
		{
			StartCoroutine(DropPenguinsRoutine());
		}

		IEnumerator DropPenguinsRoutine()
		{
			float startTime = Time.time;
			// GetEnemiesList hands back the shared static list itself, so enemies removed
			// elsewhere drop out of it here too.
			List<Enemy> enemies = Enemy.GetEnemiesList();

			while (true)
			{
				if (enemies.Count > 0)
				{
					// 3 tries to find someone to destroy
					for (int i = 0; i < 3; i++)
					{
						int enemyIndex = UnityEngine.Random.Range(0, enemies.Count);

						if (enemies[enemyIndex] != null)
						{
							enemies[enemyIndex].QuickKill();
							break;
						}
					}
				}

				// The curve value is read as kills per second: a value of 2 gives a 0.5 second
				// wait.
				float waitTime = 1 / rate.Evaluate(Time.time - startTime);

				yield return new WaitForSeconds(waitTime);
			}
		}
	}
}
