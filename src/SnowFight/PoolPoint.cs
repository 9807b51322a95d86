/*
 * Parks objects handed to it and releases them once more than capacity are held. In normal mode it
 * releases the oldest one at a time; in flush mode it releases all of them, spaced by
 * flushInterval. Objects are stopped and restarted through the SM_Stop and SM_Go messages, which
 * they must handle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SnowFight
{
    public class PoolPoint : MonoBehaviour
    {
        [SerializeField]
        private int capacity;

        [SerializeField]
        private bool flush;

        [SerializeField]
        private float flushInterval;

        List<GameObject> pooledItems;

        /// <summary>
        /// True while FlushRoutine runs, so overflow during a flush does not start a second flush.
        /// </summary>
        bool flushing;
        void Awake()
        {
            pooledItems = new List<GameObject>();
        }

        void OnDisable()
        {
            // Deactivation stops a running flush, so the next overflow may start a new one.
            flushing = false;
        }

        public void PoolMe(GameObject go)
        {
            go.SendMessage("SM_Stop");
            pooledItems.Add(go);
            if (pooledItems.Count > capacity)
            {
                AtCapacity();
            }
        }

        /// <summary>
        /// With capacity 2 in normal mode, pooling a third object releases the first one.
        /// </summary>
        void AtCapacity()
        {
            if (!flush)
            {
                var go = pooledItems[0];
                pooledItems.RemoveAt(0);
                go.SendMessage("SM_Go");
            }
            else
            {
                if (!flushing)
                {
                    StartCoroutine(FlushRoutine());
                }
            }
        }

        System.Collections.IEnumerator FlushRoutine()
        {
            flushing = true;
            // Objects pooled during a flush are also released, because the count is rechecked at
            // each step.
            while (pooledItems.Count > 0)
            {
                var go = pooledItems[0];
                pooledItems.RemoveAt(0);
                go.SendMessage("SM_Go");
                yield return new WaitForSeconds(flushInterval);
            }
            flushing = false;
        }
    }
}
