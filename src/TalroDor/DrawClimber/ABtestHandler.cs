/*
 * Holds the game's A/B test switches for one session and survives scene loads. Each switch is a
 * read-only property. Some return a fixed value, and the rest read a serialized GlobalBool asset
 * live, so a change to an asset shows at once. Setup records the cohort, runs the base setup, sets
 * the upgrade panel's availability, turns on the two flags that the combined camera-and-door test
 * implies, and then raises OnABTestInitialized. The static instance and isInit are published only
 * two frames after Start, so code that reads them earlier sees null and false.
 */
using TalroDor.Internal.Settings;
using TalroDor.Internal;
using GameAnalyticsSDK;
using System;
using UnityEngine;
using CyveBexSdk.Internal.State;
using TalroDor.Internal.ABTests;
using System.Collections;
using CyveBexSdk.Internal;

namespace TalroDor.DrawClimber
{
    public class ABTestHandler : ABTestHandlerInterface
    {
        /// <summary>
        /// Setup sets its AVAILABLE_SOON flag from NEW_UI_UPGRADE.
        /// </summary>
        [SerializeField] IncrementalPanelConfig incrementalPanelConfigINK; //use in display page UI upgrade hardcoded

        public string currentCohort;

        /// <summary>
        /// Static and shared by every handler; becomes true in COStart together with instance.
        /// </summary>
        [NonSerialized]
        public static bool isInit = false;
        #region GlobalBool
        /// <summary>
        /// The serialized GlobalBool assets behind the flag properties below; each property returns
        /// the asset's current value rather than a copy made at startup.
        /// </summary>
        [SerializeField] IGlobalVariables _globalVariables;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_130_SmileyOpponent;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_130_KEY_CHESTTOOM_FREQ;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_130_FOV_BIGGER;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_RV_SKIP_LEVEL;
        [SerializeField] TalroDor.Internal.GlobalBool _CONTRE_ABTEST;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_ARMS_FOR_OPPONENT;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_NEW_LEVEL_BONUS;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_DEFEAT_FASTER;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_DRAWING_OBSTACLE;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_RV_START;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_START_MINIGAME;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_NEW_UI_UPGRADE;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_150_TIKTOK_SHARING_iOS;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_160_CAM_FARTHER;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_160_DRAWING_DOOR_2;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_160_SHOP_PRICES;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_160_FS_UPGRADE;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_160_END_LEVEL_PROGRESSION;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_160_USE_SOUNDS;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_160_CAMFAR_DRAWDOOR;
        [SerializeField] TalroDor.Internal.GlobalBool _ABT_160_LEVEL_VAR_2;
        #endregion

        #region ABTest_3rd Progression Monetization

        /// <summary>
        /// These three progression flags are constants: only FLIPMAN is on.
        /// </summary>
        public static bool ABT3_MONET_FUNRACE
        {
            get
            {
                return false;
            }
        }

        public static bool ABT3_MONET_FLIPMAN
        {
            get
            {
                return true;
            }
        }

        public static bool ABT3_MONET_TRAINTAXI
        {
            get
            {
                return false;
            }
        }

        #endregion ABTest_3rd Progression Monetization

        #region ABTest_2nd_Portion Ideas

        [HideInInspector]
        public bool newPortionFeature => false;

        [HideInInspector]
        public bool iAWaitForPlayer => false;

        [HideInInspector]
        public bool testingMeta => false;

        [HideInInspector]
        public bool QUESTS => true;
        #endregion

#pragma warning disable 414

        [HideInInspector]
        public bool BOOST_AT_START_RV => false;

        /// <summary>
        /// Reads the list from the AAABTests singleton again on every access.
        /// </summary>
        [SerializeField]
        TalroDor.Internal.GlobalBool[] CONTREABTEST_LIST_TO_DISABLE => SOSingleton<AAABTests>.instance.GetToDisableIfContreABTest();

#pragma warning restore 414

