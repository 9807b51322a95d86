/*
 * Base HUD element that carries the string id HUDEntity groups it by, receives that entity, and
 * ignores values unless a subclass overrides UpdateValue.
 */
using UnityEngine;

namespace HUD
{
	public class HUDBase : MonoBehaviour
	{
        [SerializeField]
        protected string stringId;
		protected HUDEntity hudEntity;

		public string StringID
		{
			get { return stringId; }
		}

		public void InjectEntity(HUDEntity hudEntity)
		{
			this.hudEntity = hudEntity;
		}

		public virtual void UpdateValue(float newValue)
		{
		}
	}
}
