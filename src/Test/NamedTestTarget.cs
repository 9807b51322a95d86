/*
 * Keeps a static registry of enabled targets, so tests can find one by name and read a world
 * position offset from its transform.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Test {
    public class NamedTestTarget : MonoBehaviour {
        public static List<NamedTestTarget> allTargets = new List<NamedTestTarget>();

        [SerializeField]
        Vector3 offset;

        [SerializeField]
        string targetName;

        public static NamedTestTarget FindTarget(string targetName) {
            // Returns the first enabled target with a matching name, or null. OnDisable removes
            // disabled targets from the registry.
            return allTargets.Find(x => x.targetName == targetName);
        }

        void OnEnable() {
            allTargets.Add(this);
        }

        void OnDisable() {
            allTargets.Remove(this);
        }

        public void SetOffset(Vector3 offset) {
            this.offset = offset;
        }

        public string Name { get { return targetName; } }
        /// <summary>
        /// The offset is in local axes: it is rotated by the transform but not scaled.
        /// </summary>
        public Vector3 Position { get { return transform.position + transform.TransformDirection(offset); } }

        void OnDrawGizmos() {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(Position, 0.1f);
        }
    }
}
