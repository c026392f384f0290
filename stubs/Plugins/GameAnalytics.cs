// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK, an analytics service, not available here):
// it counts as initialised from the start (nothing in the game calls its Initialize), and the
// progression events are recorded and printed to the console instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static bool _hasInitializeBeenCalled = true;
        public static Setup.Settings SettingsGA = new Setup.Settings();

        /// <summary>Not a Unity API: the progression events sent since the launch, for the tests.</summary>
        public static readonly List<(GAProgressionStatus status, string progression01, string progression02)> progressionEvents =
            new List<(GAProgressionStatus, string, string)>();

        static GameAnalytics()
        {
            EngineLoop.onReset += () =>
            {
                _hasInitializeBeenCalled = true;
                SettingsGA = new Setup.Settings();
                progressionEvents.Clear();
            };
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            progressionEvents.Add((progressionStatus, progression01, progression02));
            Debug.Log("[GameAnalytics] progression " + progressionStatus + " " + progression01 + ":" + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            progressionEvents.Add((progressionStatus, progression01, progression02));
            Debug.Log("[GameAnalytics] progression " + progressionStatus + " " + progression01 + ":" + progression02 + " score " + score);
        }
    }
}

namespace GameAnalyticsSDK.Setup
{
    public class Settings
    {
        public List<string> CustomDimensions01 = new List<string>();
    }
}
