/*
 * Samples the object's world position and local rotation at a fixed rate for a limited time, then
 * saves them as JSON in flightRecord.txt under the persistent data path. Start runs as a coroutine
 * that subtracts the actual elapsed time from the remaining budget after each sample. WriteFile is
 * guarded by fileWritten, so the record is written once whether the timer runs out or the object
 * is destroyed first. Only the timer path can load scene 0, because OnDestroy clears the flag
 * before writing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace GliderFlight
{
    public class GliderFlightRecorder : MonoBehaviour
    {
        public class FlightPath
        {
            [SerializeField]
            public List<Vector3> path = new List<Vector3>();

            [SerializeField]
            public List<Quaternion> rotation = new List<Quaternion>();
        }

        [SerializeField]
        private float samplesPerSecond = 5f;

        [SerializeField]
        private float recordTime = 60f;

        FlightPath flightPath = new FlightPath();

        [SerializeField]
        bool loadSceneWhenDone;

        bool fileWritten = false;

        // Use this for initialization
        IEnumerator Start()
        {
            while (recordTime > 0f)
            {
                float startWait = Time.time;
                yield return new WaitForSeconds(1f / samplesPerSecond);

                // The measured wait is subtracted rather than the nominal interval. With 5 samples
                // per second, a 60-second budget gives about 300 samples.
                recordTime -= Time.time - startWait;

                flightPath.path.Add(transform.position);
                flightPath.rotation.Add(transform.localRotation);
            }

            WriteFile();
        }

        void OnDestroy()
        {
            // The record is still written at teardown, but the scene change is left to whatever
            // is tearing this recorder down.
            loadSceneWhenDone = false;
            WriteFile();
        }

        void WriteFile()
        {
            if (fileWritten)
                return;

            // The flag is set before writing, so a later call from OnDestroy after the timer path
            // returns at once.
            fileWritten = true;

            string json = JsonUtility.ToJson(flightPath);
            File.WriteAllText(Application.persistentDataPath + "/flightRecord.txt", json);

            if (loadSceneWhenDone)
            {
                SceneManager.LoadScene(0);
            }
        }
    }
}
