using Sirenix.OdinInspector;
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    /// <summary>
    /// Project-wide settings asset; reached through SOSingleton once INIT has assigned it.
    /// </summary>
    [CreateAssetMenu(menuName = "AA/AASauce Settings", fileName = "_____________AASauceSettings")]
    public class AASauceSettings : SOSingleton<AASauceSettings>
    {
        [Space(10)] public string _name;

        public enum LanguageTextInEditor
        {
            English,
            French,
            Japanese,
            Chinese,
            German,
            Portugese,
            Spanish,
            Italian,
            Russian,
            Korean,
            Indonesian,
            Hindi,
            Hebrew,
            Arabic
        }

        public LanguageTextInEditor CurrentLanguage;


        [Space(10)] public string facebookId;

        public string gameAnalyticsGameKey;

        public string gameAnalyticsSecretKey;

        /// <summary>
        /// Placeholder text returned as the account ID until replaced.
        /// </summary>
        const string DALMEVAN = "YOUR_APPSTORE_ACCOUNT_ID";
        public string appStoreAccountId => DALMEVAN;

        public APPSTORE_ACCOUNT APPSTORE_ACCOUNT => APPSTORE_ACCOUNT.DALMEVAN;

        public string bundleVersion = "1.0.0";
        public string bundleIdentifier = "com.talrodor.XXXXXXXXXXXXX";

        [SerializeField] string iOS_appId = "";
        [SerializeField] string Android_appId = "";
        string Amazon_appId = "";

        /// <summary>
        /// The iOS ID in an iOS build, else the Android ID.
        /// </summary>
#if UNITY_IPHONE
        public string appId => iOS_appId;
#else
        public string appId => Android_appId;
#endif


        [Space(10)] public string ios_leadrboard_id;


        #region FPS/QUALITY

        [Space(10)] public FpsSettings _60fps;

        public FpsSettings _30fps;

        /// <summary>
        /// Both ratios default to 100, so full and low resolution are the same until tuned.
        /// </summary>
        public int fullResolutionRatio = 100;
        public int lowResolutionRatio = 100;
        public int pixelLightCount = 1;
        public TextureGlobalQuality masterTextureLimit = TextureGlobalQuality.HALF_RESOLUTION;

        public int antiAliasing;
        public AnisotropicFiltering anisotropicFiltering;
        public int shadowCascades;
        public bool useOldDiviceResolutionDown;
        public bool activateNotification;
        public bool showPopupContinue;

        #endregion

        #region ADS SETTINGS

        [SerializeField] bool _CAN_DISPLAY_ADS;

        /// <summary>
        /// Recomputed on every read from the premium state, so the serialized value is overwritten
        /// and only mirrors the last read.
        /// </summary>
        public bool CAN_DISPLAY_ADS
        {
            get
            {
                _CAN_DISPLAY_ADS = !CyveBex.IsPremium();
                return _CAN_DISPLAY_ADS;
            }
        }

        [Space(10)] [SerializeField] bool _DALMEVAN_TESTING = true;

        #endregion

        /// <summary>
        /// Must run before any instance access, or instance stays null.
        /// </summary>
        public override void INIT()
        {
            _instance = this;
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
        }
    }
}
