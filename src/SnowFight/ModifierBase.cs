/*
 * Base for enemy modifiers. The default ApplyModifier does nothing, and subclasses override it.
 */
using UnityEngine;

namespace SnowFight
{
    public class ModifierBase : MonoBehaviour
    {
        public virtual void ApplyModifier(GameObject target)
        {

        }
    }
}
