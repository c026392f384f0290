/*
 * A ScriptableObject singleton that sorts the A/B test GlobalBool assets into running, validated,
 * canceled and other lists. INIT_AT_START sets running tests off, validated tests on and canceled
 * tests off, in that order. It then sets enableABTest to false, so it always takes the early
 * return. Cohort questions go to the debug forced-cohort asset or to AAAnalytics, and test names
 * are given out in two spellings, one for GameAnalytics and one for CyveBex.
 */
using CyveBexSdk.Internal;
using TalroDor.Internal.Settings;
using GameAnalyticsSDK;
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal.Settings.Editor;

namespace TalroDor.Internal.ABTests
{
    [CreateAssetMenu]
    public class AAABTests : SOSingleton<AAABTests>
    {
        /// <summary>
        /// INIT_AT_START sets this to false just before testing it.
        /// </summary>
        private bool enableABTest = false;
        [System.NonSerialized] public bool forceCohortInEditor = false;
        [SerializeField] private AADebugForcedCohort debugForcedCohort;
        [SerializeField] private GlobalBool[] RunningABTests;
        [SerializeField] private GlobalBool[] ToDisableIfContreABTest;
        [SerializeField] private GlobalBool[] ValidatedABTests;
        [SerializeField] private GlobalBool[] CanceledABTests;
        [SerializeField] private GlobalBool[] notUsed;
        [SerializeField] private List<RunningAbtestClass> allABTests;
        private DalmevanSettings settings;

        private List<string> GameAnalyticsCustomDimension01 => GameAnalytics.SettingsGA.CustomDimensions01;

        /// <summary>
        /// This string will need to replace any " " in the name to be correct. 
        /// </summary>
        public List<string> _RunningABTestsForGA
        {
            // Spaces become underscores, so a test asset named "Cam Far" is reported as "Cam_Far".
            get
            {
                List<string> l = new List<string>();
                foreach (var item in RunningABTests)
                {
                    l.Add(item.name.Replace(" ", "_"));
                }

                return l;
            }
        }

        /// <summary>
        /// This string will not need to replace any " " in the name.
        /// </summary>
        public List<string> _RunningABTestsForCyveBex
        {
            get
            {
                List<string> l = new List<string>();
                foreach (var item in RunningABTests)
                {
                    l.Add(item.name);
                }

                return l;
            }
        }

        public GlobalString currentCohort;
        /// <summary>
        /// Publishes this asset as the singleton instance.
        /// </summary>
        public override void INIT()
        {
            _instance = this;
        }

        public bool IsDebugCohort()
        {
            return debugForcedCohort.IsDebugCohort();
        }

        public string GetCohort()
        {
            return debugForcedCohort.GetCohort();
        }

        /// <summary>
        /// Updates the local forced cohort first, then reports the same cohort to CyveBex.
        /// </summary>
        public void UpdateForceCohort(string cohort)
        {
            debugForcedCohort.UpdateForceCohort(cohort);
            CyveBex.SetPlayerCohort(cohort);
        }

        public GlobalBool[] GetRunningAbTest()
        {
            return RunningABTests;
        }

        public GlobalBool[] GetToDisableIfContreABTest()
        {
            return ToDisableIfContreABTest;
        }

        /// <summary>
        /// Linear search by exact asset name through allABTests; returns null when no entry
        /// matches.
        /// </summary>
        private GlobalBool GetGlobalBool(string Name)
        {
            foreach (var item in allABTests)
            {
                if (item.cond.name == Name) return item.cond;
            }

            return null;
        }

        /// <summary>
        /// Pairs a GlobalBool with a display alpha. The constructor picks 1 or 0.5 and then always
        /// sets 1, and GetColorSO also sets alpha to 1.
        /// </summary>
        public class RunningAbtestClass
        {
            public GlobalBool cond;
            private float alpha = 1;
            string _info => cond.textInfo;
            public RunningAbtestClass(GlobalBool cond, bool isInRunningAbTest)
            {
                this.cond = cond;
                if (isInRunningAbTest) alpha = 1;
                else alpha = 0.5f;
                alpha = 1;
            }

            private Color GetColorSO()
            {
                Color color = Color.green;
                // Green when the test's value is on, gray when it is off.
                color = cond.value ? Color.green : Color.gray;
                alpha = 1f;
                color.a = alpha;
                return color;
            }
        }

        public void INIT_AT_START()
        {
            // Loaded once from Resources by name and cached for later calls.
            if (settings == null)
            {
                settings = Resources.Load<DalmevanSettings>("DalmevanSettings");
            }

            // Order matters: an asset in both the validated and canceled lists ends false, because
            // the canceled loop runs last.
            foreach (var item in RunningABTests)
            {
                item.value = false;
            }

            foreach (var item in ValidatedABTests)
            {
                item.value = true;
            }

            foreach (var item in CanceledABTests)
            {
                item.value = false;
            }

            enableABTest = false;

            if (!enableABTest)
            {
                // With testing off, every running test is forced off again before returning, so
                // later lists cannot turn one back on.
                for (int i = 0; i < RunningABTests.Length; i++)
                {
                    RunningABTests[i].value = false;
                }
                return;
            }

            for (int i = 0; i < RunningABTests.Length; i++)
            {
                string name = RunningABTests[i].name;
                GlobalBool b = GetGlobalBool(name);
                if (b)
                {
                    b.value = false;
                }
            }
        }

        /// <summary>
        /// True when the player's test group equals s, or when a validated test asset is named
        /// exactly s.
        /// </summary>
        public bool IsAbTestCohortOrIsValidated(string s)
        {
            return ABTestCohort() == s || IsABTestValidated(s);
        }

        public string ABTestCohort()
        {
            return AAAnalytics.GetPlayerTestGroup();
        }

        public bool IsABTestValidated(string s)
        {
            // Exact, case-sensitive name match against the validated assets.
            for (int i = 0; i < ValidatedABTests.Length; i++)
            {
                if (ValidatedABTests[i].name == s) return true;
            }

            return false;
        }

    }
}
