/*
 * Abstract base for penguin enemies that holds a tunable 0–1 dodge chance and remembers the last
 * snowball announced to it, which the editor draws as a gizmo line.
 */
using UnityEngine;

namespace SnowFight
{
    abstract public class PenguinEnemy : Enemy
    {
        [SerializeField][Range(0,1)]protected float dodgeProbability = 0.5f;
        Transform incoming = null;

        /// <summary>
        /// Receives the snowball transform that PlayerSnowballManager sends by name when it throws
        /// at this object.
        /// </summary>
        private void SM_SnowballIncoming(Transform snowball){
            incoming = snowball;
        }

        void OnDrawGizmos(){
            if (incoming != null){
                Gizmos.DrawLine(transform.position, incoming.position);
            }
        }
        public void SetDodgeChance(float newDodgeProbability)
        {
            dodgeProbability = newDodgeProbability;
        }
    }
}
