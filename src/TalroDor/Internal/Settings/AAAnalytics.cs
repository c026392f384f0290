/*
 * Tracks play sessions for analytics: it keeps a per-install GUID and a game counter in
 * PlayerPrefs, and sends start and finish progression events to GameAnalytics, Unity Analytics and
 * CyveBex. The component exposes itself through the static instance in Start, and DOStart must run
 * before anything reads UNIQUEID. OnGameStarted increments gameCount and sets HasGameStarted.
 * OnGameFinished reads that same count, clears the flag and passes the count and the result to
 * OnGamePlayed subscribers. Every GameAnalytics call checks _hasInitializeBeenCalled first and
 * logs a warning instead of sending when it is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Analytics;

namespace TalroDor.Internal.Settings
{
    public class AAAnalytics : MonoBehaviour
    {
        /// <summary>
        /// Milestones are checked against gameCount by exact match in OnGameFinished, so the 10th
        /// game logs a message but the 11th does not.
        /// </summary>
        static readonly int[] GameCountsToTrackOnTenjin = new[] { 2, 10, 100, 1000 };

        /// <summary>
        /// Stays empty until CreateUniqueID has run.
        /// </summary>
        public static string UNIQUEID = "";
        /// <summary>
        /// Null until this component's Start has run.
        /// </summary>
        public static AAAnalytics instance;

        public const string PlayerPrefAbTestGroup = "ABCohort";
        public const string PlayerPrefFirstInstallDateTime = "FirstInstallDateTime";
        public const string PlayerPrefLastRetentionDayTracked = "LastRetentionDayTracked";
        const int MaxRetentionDayToRecord = 30;

        bool _firstTimeUser;
        public RemoteConfig remoteConfig;
        /// <summary>
        /// Both properties look up the SOSingleton instance on every access instead of caching it,
        /// so they return whatever _instance holds at that moment.
        /// </summary>
        AASauceSettings settings => SOSingleton<AASauceSettings>.instance;
        AAABTests abTests => SOSingleton<AAABTests>.instance;

        const string TAG = "AAAnalytics";

        const string PrefsLaunchCount = "AASauce_AppLaunchCount";
        const string PrefsHighScore = "AASauce_HighScore";
        static bool _forcedMixpanelInit = false;

        void Start()
        {
            instance = this;
        }


        static string[] _runningAbTests;

        /// <summary>
        /// Delegates to CyveBex; the ForceABTestGroup field is not consulted here.
        /// </summary>
        public static string GetPlayerTestGroup()
        {
            return CyveBex.GetPlayerCohort();
        }

        /// <summary>
        /// The ID is created before the coroutine starts; CODOStart only waits one frame.
        /// </summary>
        public void DOStart()
        {
            CreateUniqueID();
            InitializeFirebaseComponents();
            StartCoroutine(CODOStart());
        }

        IEnumerator CODOStart()
        {
            yield return null;
        }


        void InitializeFirebaseComponents()
        {
        }


        /// <summary>
        /// True only when the stored launch count is exactly 1; a missing key reads as 0 and gives
        /// false.
        /// </summary>
        public static bool IsFirstTimeAppLaunched()
        {
            return PlayerPrefs.GetInt(PrefsLaunchCount, 0) == 1;
        }

        #region UNIQUE ID

        /// <summary>
        /// Reuses the stored "UNIQUE_ID" if there is one. Otherwise it makes a new GUID and calls
        /// PlayerPrefs.Save at once so the ID survives an abrupt quit. In both cases UNIQUEID is
        /// set, and after the first run every call returns the same ID.
        /// </summary>
        public static void CreateUniqueID()
        {
            string idPrefs;
            if (PlayerPrefs.HasKey("UNIQUE_ID"))
            {
                print("NOT FIRST TIME APP LAUNCHED ==> GET UNIQUE IDENTIFIER");
                idPrefs = PlayerPrefs.GetString("UNIQUE_ID");
                print("UNIQUE ID = " + idPrefs);
                UNIQUEID = idPrefs;
            }
            else
            {
                print("FIRST TIME APP LAUNCHED ==> CREATE UNIQUE IDENTIFIER");
                string id = Guid.NewGuid().ToString();
                print("UNIQUE ID = " + id);
                PlayerPrefs.SetString("UNIQUE_ID", id);
                PlayerPrefs.Save();
                UNIQUEID = id;
            }
        }

        #endregion

        /// <summary>
        /// Sends a Unity Analytics custom event with the current game and the clicked game as its
        /// two properties.
        /// </summary>
        public static void OnClickedCrossPromo(string thisGame, string gameClicked)
        {
            Dictionary<string, object> eventProperties = new Dictionary<string, object>();
            eventProperties["thisGame"] = thisGame;
            eventProperties["gameClicked"] = gameClicked;

            Analytics.CustomEvent("Cross Promo - OnClicked", eventProperties);
        }

        public static void OnShowCrossPromo(string thisGame, string gameShowed)
        {
            Dictionary<string, object> eventProperties = new Dictionary<string, object>();
            eventProperties["thisGame"] = thisGame;
            eventProperties["gameShowed"] = gameShowed;

            Analytics.CustomEvent("Cross Promo - OnShow", eventProperties);
        }

        /// <summary>
        /// The getter rereads PlayerPrefs every time and overwrites _gameCount. The setter writes
        /// without calling Save, so gameCount++ turns a stored 4 into 5.
        /// </summary>
        public int gameCount
        {
            get
            {
                _gameCount = PlayerPrefs.GetInt(GAME_COUNT, 0);
                return _gameCount;
            }
            set
            {
                _gameCount = value;
                PlayerPrefs.SetInt(GAME_COUNT, value);
            }
        }

        /// <summary>
        /// When abTests reports a debug cohort, the serialized field is replaced by that cohort and
        /// returned; otherwise the serialized value is returned as it is. Every read logs a line.
        /// </summary>
        public string ForceABTestGroup
        {
            get
            {
                if (abTests.IsDebugCohort())
                {
                    print("AAAnalytics - settings.runningAbTests.debugForcedCohort.IsDebugCohort = true");
                    _ForceABTestGroup = abTests.GetCohort();
                }
                else
                    print("AAAnalytics - settings.runningAbTests.debugForcedCohort.IsDebugCohort = false");

                return _ForceABTestGroup;
            }
        }

        [Tooltip("One of the game test groups you set up as a Custom Dimension 01 in GameAnalytics.")]
        [SerializeField] string
            _ForceABTestGroup;

        //Instance Level GAME COUNT
        public int _gameCount;

        public const string GAME_COUNT = "GAME_COUNT"; //Key for save game count
        public const string GAME_START = "Game Start"; //EVENT NAME

        /// <summary>
        /// Set to true by OnGameStarted and back to false near the end of OnGameFinished.
        /// </summary>
        static bool HasGameStarted { get; set; }

        /// <summary>
        /// The steps run in this order: CyveBex is notified, the flag is set, the count is
        /// incremented, the GameAnalytics Start event is sent with the level padded to five digits
        /// (level 7 becomes "00007"), and then the "Game Start" custom event is flushed.
        /// </summary>
        public void OnGameStarted(int currentLevel)
        {
            CyveBex.OnGameStarted();

            HasGameStarted = true;

            gameCount++;

            if (GameAnalytics._hasInitializeBeenCalled)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, Application.version,
                    currentLevel.ToString("00000"));
            }
            else
            {
                Debug.LogWarning("GA is not init");
            }

            AALog.Log(TAG, "OnGameStarted - game count = " + gameCount);

            Dictionary<string, object> eventProperties = new Dictionary<string, object>();
            Analytics.CustomEvent(AAAnalytics.GAME_START, eventProperties);
            Analytics.FlushEvents();
        }


        /// <summary>
        /// Called at the end of OnGameFinished with the current gameCount and levelComplete; it is
        /// null-checked because it has no subscribers by default.
        /// </summary>
        public static Action<int, bool> OnGamePlayed;

        /// <summary>
        /// The high score is kept as a float and replaced only by a strictly greater score: with
        /// 120 stored, a score of 150 saves 150 and a score of 120 changes nothing.
        /// </summary>
        public void OnGameFinished(int currentLevel, bool levelComplete, int score,
            Dictionary<string, object> eventProperties = null)
        {
            float highest = PlayerPrefs.GetFloat(PrefsHighScore, 0);
            if (score > highest)
            {
                PlayerPrefs.SetFloat(PrefsHighScore, score);
            }

            AALog.Log(TAG, "Sending progression event OnGameFinished - levelComplete? " + levelComplete +
                           " to Game Analytics - Application.version " + Application.version + " currentLevel = " +
                           currentLevel.ToString("00000") + " - score = " + score);

            if (levelComplete)
            {
                // A negative score is never forwarded: CyveBex gets 0 and GameAnalytics gets
                // the event without a score.
                if (score >= 0)
                {
                    CyveBex.OnGameFinished(levelComplete, score);

                    if (GameAnalytics._hasInitializeBeenCalled)
                    {
                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, Application.version,
                            currentLevel.ToString("00000"), score);
                    }
                    else
                    {
                        Debug.LogWarning("GA is not init");
                    }
                }
                else
                {
                    CyveBex.OnGameFinished(levelComplete, 0);

                    if (GameAnalytics._hasInitializeBeenCalled)
                    {
                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, Application.version,
                            currentLevel.ToString("00000"));
                    }
                    else
                    {
                        Debug.LogWarning("GA is not init");
                    }
                }
            }
            else
            {
                // On failure CyveBex is not told; only GameAnalytics receives the Fail event.
                if (score >= 0)
                {
                    if (GameAnalytics._hasInitializeBeenCalled)
                    {
                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, Application.version,
                            currentLevel.ToString("00000"), score);
                    }
                    else
                    {
                        Debug.LogWarning("GA is not init");
                    }
                }
                else
                {
                    if (GameAnalytics._hasInitializeBeenCalled)
                    {
                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, Application.version,
                            currentLevel.ToString("00000"));
                    }
                    else
                    {
                        Debug.LogWarning("GA is not init");
                    }
                }
            }

            // Sends the same "Game Start" event name as OnGameStarted, with empty properties, and
            // then flushes the queue.
            Dictionary<string, object> eventPropertiesFlush = new Dictionary<string, object>();
            Analytics.CustomEvent(AAAnalytics.GAME_START, eventPropertiesFlush);
            Analytics.FlushEvents();

            // Uses the count as it stands after this game's OnGameStarted increment; a match only
            // writes a log line.
            if (Array.IndexOf(GameCountsToTrackOnTenjin, gameCount) > -1)
            {
                AALog.Log(TAG, "Sending " + gameCount + "_games_played event to Tenjin.");
            }

            // The flag is cleared before subscribers are invoked.
            HasGameStarted = false;
            if (OnGamePlayed != null)
            {
                OnGamePlayed.Invoke(gameCount, levelComplete);
            }
        }
    }
}
