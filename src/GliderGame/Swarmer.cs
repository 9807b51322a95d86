/*
 * Moves this object around its parent in straight legs. It starts at a random point inside
 * swarmRadius and picks a heading toward the parent, skewed by a random offset. It flies at speed
 * until it is farther than swarmRadius from the parent, then picks a new heading.
 */
using UnityEngine;
using System.Collections;

namespace GliderGame
{
    public class Swarmer : MonoBehaviour {
        [SerializeField] private float speed = 0;
        [SerializeField] private float swarmRadius = 0;
        private Vector3 direction;
        [SerializeField] private bool doRotation = true;

        void Start() {
            transform.position = transform.parent.position + Random.insideUnitSphere * swarmRadius;
            StartCoroutine(SwarmRoutine());
        }

        IEnumerator SwarmRoutine() {
            for (; ; ) {
                // The dot product with the unit vector toward the parent is 1 minus its dot with
                // the random point, never negative, so the heading never points away from the
                // parent.
                direction = ((transform.parent.position - transform.position).normalized - Random.insideUnitSphere).normalized;
                if (doRotation) {
                    transform.rotation = Quaternion.LookRotation(direction);
                }
                for (; ; ) {
                    transform.position += direction * speed * Time.deltaTime;
                    yield return null;
                    // Checked after each move, so every leg lasts at least one frame before it can
                    // turn.
                    if (Vector3.Distance(transform.position, transform.parent.position) > swarmRadius) {
                        break;
                    }
                }
            }
        }

        void OnDrawGizmosSelected () {
            Gizmos.DrawWireSphere (transform.parent.position, swarmRadius);
        }
    }
}
