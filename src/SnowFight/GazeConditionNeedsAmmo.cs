using UnityEngine;

namespace SnowFight
{        // Custom condition which tells the player if they cant shoot
        public class GazeConditionNeedsAmmo : MonoBehaviour, IGazeCondition
        {
            #region Variables
            bool hasAmmo = true;
            #endregion Variables

            #region Initialization 

            private void Awake()
            {
                // Subscribe to events which tell us the ammo
                EventListener.Add<PlayerAmmoSetEvent>(gameObject, HandlePlayerAmmoSet);

            }
            #endregion Initialization
            #region Interface 

            private void HandlePlayerAmmoSet(PlayerAmmoSetEvent evt)
            {
                hasAmmo = (evt.newValue == 0) ? false : true;
            }

		public bool CanGazeAt()
		{
			return hasAmmo;
		}
		#endregion Interface
	}
}
