/*
 * Holds spawn setup for a level: enemy prefabs keyed by string id, plus prefabs for spawn points,
 * paths and items. PlaceThrowerUtils walks every thrower spawn point under this object and each
 * Curvy spline under it. It makes sure the last child of each spline has a
 * ThrowerPenguinSnowballUtil, then recalculates it. It logs how many utils were added and how many
 * were updated.
 */
namespace SnowFight
{
    using Google.GData.Spreadsheets;
    using System;
    using UnityEngine;

    /// <summary>
    /// Pairs a string id with an enemy prefab for lookup. It is serializable so arrays of it can be
    /// edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class EnemyPrefab
    {
        [SerializeField]
        public string prefabID;

        [SerializeField]
        public GameObject prefabObject;

        public EnemyPrefab(string id, GameObject obj)
        {
            prefabID = id;
            prefabObject = obj;
        }
    }

    public class LoadSpawnerData : MonoBehaviour
    {
        [SerializeField]
        public string spreadsheetID;

        private SpawnData[] availableSpawnPoints;
        private SpreadsheetsService service;
        private SpreadsheetEntry sheet;

        [SerializeField]
        public EnemyPrefab[] enemyPrefabs;

        [SerializeField]
        public GameObject throwerSpawnPrefab;

        [SerializeField]
        public GameObject advancerSpawnPrefab;

        [SerializeField]
        public GameObject throwerPathPrefab;

        [SerializeField]
        public GameObject itemSpawnPrefab;

        [SerializeField]
        public bool reloadOnPlay = true;

        [SerializeField]
        public float speedCalc = 1;

        [SerializeField]
        public int sheetNumber = 1;

        private void Awake()
        {
        }

        public void ReloadData()
        {
        }

        public void PlaceThrowerUtils()
        {
            int added = 0;
            int updated = 0;

            // GetComponentsInChildren without includeInactive skips inactive objects, so spawn
            // points or splines that are switched off are not processed.
            ThrowerSpawnPoint[] throwerSpawnPoints = GetComponentsInChildren<ThrowerSpawnPoint>();
            foreach (ThrowerSpawnPoint point in throwerSpawnPoints)
            {
                FluffyUnderware.Curvy.CurvySpline[] paths = point.GetComponentsInChildren<FluffyUnderware.Curvy.CurvySpline>();
                foreach(FluffyUnderware.Curvy.CurvySpline path in paths)
                {
                    // Splines with no children are skipped, because GetChild on an empty transform
                    // would fail.
                    if(path.transform.childCount > 0)
                    {
                        // Takes the last child. For example, with 3 children it takes index 2.
                        Transform child = path.transform.GetChild(path.transform.childCount - 1);
                        ThrowerPenguinSnowballUtil util = child.GetComponent<ThrowerPenguinSnowballUtil>();
                        if (util == null)
                        {
                            util = child.gameObject.AddComponent<ThrowerPenguinSnowballUtil>();
                            added += 1;
                        }
                        else
                        {
                            updated += 1;
                        }
                        // Runs for both new and existing utils, so rerunning the method refreshes
                        // every util.
                        util.Recalculate();
                    }
                }
                
            }
            Debug.Log("" + added + " Thrower Utils added");
            Debug.Log("" + updated + " Thrower Utils updated");
        }

        /// <summary>
        /// Searches linearly and returns the first entry whose name matches exactly, or null when
        /// none does.
        /// </summary>
        private SpawnData GetSpawnByName(string name)
        {
            foreach (SpawnData item in availableSpawnPoints)
            {
                if (item.name == name)
                    return item;
            }
            return null;
        }
    }
}
