/*
 * Base for tests. The runner calls Init, then Run. Subclasses report results or extend the
 * deadline through helpers that forward to the runner.
 */
using UnityEngine;

namespace Test {
    public class TestBase : MonoBehaviour {
        protected TestRunner testRunner;

        public void Init(TestRunner runner) {
            testRunner = runner;
        }

        public virtual void Run() { }

        protected void TestPassed() {
            testRunner.TestPassed();
        }

        protected void TestFailed(string error) {
            // Stops this test's own coroutines, so none keeps running after the failure.
            StopAllCoroutines();
            testRunner.TestFailed(error);
        }

        protected void SetTimeout(string error, float time) {
            testRunner.SetTimeout(error, time);
        }
    }
}
