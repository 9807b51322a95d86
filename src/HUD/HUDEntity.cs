/*
 * Groups every HUDBase under this object, inactive ones included, by the Animator hash of its
 * string id, and forwards values to each group. Awake builds the table and injects itself into
 * each element, so elements such as HUDSmoothValue can push values back through UpdateValue. The
 * string overloads hash the same way, so string and int calls reach the same group.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HUD
{
    public class HUDEntity : MonoBehaviour
    {

        private Dictionary<int, List<HUDBase>> hudElements = new Dictionary<int, List<HUDBase>>();

        void Awake()
        {
            HUDBase[] elements = GetComponentsInChildren<HUDBase>(includeInactive: true);

            for (int i = 0; i < elements.Length; i++)
            {
                HUDBase element = elements[i];

                element.InjectEntity(this);

                string key = element.StringID;
                int intKey = Animator.StringToHash(key);

                // Elements with the same id share one list, and all of them receive the same
                // value.
                if (this.hudElements.ContainsKey(intKey) == false) {
                    this.hudElements.Add(intKey, new List<HUDBase>());
                }

                this.hudElements[intKey].Add(element);
            }
        }

        public void UpdateValue(string stringId, float value)
        {
            this.UpdateValue(Animator.StringToHash(stringId), value);
        }

        public void UpdateValue(int intId, float value)
        {
            // A value for an id that has no elements is dropped.
            if (this.hudElements.ContainsKey(intId) == false) {
                return;
            }

            List<HUDBase> toUpdate = this.hudElements[intId];

            for (int i = 0; i < toUpdate.Count; i++)
            {
                toUpdate[i].UpdateValue(value);
            }
        }

        public List<HUDBase> GetHudEntity(string stringId)
        {
            return GetHudEntity(Animator.StringToHash(stringId));
        }
        public List<HUDBase> GetHudEntity(int intId)
        {
            // An unknown id gives null rather than an empty list.
            if (this.hudElements.ContainsKey(intId) == false)
            {
                return null;
            }

            return hudElements[intId];
        }

        public int StringKeyToInt(string key) {
            return Animator.StringToHash(key);
        }
    }
}
