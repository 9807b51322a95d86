/*
 * Spawns a burst of eyeball monsters the first time something enters its trigger, aiming each
 * roughly at the GliderFollower service and releasing one every spacing seconds. An
 * IceThrowingStarEvent destroys the spawner, and that also ends any burst in progress, since its
 * coroutine belongs to this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GliderGame
{
    public class EyeballMonsterSpawner : MonoBehaviour {
        [SerializeField] private GameObject prefab = null;
        [SerializeField] private int number = 0;
        [SerializeField] private float spacing = 0;
        [SerializeField] private float lifeTime = 0;
        [SerializeField] private FloatRange speed = new FloatRange(150, 250, 200, 201);
        [SerializeField] private FloatRange rotationSpeed = new FloatRange(20, 40, 30, 31);
        [SerializeField] private float initailDirectionRandomness = 0.5f;
		/// <summary>
		/// Set on the first trigger entry, so later entries start no second burst.
		/// </summary>
		private bool doneSpawn;

        private void Awake() {
            EventListener.Add<IceThrowingStarEvent>(gameObject, HandleIceThrowingStar);
        }

        private void HandleIceThrowingStar(IceThrowingStarEvent evt) {
            Destroy(gameObject);
        }

        void OnTriggerEnter(Collider other) {
			if (!doneSpawn) {
				doneSpawn = true;
				StartCoroutine(SpawnRoutine());
			}
        }

        IEnumerator SpawnRoutine() {
            var gliderFollower = ServiceLocator.Main.GetService<GliderFollower>();
            // Taken once per burst, so every monster aims at where the follower was when the burst
            // began.
            var targetDir = (gliderFollower.transform.position - transform.position).normalized;
            for (int i = 0; i < number; i++) {
                var go = Instantiate(prefab);
                go.transform.position = transform.position;
                // The heading mixes a random unit vector with the target direction: 0.5 weighs
                // them equally, 0 aims straight at the target, 1 is fully random.
                go.transform.localRotation = Quaternion.LookRotation(Random.onUnitSphere * initailDirectionRandomness + targetDir * (1f-initailDirectionRandomness));
                var monster = go.GetComponent<EyeballMonster>();
                // Speed and turn rate are drawn separately for each monster.
                monster.Go(gliderFollower, rotationSpeed.RandomValue, speed.RandomValue, lifeTime);
                yield return new WaitForSeconds(spacing);
            }
            yield break;
        }

		void OnDrawGizmos () {
			Gizmos.color = Color.magenta;
			Gizmos.DrawSphere (transform.position, 20f);
		}

    }
}
