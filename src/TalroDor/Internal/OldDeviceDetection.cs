/*
 * Decides whether the device is treated as old, based only on a stored PlayerPrefs value, and
 * applies matching frame-rate and physics timing. The Start coroutine waits for ABTestHandler
 * before reading the flag, turns vibration off on old devices and saves the result.
 * OnGameManagerStarted runs on every scene load through the sceneLoaded subscription, which Awake
 * adds and OnDisable and OnDestroy remove. It rewrites both timing profiles in the shared settings
 * asset to the same 60 fps values, so once it has run the old-device choice no longer changes the
 * frame rate.
 */
using TalroDor.DrawClimber;
using TalroDor.Internal.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalroDor.Internal
{
    public class OldDeviceDetection : MonoBehaviour
    {

        [SerializeField] GlobalBool isOldDevice;
        [SerializeField] private AASauceSettings settings;
        [SerializeField] GlobalPlayerPrefsBool vibrationEnabled;
        
        private void Awake()
        {
            // Cleared before anything reads it, so the flag is false until the Start coroutine or
            // a scene load sets it.
            isOldDevice.value = false;
            
            SceneManager.sceneLoaded += SceneManagerOnsceneLoaded;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
        }

        private void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            OnGameManagerStarted();
        }


        System.Collections.IEnumerator Start()
        {
            
            // Waits five frames, then keeps waiting one frame at a time as long as
            // ABTestHandler.isInit is false.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            
            while (!ABTestHandler.isInit)
            {
                yield return null;
            }
            
            // Tests the flag asset itself (Unity's null rule), not its value: without the asset
            // the detection removes itself.
            if (!isOldDevice)
            {
                Destroy(gameObject);
                yield break;
            }

            // CheckIfIsOldDevice reads only the oldDeviceInPrefs key; with no key yet it returns
            // false.
            isOldDevice.value = CheckIfIsOldDevice();

            if (isOldDevice.value)
            {
                vibrationEnabled.value = false;
                HapticHelper.vibrationEnabled = vibrationEnabled.value;
            }
        
            SetFrameRate();

            // The key is written once and then kept. Because the flag was just read from this key,
            // an absent key is stored as 0.
            if (!PlayerPrefs.HasKey("oldDeviceInPrefs"))
            {
                PlayerPrefs.SetInt("oldDeviceInPrefs", isOldDevice.value ? 1 : 0);
            }
        }

        public void OnGameManagerStarted()
        {
            // Does nothing until ABTestHandler has initialized.
            if (TalroDor.DrawClimber.ABTestHandler.isInit)
            {
                isOldDevice.value = CheckIfIsOldDevice();

                // A fixedDeltaTime of 0.005 gives 200 physics steps per second. A maximumDeltaTime
                // of 0.02 caps one frame's physics catch-up at 0.02 s, which is four such steps.
                settings._30fps.fixedDeltaTime = 0.005f;
                settings._30fps.maximumDeltaTime = 0.02f;
                settings._30fps.targetFrameRate = 60;
                settings._60fps.fixedDeltaTime = settings._30fps.fixedDeltaTime;
                settings._60fps.maximumDeltaTime = settings._30fps.maximumDeltaTime;
                settings._60fps.targetFrameRate = settings._30fps.targetFrameRate;
                
                Application.targetFrameRate = settings._60fps.targetFrameRate;
                Time.fixedDeltaTime = settings._60fps.fixedDeltaTime;
                Time.maximumDeltaTime = settings._60fps.maximumDeltaTime;

                if (!PlayerPrefs.HasKey("oldDeviceInPrefs"))
                {
                    PlayerPrefs.SetInt("oldDeviceInPrefs", isOldDevice.value ? 1 : 0);
                }
            }
        }

        void SetDefaultResolution()
        {
        }

        void DownscaleResolution()
        {
        }

        void CheckFPS()
        {
        }

        public bool CheckIfIsOldDevice()
        {
            // True only if the key exists and holds 1; any other stored value counts as not old.
            return (PlayerPrefs.HasKey("oldDeviceInPrefs") && PlayerPrefs.GetInt("oldDeviceInPrefs") == 1);
        }

        public void SetQualityScreen()
        {
            
        }

        /// <summary>
        /// Picks the 30 fps or the 60 fps profile from the settings asset; both paths also set
        /// vSyncCount to 1.
        /// </summary>
        public void SetFrameRate()
        {
            if (isOldDevice.value)
            {
                Set30FPS();                
            }
            else
            {
                Set60FPS();
            }
        }

        void Set60FPS()
        {
            Application.targetFrameRate = settings._60fps.targetFrameRate;
            Time.fixedDeltaTime = settings._60fps.fixedDeltaTime;
            Time.maximumDeltaTime = settings._60fps.maximumDeltaTime;
            QualitySettings.vSyncCount = 1;
        }
        
        void Set30FPS()
        {
            Application.targetFrameRate = settings._30fps.targetFrameRate;
            Time.fixedDeltaTime = settings._30fps.fixedDeltaTime;
            Time.maximumDeltaTime = settings._30fps.maximumDeltaTime;
            QualitySettings.vSyncCount = 1;
        }
    }
}
