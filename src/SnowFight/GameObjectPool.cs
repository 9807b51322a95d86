using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SnowFight
{
    /// <summary>
    /// Reuses short-lived effects: a spawned copy plays where it is put and returns to the pool
    /// after its life time.
    /// </summary>
    public class GameObjectPool : MonoBehaviour
    {
        [SerializeField] private GameObject prefab;
        [SerializeField] private float lifeTime = 1f;

        private readonly Stack<GameObject> pooled = new Stack<GameObject>();

        public GameObject Spawn(Vector3 position)
        {
            GameObject go = pooled.Count > 0 ? pooled.Pop() : Instantiate(prefab, transform);
            go.transform.position = position;
            go.SetActive(true);
            StartCoroutine(ReturnRoutine(go));
            return go;
        }

        private IEnumerator ReturnRoutine(GameObject go)
        {
            yield return new WaitForSeconds(lifeTime);
            go.SetActive(false);
            pooled.Push(go);
        }
    }
}
