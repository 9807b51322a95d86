/*
 * Holds a short and a long text description for a modifier, both set in the inspector.
 */
using UnityEngine;

namespace SnowFight
{
    public class ModifierDescription : MonoBehaviour
    {
        [SerializeField]
        public string quickDescription;

        [SerializeField]
        public string longDescription;
    }
}
