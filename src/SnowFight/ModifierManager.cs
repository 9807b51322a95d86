/*
 * Applies modifiers by name. Each child object of this manager whose name equals modifierName has
 * every ModifierBase on it applied to the target.
 */
using UnityEngine;

namespace SnowFight
{
    /// <summary>
    /// Class responsable for enemy modifiers.
    /// </summary>
    public class ModifierManager : SceneSingleton<ModifierManager>
    {
        public void AddModifier(string modifierName, GameObject targetObject)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                // The loop does not stop at the first match. All children with that name apply,
                // and when nothing matches, nothing happens.
                if (transform.GetChild(i).name == modifierName)
                {
                    ModifierBase[] mods = transform.GetChild(i).GetComponents<ModifierBase>();
                    for (int j = 0; j < mods.Length; j++)
                    {
                        mods[j].ApplyModifier(targetObject);
                    }
                }
            }
        }
    }
}
