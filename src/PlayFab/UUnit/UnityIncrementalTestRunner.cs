/*
 * Runs the UUnit test suite one test per frame. Start gathers test cases and Update advances them;
 * once the suite reports it is finished, the summary is logged and the runner's GameObject is
 * destroyed.
 */
using UnityEngine;

using PlayFab.UUnit;

namespace PlayFab.UUnit
{
    public class UnityIncrementalTestRunner : MonoBehaviour
    {
        private UUnitTestSuite suite = new UUnitTestSuite();

        public UnityIncrementalTestRunner()
        {
        }

        public void Start()
        {
            suite.FindAndAddAllTestCases(typeof(UUnitTestCase));
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public void Update()
        {
            bool finished = suite.RunOneTest();
            if (finished)
            {
                UUnitTestResult results = suite.GetResults();
                Debug.Log(results.Summary());
                // Destroying the GameObject stops further Update calls, so the summary is logged
                // once.
                Object.Destroy(this.gameObject);
            }
        }
    }
}
