/*
 * Registers this object's AAABTests asset as the shared SOSingleton instance unless one is already
 * set. When UpdateCohort runs, it stores the player's test group, appends it to the GameObject's
 * name, resets GameAnalytics custom dimension 01 to an empty list and starts the tests through
 * Setup. Members are virtual so subclasses can override them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal
{
    public class ABTestHandlerInterface : MonoBehaviour
    {
        [SerializeField] private protected AAGameEvent OnABTestInitialized;
        [SerializeField] private TalroDor.Internal.ABTests.AAABTests _AAABTests;

        public GlobalString COHORT;
        virtual public void Awake()
        {
            if (!SOSingleton<TalroDor.Internal.ABTests.AAABTests>._instance)
            {
                SOSingleton<TalroDor.Internal.ABTests.AAABTests>._instance = _AAABTests;
            }
        }
        
        virtual public void Start()
        {
        }

        virtual public void UpdateCohort()
        {
            COHORT.value = AAAnalytics.GetPlayerTestGroup();
            
            name = name + " " + (string)COHORT;
            
            GameAnalyticsSDK.GameAnalytics.SettingsGA.CustomDimensions01 = new List<string>();
            
            Setup();
        }

        virtual public void Setup()
        {
            _AAABTests.INIT_AT_START();
        }

        IEnumerator WaitForGAInitialized()
        {
            // Yields one frame at a time until GameAnalytics reports that initialization has been
            // called.
            while (!GameAnalyticsSDK.GameAnalytics._hasInitializeBeenCalled)
            {
                yield return null;
            }
        }
    }
}