        [HideInInspector]
        public bool ENDGAME_CHEST => false;
        [HideInInspector]
        public bool ENDGAME_JUMP => true;
        [HideInInspector]
        public bool ENDGAME_PODIUM => false;
        [HideInInspector]
        public bool ENDGAME_ALL => false;
        /// <summary>
        /// From here each flag either forwards to its GlobalBool asset or returns a fixed value;
        /// the fixed ones cannot be changed from the inspector.
        /// </summary>
        [HideInInspector]
        public bool SmileyOpponent => _ABT_130_SmileyOpponent.value;
        [HideInInspector]
        public bool KEY_CHESTTOOM_FREQ => _ABT_130_KEY_CHESTTOOM_FREQ.value;
        [HideInInspector]
        public bool FOV_BIGGER => _ABT_130_FOV_BIGGER.value;
        [HideInInspector]
        public bool BETTER_ONBOARDING => false;
        [HideInInspector]
        public bool SkinsGameplay_HELICO => false;
        [HideInInspector]
        public bool SkinsGameplay_ROBOT => false;
        [HideInInspector]
        public bool INCREMENTALINK => false;
        [HideInInspector]
        public bool RV_SKIP_LEVEL => _ABT_150_RV_SKIP_LEVEL.value;
        [HideInInspector]
        public bool UI_LEVEL_MANAGER => false;
        [HideInInspector]
        public bool UI_TEMPORARY_EVENTS => false;
        [HideInInspector]
        public bool ARMS_FOR_OPPONENT => _ABT_150_ARMS_FOR_OPPONENT.value;
        [HideInInspector]
        public bool NEW_LEVEL_BONUS => _ABT_150_NEW_LEVEL_BONUS.value;
        [HideInInspector]
        public bool DEFEAT_FASTER => _ABT_150_DEFEAT_FASTER.value;
        [HideInInspector]
        public bool DRAWING_OBSTACLE => _ABT_150_DRAWING_OBSTACLE.value;
        [HideInInspector]
        public bool RV_START => _ABT_150_RV_START.value;
        [HideInInspector]
        public bool START_MINIGAME => _ABT_150_START_MINIGAME.value;
        [HideInInspector]
        public bool NEW_UI_UPGRADE => _ABT_150_NEW_UI_UPGRADE.value;
        [HideInInspector]
        public bool TIKTOK_SHARING_iOS => _ABT_150_TIKTOK_SHARING_iOS.value;
        [HideInInspector]
        public bool CAM_FARTHER => _ABT_160_CAM_FARTHER.value;
        [HideInInspector]
        public bool DRAWING_DOOR_2 => _ABT_160_DRAWING_DOOR_2.value;
        [HideInInspector]
        public bool SHOP_PRICES => _ABT_160_SHOP_PRICES.value;
        [HideInInspector]
        public bool FS_UPGRADE => _ABT_160_FS_UPGRADE.value;
        [HideInInspector]
        public bool END_LEVEL_PROGRESSION => _ABT_160_END_LEVEL_PROGRESSION.value;
        [HideInInspector]
        public bool USE_SOUNDS => _ABT_160_USE_SOUNDS.value;
        /// <summary>
        /// When true, Setup also forces CAM_FARTHER and DRAWING_DOOR_2 on by writing their assets.
        /// </summary>
        [HideInInspector]
        public bool CAMFAR_DRAWDOOR => _ABT_160_CAMFAR_DRAWDOOR.value;
        [HideInInspector]
        public bool LEVEL_VAR_2 => _ABT_160_LEVEL_VAR_2.value;

        /// <summary>
        /// Stays null until COStart has waited its two frames.
        /// </summary>
        public static ABTestHandler instance;

        public override void Awake()
        {
            base.Awake();
            // Keeps the handler and its flag references alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        public override void Start()
        {
            base.Start();
            StartCoroutine(COStart());
        }
        /// <summary>
        /// The two null yields delay publication by two frames after Start before instance and
        /// isInit are set.
        /// </summary>
        IEnumerator COStart()
        {
            yield return null;
            yield return null;
            instance = this;
            isInit = true;
        }

        public override void Setup()
        {
            // Copies the cohort value before base.Setup runs.
            currentCohort = COHORT.value;
            base.Setup();
            // AVAILABLE_SOON ends true only when NEW_UI_UPGRADE is on; both other branches set
            // false, and INCREMENTALINK is a constant false.
            if (NEW_UI_UPGRADE)
            {
                incrementalPanelConfigINK.AVAILABLE_SOON = true;
            }
            else if (INCREMENTALINK)
            {
                incrementalPanelConfigINK.AVAILABLE_SOON = false;
            }
            else
            {
                incrementalPanelConfigINK.AVAILABLE_SOON = false;
            }

            // Writes the assets themselves, so CAM_FARTHER and DRAWING_DOOR_2 read true from now
            // on for every reader.
            if (CAMFAR_DRAWDOOR)
            {
                _ABT_160_CAM_FARTHER.value = true;
                _ABT_160_DRAWING_DOOR_2.value = true;
            }

            // Raised last so listeners see the final flag values, including the overrides just
            // applied.
            OnABTestInitialized.Raise();
        }
    }
}
