/*
 * Each ResetGliderEvent puts the camera rigidbody back where it was on Awake and stops it; Awake
 * overwrites the serialized startPos.
 */
using UnityEngine;
using SnowFight;

namespace GliderGame
{
    public class GliderCameraMover : MonoBehaviour {
        [SerializeField] private Vector3 startPos;
        private Rigidbody rbody;

        void Awake() {
            rbody = GetComponent<Rigidbody>();
            startPos = rbody.position;
            EventListener.Add<ResetGliderEvent>(gameObject, HandleResetGlider);
        }

        private void HandleResetGlider(ResetGliderEvent evt) {
            rbody.position = startPos;
            rbody.velocity = Vector3.zero;
        }
    }
}
