/*
 * Forces this object's collider into trigger mode on wake, then destroys the object when anything
 * enters it.
 */
using UnityEngine;

namespace GliderGame
{
    public class TriggerPickup : MonoBehaviour
    {
        void Awake()
        {
            Collider col = GetComponent<Collider>();
            col.isTrigger = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            Destroy(gameObject);
        }
    }
}
