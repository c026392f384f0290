/*
 * Persistent singleton that boots the app and exposes static entry points for ads, analytics and
 * sound. Awake keeps one instance, collects the remote config, reachability, ads, analytics and
 * notification components from its own GameObject, and hooks scene callbacks that reset time
 * scales. Start records the screen size into global values, starts ads, begins loading the next
 * scene and polls reachability every 0.1 s of real time. Once the net is verified, OnNetVerified
 * starts analytics and arms one-shot remote-config listeners. The static members read instance, so
 * they work only after the kept instance's Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings;
using TalroDor.Internal.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace TalroDor.Internal
{
    public class AASauce : MonoBehaviour
    {
        [SerializeField] private GlobalInt LEVEL_PLAYED_SINCE_WAKE_UP;
        [SerializeField] private GlobalInt FS_INTERSTITIAL_COUNT;
        [SerializeField] private TalroDor.Internal.ABTests.AAABTests aaabTests;

        #region texts

        [SerializeField] private GlobalBool useLoadingPage;
        [SerializeField] private GlobalFloat screenWidth;
        [SerializeField] private GlobalFloat screenHeight;
        [SerializeField] private GlobalFloat screenRatioWidthHeight;
        [SerializeField] private GlobalFloat screenRatioHeightWidth;

        #endregion

        /// <summary>
        /// Reads through instance, so it throws a NullReferenceException before any instance is
        /// set.
        /// </summary>
        public static bool INTERNET_OK
        {
            get { return instance.internetReachabilityVerifier.status == InternetReachabilityVerifier.Status.NetVerified; }
        }

        public AAGameEventIntInt initMenuManager;

        public OnRemoteConfigUpdated OnRemoteConfigUpdated;
        public OnNetVerified OnNetVerified;

        public GameObject[] toDestroyWhenLoaded;

        [NonSerialized]
        public static AASauce instance;

        private RemoteConfig remoteConfig;
        private InternetReachabilityVerifier internetReachabilityVerifier;
        private AdsManager _adsManager;
        private AAAnalytics analytics;
        private NotificationHelper notificationHelper;

        public bool soundIsOn;

        public static bool SOUNDS_ON
        {
            get { return instance.soundIsOn; }
            set { instance.soundIsOn = value; }
        }

        /// <summary>
        /// Shared settings asset from SOSingleton, fetched again on each access.
        /// </summary>
        private AASauceSettings settings { get { return SOSingleton<AASauceSettings>.instance; } }

        public static bool CAN_DISPLAY_ADS => instance.settings.CAN_DISPLAY_ADS;

        private static bool _bannerShouldShow = false;

        public static string appName => instance.settings.name;

        private WaitForSecondsRealtime wait;

        /// <summary>
        /// True once an instance has passed Awake's duplicate checks, which the other static
        /// accessors require.
        /// </summary>
        public static bool isInit => instance != null;

        public static AdsManager adsManager => instance._adsManager;

        private bool restClientDone;

        void InitEvents()
        {
            OnRemoteConfigUpdated = new OnRemoteConfigUpdated();
            OnNetVerified = new OnNetVerified();
        }

        public static void OnGameStarted(int currentLevel)
        {
            instance.analytics.OnGameStarted(currentLevel);
        }


        public static void ShowCrossPromo()
        {
            CyveBex.ShowCrossPromo(null, null);
        }

        public static void HideCrossPromo()
        {
            CyveBex.HideCrossPromo();
        }

        public void OnGameManagerStarted()
        {
        }

        public void OnLevelCompleted(int currentLevel, bool levelCompleted, int score)
        {
            analytics.OnGameFinished(currentLevel, levelCompleted, score, null);
        }

        private bool sceneCallBackInitialisationDone = false;

        void InitSceneCallbacks()
        {
            // SceneManager's events are static, so this flag keeps them from being subscribed
            // twice.
            if (!sceneCallBackInitialisationDone)
            {
                sceneCallBackInitialisationDone = true;
                SceneManager.sceneLoaded += SceneLoaded;
                SceneManager.sceneUnloaded += SceneUnloaded;
                SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;
            }
        }

        /// <summary>
        /// Every scene change resets Unity's and DOTween's time scales to 1, so a pause or slow
        /// motion left by one scene does not carry into the next.
        /// </summary>
        private void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
        {
            Time.timeScale = 1;
            DOTween.timeScale = 1;
        }

        private void SceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            Time.timeScale = 1;
            DOTween.timeScale = 1;
            
            DOSceneReloadLogic();
        }

        private void SceneUnloaded(Scene arg0)
        {
            DOSceneReloadLogic();
        }

        private void DOSceneReloadLogic()
        {
        }

        private void Awake()
        {
            // The FPS settings are reset even on a duplicate that is about to be destroyed.
            ResetSettingsFPS();
            Physics.reuseCollisionCallbacks = true;

            // If the object search returns a different AASauce, this copy is treated as a
            // duplicate.
            if (FindObjectOfType<AASauce>() != this)
            {
                // Destroying the GameObject also removes the sibling components, and the return
                // stops any further setup on the duplicate.
                Destroy(gameObject);
                return;
            }

            Time.timeScale = 1;
            DOTween.timeScale = 1;
            remoteConfig = GetComponent<RemoteConfig>();
            internetReachabilityVerifier = GetComponent<InternetReachabilityVerifier>();
            _adsManager = GetComponent<AdsManager>();
            analytics = GetComponent<AAAnalytics>();
            notificationHelper = GetComponent<NotificationHelper>();

            // Sets DOTween's capacity to 1000 tweeners and 100 sequences.
            DG.Tweening.DOTween.SetTweensCapacity(1000, 100);
            WaitForSecondsRealTimeUtil.INIT();

            // Second guard, for a copy that passed the search while a persistent instance already
            // exists.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }

            // Zeroed by the first instance only, so a duplicate keeps the session's ad pacing.
            LEVEL_PLAYED_SINCE_WAKE_UP.value = 0;
            FS_INTERSTITIAL_COUNT.value = 0;

            InitEvents();
            // Polling interval for Start's reachability loop, in unscaled time.
            wait = new WaitForSecondsRealtime(0.1f);

            instance = this;
            instance.InitSceneCallbacks();
            // Keeps this object and the components it holds across scene loads.
            DontDestroyOnLoad(gameObject);

            AAAnalytics.IsFirstTimeAppLaunched();
        }

        /// <summary>
        /// With the loading page, the next scene loads but stays inactive until
        /// LoadingPageFillAmountImageDone. Without it, the menu manager is first raised with the
        /// current level and the scene activates as soon as it loads.
        /// </summary>
        private void LoadMainScene()
        {
            if (this.useLoadingPage.value)
            {
                _async = AASceneManager.LoadNextScene();
                _async.allowSceneActivation = false;
            }
            else
            {
                initMenuManager.Raise(SOSingleton<CurrentLevel>.instance.currentLevel, 0);
                _async = AASceneManager.LoadNextScene();
            }
        }

        /// <summary>
        /// Called when the loading page's fill finishes, and needs _async from LoadMainScene.
        /// Activation is released at once if GameAnalytics initialization has been called,
        /// otherwise after 0.3 s; SetUpdate(true) makes that delay ignore Time.timeScale.
        /// </summary>
        public void LoadingPageFillAmountImageDone()
        {
            initMenuManager.Raise(SOSingleton<CurrentLevel>.instance.currentLevel, 0);

            if (GameAnalyticsSDK.GameAnalytics._hasInitializeBeenCalled)
            {
                _async.allowSceneActivation = true;
            }
            else
            {
                DOVirtual.DelayedCall(0.3f, () => { _async.allowSceneActivation = true; }).SetUpdate(true);
            }
        }

        private UnityEngine.AsyncOperation _async;

        private void SceneManagerOnSceneLoaded2(Scene arg0)
        {
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
        }

        IEnumerator Start()
        {
            // Stored as floats so the ratios are not integer divisions: 1080 by 1920 gives 0.5625
            // and about 1.78.
            screenWidth.value = 1f * Screen.width;
            screenHeight.value = 1f * Screen.height;
            screenRatioWidthHeight.value = screenWidth.value / screenHeight.value;
            screenRatioHeightWidth.value = screenHeight.value / screenWidth.value;

            adsManager.DOStart();

            // NetVerified must be added before the poll so that the Invoke below reaches it.
            OnNetVerified.AddListener(NetVerified);
            LoadMainScene();

            internetReachabilityVerifier.statusChangedDelegate += InternetReachabilityVerifierOnStatusChangedDelegate;

            // Waits 0.1 s of real time per check until reachability reports NetVerified, then
            // reports true. Status changes in the meantime also fire OnNetVerified through the
            // delegate.
            while (internetReachabilityVerifier.status != InternetReachabilityVerifier.Status.NetVerified)
            {
                yield return wait;
            }

            OnNetVerified.Invoke(true);
        }

        private void InternetReachabilityVerifierOnStatusChangedDelegate(InternetReachabilityVerifier.Status newstatus)
        {
            OnNetVerified.Invoke(newstatus == InternetReachabilityVerifier.Status.NetVerified);
        }

        /// <summary>
        /// One-shot handler: it removes itself, then marks the notification helper's remote-config
        /// step as done.
        /// </summary>
        void RemoteConfig_Notifs()
        {
            OnRemoteConfigUpdated.RemoveListener(RemoteConfig_Notifs);
            notificationHelper.remoteConfigCallbackDone = true;
        }

        void RemoteConfig_UseLowResolution()
        {
            OnRemoteConfigUpdated.RemoveListener(RemoteConfig_UseLowResolution);
            var state = settings.useOldDiviceResolutionDown;
        }

        /// <summary>
        /// Acts only on true. It removes itself, so analytics starts once even when both the poll
        /// and the status delegate report success, and it arms the remote-config listeners.
        /// </summary>
        void NetVerified(bool isOk)
        {
            if (isOk)
            {
                OnNetVerified.RemoveListener(NetVerified);
                OnRemoteConfigUpdated.AddListener(RemoteConfig_Notifs);
                OnRemoteConfigUpdated.AddListener(RemoteConfig_UseLowResolution);

                analytics.DOStart();
            }
        }

        public void OnMainSceneWillBeReloaded()
        {
        }

        /// <summary>
        /// A level_win interstitial is skipped while UICollectRewardContainer.isPlayClaimX5Ad is
        /// set, and the skip clears that flag; the callback is not called on that path.
        /// FS_INTERSTITIAL_COUNT rises only when an interstitial is reported available, just before
        /// the show request.
        /// </summary>
        public static void ShowInterstitial(Action MyInterstitialCompleteCallback = null, bool ignoreConditions = false, string tag = null)
        {
            if (tag == "level_win" && UICollectRewardContainer.isPlayClaimX5Ad)
            {
                UICollectRewardContainer.isPlayClaimX5Ad = false;
                return;
            }
            if (CyveBex.IsInterstitialAvailable())
            {
                print("AASauce showInterstitial");
                instance.FS_INTERSTITIAL_COUNT.value++;
            }
            CyveBex.ShowInterstitial(MyInterstitialCompleteCallback, ignoreConditions, tag);
        }

        /// <summary>
        /// When the rewarded video is not ready, OnSuccess receives false immediately rather than
        /// waiting for an ad.
        /// </summary>
        public static void ShowRewardedVideo(Action<bool> OnSuccess, string adName = "")
        {
            if (adsManager.IsReadyRewardedVideo(adName))
                adsManager.ShowRewardedVideo(OnSuccess, adName);
            else
                OnSuccess?.Invoke(false);
        }

        /// <summary>
        /// Reports false at once when ads are not allowed or no rewarded video is ready, so the
        /// continue popup opens only when an ad can back it.
        /// </summary>
        public static void ShowPopupContinue(UnityAction<bool> onRewardedVideoSuccess)
        {
            if (!CAN_DISPLAY_ADS)
            {
                onRewardedVideoSuccess?.Invoke(false);
                onRewardedVideoSuccess = null;
                return;
            }
            
            if (!adsManager.IsReadyRewardedVideo(""))
            {
                onRewardedVideoSuccess?.Invoke(false);
                onRewardedVideoSuccess = null;
                return;
            }

            print("AASAUCE ShowPopupContinue ---> SHOW POPUP CONTINUE!!");
            IMenuManager.ShowPopupContinue(onRewardedVideoSuccess);
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Acts only on pause, not on resume: it arms notifications and saves PlayerPrefs, so
            // prefs persist even if the app is never resumed or quit normally.
            if (pauseStatus)
            {
                notificationHelper.ActivateNotif();
                PlayerPrefs.Save();
            }
        }

        void OnApplicationQuit()
        {
            PlayerPrefs.Save();
        }

        private void OnDisable()
        {
            ResetSettingsFPS();
        }

        private void OnDestroy()
        {
            ResetSettingsFPS();
        }
        
        /// <summary>
        /// Writes the same values into both the 30 and 60 fps profiles: a 0.005 s physics step (200
        /// steps per second), a 0.02 s maximum frame delta and a 60 fps target.
        /// </summary>
        private void ResetSettingsFPS()
        {
            this.settings._30fps.fixedDeltaTime = 0.005f;
            this.settings._60fps.fixedDeltaTime = 0.005f;
            this.settings._30fps.maximumDeltaTime = 0.02f;
            this.settings._60fps.maximumDeltaTime = 0.02f;
            this.settings._30fps.targetFrameRate = 60;
            this.settings._60fps.targetFrameRate = 60;
        }
    }
}
