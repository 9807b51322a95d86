/*
 * Moves the camera rig that holds the GvrHead child using one of three coroutines. AutoFly,
 * TakePlayerControl and FollowTarget switch between them, and each stops the previous one. Auto
 * flight moves along the rig's own forward without bounds. Player control moves along the head's
 * gaze and clamps height and x. Follow mode keeps the rig behind a target at a distance that eases
 * to cameraFollowDistance. GliderSystem sets the bounds per scene and warps the rig.
 */
using UnityEngine;
using System.Collections;

namespace GliderGame
{
    public class HeadFlyer : MonoBehaviour
    {
        Transform head;

        [SerializeField]
        [Header("New Camera Settings")]
        private float headSpeed;

        [SerializeField]
        private float minHeight;

        [SerializeField]
        [Header("Legacy Camera Settings")]
        private float cameraFollowDistance = 50f;

        [SerializeField]
        private float maxHeight = 300f;

        [SerializeField]
        private float leftBound = -100f;

        [SerializeField]
        private float rightBound = 100f;

        void Awake()
        {
            head = GetComponentInChildren<GvrHead>().transform;

            EventListener.Add<ResetGliderEvent>(gameObject, HandleResetGlider);

            // Auto flight starts at once, before GliderSystem chooses a mode.
            StartCoroutine(StartSectionRoutine());
        }

        public Transform GetHeadTransform()
        {
            return head;
        }

        public void AutoFly()
        {
            StopAllCoroutines();
            StartCoroutine(StartSectionRoutine());
        }

        public void TakePlayerControl()
        {
            StopAllCoroutines();
            StartCoroutine(UpdateRoutine());
        }

        public void FollowTarget(Transform target)
        {
            StopAllCoroutines();
            StartCoroutine(FollowTargetRoutine(target));
        }

        IEnumerator FollowTargetRoutine(Transform target)
        {
            float startDist = Vector3.Distance(transform.position, target.position);
            float t = 0f;

            while (true)
            {
                Vector3 dir = (target.position - transform.position).normalized;
                // t is not clamped here, but Lerp clamps it, so the distance reaches
                // cameraFollowDistance after one second. For example, going from 80 to 50 passes
                // 65 at half a second.
                float targetDist = Mathf.Lerp(startDist, cameraFollowDistance, t);

                t += Time.deltaTime;

                // The rig is placed along the current line from itself to the target, so it swings
                // round to stay behind the target as well as keeping the distance.
                transform.position = BoundPosition(target.position - dir * targetDist);

                yield return null;
            }
        }

        IEnumerator StartSectionRoutine()
        {
            while (true)
            {
                // No height or x bounds apply in this mode.
                transform.position += transform.forward * headSpeed * Time.deltaTime;
                yield return null;
            }
        }

        IEnumerator UpdateRoutine()
        {
            while (true)
            {
                transform.position = BoundPosition(transform.position + head.forward * headSpeed * Time.deltaTime);
                yield return null;
            }
        }

        private Vector3 BoundPosition(Vector3 position)
        {
            // The upper limit is checked first, so if minHeight exceeds maxHeight, positions above
            // maxHeight end at maxHeight.
            if (position.y > maxHeight)
            {
                position.y = maxHeight;
            }
            else if (position.y < minHeight)
            {
                position.y = minHeight;
            }

            position.x = Mathf.Clamp(position.x, leftBound, rightBound);

            return position;
        }

        public void SetMinMaxHeight(float minHeight, float maxHeight)
        {
            this.minHeight = minHeight;
            this.maxHeight = maxHeight;
        }

        public void SetLeftRightBounds(float left, float right)
        {
            leftBound = left;
            rightBound = right;
        }

        private void HandleResetGlider(ResetGliderEvent evt)
        {

        }

        public void WarpTo(Vector3 position)
        {
            transform.position = position;
        }
    }
}
