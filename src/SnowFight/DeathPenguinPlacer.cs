using System;

using UnityEngine;

namespace SnowFight
{
    public class DeathPenguinPlacer : MonoBehaviour
    {
        #region Variables

        [SerializeField] GameObject deathPenguinPrefab;
        [SerializeField] bool spawnPenguins;
        [SerializeField, Range(2, 10)]  int points = 2;
        [SerializeField] float radius = 1;

        [SerializeField, Range(0, 360)] float offsetAngle;

        #endregion Variables

        #region Initialization

        void Update()
        {
            if (spawnPenguins)
            {
                spawnPenguins = false;
                SpawnDeathPenguins();
            }
        }

        #endregion Initialization

        #region Interfaces


        // Spawns a death penguin on the  maps death location
        public void SpawnDeathPenguins()
        {
            Quaternion angle = Quaternion.AngleAxis(360f / points, Vector3.up);

            // Find a direction vector for the point
            Vector3 rotationVector = Quaternion.AngleAxis(offsetAngle, Vector3.up) * Vector3.forward;

            // Loop over the number of points

            for (int i = 0; i < points; ++i)
            {
                Vector3 spawnPosition = this.transform.position + rotationVector * radius;

                // spawn penguins
                GameObject clone = Instantiate(deathPenguinPrefab, spawnPosition, Quaternion.identity);

                clone.transform.LookAt(this.transform.position);
                clone.transform.SetParent(this.transform);

                rotationVector = angle * rotationVector;
                 
            }
        }
        #endregion
        #region Gizmos

        // Debug shows where the penguins will be placed relative to the object its attached to
        private void OnDrawGizmos()
        {
            Quaternion angle = Quaternion.AngleAxis(360f / points, Vector3.up);

            // Find a direction vector for the point
            Vector3 rotationVector = Quaternion.AngleAxis(offsetAngle, Vector3.up) * Vector3.forward;

            // Loop over the number of points

            for (int i = 0; i < points; i++)
            {
                Vector3 spawnPosition = this.transform.position + rotationVector * radius;
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(spawnPosition, 0.1f);

                rotationVector = angle * rotationVector;
            }

        }

        #endregion Gizmos
    }



}
