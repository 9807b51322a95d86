/*
 * Runs the test components in array order, giving each one this runner, and moves on only when a
 * test passes. Each test starts with a one-second default timeout that it may replace. The single
 * timeout coroutine restarts on every SetTimeout call. When it expires, the test fails: an error
 * is logged and the editor pauses.
 */
using UnityEngine;
using System.Collections;

namespace Test {
    public class TestRunner : MonoBehaviour {
        [SerializeField]
        TestBase[] tests = null;

        static bool isTesting = false;
        public static bool IsTesting { get { return isTesting; } }
        int testIndex = -1;

        Coroutine timeoutRoutine;

        void Start() {
            Application.runInBackground = true;
            isTesting = true;
            // Kept across scene loads, so a test that loads a scene keeps the runner and its
            // timeout.
            DontDestroyOnLoad(gameObject);
            RunNextTest();
        }

        void RunNextTest() {
            testIndex++;
            if (testIndex < tests.Length) {
                Debug.Log("Running test " + (testIndex + 1));
                SetTimeout("Default timeout", 1);
                tests[testIndex].Init(this);
                tests[testIndex].Run();
            }
            else {
                if (timeoutRoutine != null)
                    StopCoroutine(timeoutRoutine);
                Debug.Log("All tests finished");
            }
        }

        public void TestPassed() {
            Debug.Log("Test Successful!");
            // Starting the next test also restarts the timeout.
            RunNextTest();
        }

        public void TestFailed(string error) {
            Debug.LogError("Test Failed: " + error);
            // Failure pauses the editor and does not start the next test.
            Debug.Break();
        }

        public void SetTimeout(string error, float time) {
            if (timeoutRoutine != null)
                StopCoroutine(timeoutRoutine);
            timeoutRoutine = StartCoroutine(TimeoutRoutine(error, time));
        }

        IEnumerator TimeoutRoutine(string error, float time) {
            yield return new WaitForSeconds(time);
            TestFailed(error);
        }
    }
}
