// Stand-in for Unity's physics (Unity does not run here): rigidbodies integrate gravity, forces, drag and
// velocity each fixed step; there is no collision detection: the host sends the contacts (Host.Contact).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public sealed class Rigidbody : Component
    {
        Vector3 force;
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        /// <summary>
        /// freezeRotation is only stored: unlike Unity's Rigidbody, this one has no angular
        /// velocity or torque. Integrate never turns the body, so rotation changes only through
        /// MoveRotation or the rotation property.
        /// </summary>
        public bool freezeRotation { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void AddRelativeForce(Vector3 f) { force += transform.TransformDirection(f); }

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                var a = force + (useGravity ? Physics.gravity : Vector3.zero);
                velocity = (velocity + a * dt) * Mathf.Clamp01(1f - drag * dt);
                transform.position += velocity * dt;
            }
            force = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }
    public sealed class BoxCollider : Collider { }
    public sealed class SphereCollider : Collider { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }
}
