using UnityEngine;

namespace SnowFight
{
    /// <summary>
    /// A pooled snowball. Fired at a target it flies its ballistic arc; on hitting something it
    /// sends SM_HitBySnowball to it, shows an impact and goes back to the pool.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class Snowball : MonoBehaviour
    {
        [SerializeField] private float speed = 20f;

        private Rigidbody body;

        private Rigidbody Body
        {
            get { return body != null ? body : (body = GetComponent<Rigidbody>()); }
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent, true);
        }

        public void SetScale(Vector3 scale)
        {
            transform.localScale = scale;
        }

        /// <summary>
        /// Held still (in a hand) until woken.
        /// </summary>
        public void Sleep()
        {
            Body.isKinematic = true;
            Body.velocity = Vector3.zero;
        }

        public void WakeUp()
        {
            Body.isKinematic = false;
        }

        /// <summary>
        /// Throws at the target at this ball's speed, on the low arc; straight at it when out of
        /// reach.
        /// </summary>
        public void FireSnowballAt(Transform target)
        {
            float angle = SnowballUtils.GetLowAngle(speed, transform.position, target.position);
            if (float.IsNaN(angle))
            {
                WakeUp();
                Body.velocity = (target.position - transform.position).normalized * speed;
                return;
            }
            FireSnowballAtWithAngleVelo(target, angle * Mathf.Rad2Deg, speed);
        }

        public void FireSnowballAtWithAngleVelo(Transform target, float angleDeg, float velocity)
        {
            Vector3 flat = target.position - transform.position;
            flat.y = 0f;
            Vector3 direction = flat.sqrMagnitude > 0f ? flat.normalized : transform.forward;
            float angle = angleDeg * Mathf.Deg2Rad;
            WakeUp();
            Body.velocity = (direction * Mathf.Cos(angle) + Vector3.up * Mathf.Sin(angle)) * velocity;
        }

        private void OnCollisionEnter(Collision collision)
        {
            Hit(collision.gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            Hit(other.gameObject);
        }

        private void Hit(GameObject other)
        {
            if (Body.isKinematic)
            {
                return;
            }
            other.SendMessage("SM_HitBySnowball", SendMessageOptions.DontRequireReceiver);
            PoolManager.SnowballImpactParticlesPool.Spawn(transform.position);
            PoolManager.SnowballPool.PoolSnowball(gameObject);
        }
    }
}
