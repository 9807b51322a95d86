/*
 * Passes every collision to the sibling GliderHealth, except contact with objects tagged CaveWall.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderCollider : MonoBehaviour {
        private GliderHealth health;

        void Start() {
            health = GetComponent<GliderHealth>();
        }

        void OnCollisionEnter(Collision collision) {

            if (collision.gameObject.CompareTag("CaveWall"))
            {
                return;
            }

            health.ColliderCollision();
        }
    }
}
