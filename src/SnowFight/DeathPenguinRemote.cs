using UnityEngine;

namespace SnowFight
{
    public class DeathPenguinRemote : MonoBehaviour
    {
        #region Variables
        [SerializeField] DeathPenguinPlacer penguinPlacer; // the object we are linked to   
        #endregion Variables

        #region Initialization
        private void Awake()
        {
            // If we cant find the placer object self destruct
            if (penguinPlacer == null)
            {
                Debug.LogError("penguinPlacer field in DeathPenguinRemote is null");
                Destroy(this);
            }
        }
        #endregion Initialization

        #region Interfaces
        // Spawn death penguins
        public void AE_SpawnDeathPenguins()
        {
            if (penguinPlacer.enabled)
            {
                penguinPlacer.SpawnDeathPenguins();
            }
        }
        #endregion Interfaces
    }
}
