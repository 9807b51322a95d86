using System.Collections.Generic;
using UnityEngine;

namespace SnowFight
{
    /// <summary>
    /// Reuses snowballs: a pooled ball waits inactive under the pool until it is asked for again.
    /// </summary>
    public class SnowballPool : MonoBehaviour
    {
        [SerializeField] private Snowball snowballPrefab;

        private readonly Stack<Snowball> pooled = new Stack<Snowball>();

        public Snowball GetSnowball(Vector3 position)
        {
            Snowball snowball = pooled.Count > 0 ? pooled.Pop() : Instantiate(snowballPrefab);
            snowball.transform.SetParent(null, false);
            snowball.transform.position = position;
            snowball.transform.localScale = snowballPrefab.transform.localScale;
            snowball.gameObject.SetActive(true);
            snowball.Sleep();
            return snowball;
        }

        /// <summary>
        /// Takes a ball back; a sound riding on it (the incoming whoosh) ends with its flight.
        /// </summary>
        public void PoolSnowball(GameObject snowball)
        {
            foreach (AudioSource source in snowball.GetComponentsInChildren<AudioSource>())
            {
                Destroy(source.gameObject);
            }
            snowball.SetActive(false);
            snowball.transform.SetParent(transform, false);
            Snowball ball = snowball.GetComponent<Snowball>();
            if (!pooled.Contains(ball))
            {
                pooled.Push(ball);
            }
        }
    }
}
