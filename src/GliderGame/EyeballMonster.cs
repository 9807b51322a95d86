using System.Collections;
using UnityEngine;

namespace GliderGame
{
    /// <summary>
    /// A hazard that homes in on the glider, turning at most its rotation speed, and dies after its
    /// life time or when the ice-star power clears it.
    /// </summary>
    public class EyeballMonster : MonoBehaviour
    {
        public void Go(GliderFollower target, float rotationDegreesPerSecond, float speed, float lifeTime)
        {
            StartCoroutine(HomeRoutine(target, rotationDegreesPerSecond, speed, lifeTime));
            EventListener.Add<IceThrowingStarEvent>(gameObject, evt => Destroy(gameObject));
        }

        private IEnumerator HomeRoutine(GliderFollower target, float rotationDegreesPerSecond, float speed, float lifeTime)
        {
            for (float t = 0f; t < lifeTime; t += Time.deltaTime)
            {
                if (target != null)
                {
                    Quaternion towards = Quaternion.LookRotation(target.transform.position - transform.position);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, towards, rotationDegreesPerSecond * Time.deltaTime);
                }
                transform.position += transform.forward * speed * Time.deltaTime;
                yield return null;
            }
            Destroy(gameObject);
        }
    }
}
