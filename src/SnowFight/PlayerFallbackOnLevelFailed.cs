/*
 * When the level fails, moves the player from where it stands to an offset position while tilting
 * it to face straight up. When the fall animation reports it has finished, the next scene is
 * requested. The offset is stored relative to the object's facing and is turned into a world
 * direction both for the move and for the editor gizmo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SnowFight
{
    public class PlayerFallbackOnLevelFailed : MonoBehaviour
    {
        [SerializeField]
        Vector3 fallbackPosition;

        void Awake()
        {
            EventsManager.AddListener<LevelFailedEvent>(HandleLevelFailed);
        }

        void OnDestroy()
        {
            EventsManager.RemoveListener<LevelFailedEvent>(HandleLevelFailed);
        }

        void HandleLevelFailed(LevelFailedEvent evt)
        {
            StartCoroutine(FallbackRoutine());
        }

        /// <summary>
        /// Lasts about one second of frame time as timer climbs from 0 to 1. Slerp treats start and
        /// end as vectors from the world origin, so the path curves instead of running straight.
        /// </summary>
        IEnumerator FallbackRoutine()
        {
            var start = transform.position;
            var end = transform.position + transform.TransformDirection(fallbackPosition);
            var rotation = transform.localRotation;
            float timer = 0;
            while (timer < 1)
            {
                timer += Time.deltaTime;
                transform.position = Vector3.Slerp(start, end, timer);
                transform.localRotation = Quaternion.Lerp(rotation, Quaternion.LookRotation(Vector3.up), timer);
                yield return null;
            }
            transform.position = end;
        }

        /// <summary>
        /// Raises LoadNextSceneEvent, which hands control to whatever listens for it.
        /// </summary>
        void SM_PlayerFallDone(AnimatorStateInfo info)
        {
            EventsManager.Raise(new LoadNextSceneEvent());
        }

        void SM_FinishedWalking(AnimatorStateInfo info)
        {
        }

        void OnDrawGizmos()
        {
            Vector3 start = transform.position;
            Vector3 end = transform.position + transform.TransformDirection(fallbackPosition);
            Gizmos.DrawLine(start, end);
            Gizmos.DrawSphere(start, 0.1f);
            Gizmos.DrawSphere(end, 0.1f);
        }

    }
}
