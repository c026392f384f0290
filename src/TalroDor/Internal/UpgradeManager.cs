/*
 * Shows the upgrade panel before a level starts and keeps its buttons refreshed while no game is
 * running. Awake keeps the panel only when its button list matches the active A/B setup and
 * upgrades are enabled. Show then subscribes to rewarded-video loading so the buttons can switch
 * to video offers once a video loads. The panel stays disabled on level 1 and is disabled during
 * an upgrade until the camera animation completes. Once the game starts, it is hidden and
 * unsubscribed.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerPrefsManager;
using TalraTia.Tech.Items;
using TalraTia.Tech;
using UnityEngine.SceneManagement;
using ScriptableObjectArchitecture;
using TalroDor.DrawClimber;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal
{
    public class UpgradeManager : UIPanelContainer
    {
        [SerializeField] IncrementalPanelConfig incrementalPanelConfigINK;
        [SerializeField] GlobalBool useUpgradeManager;
        [SerializeField] GlobalBool gameHasStarted;
        [SerializeField] List<UpgradeButton> buttons;
        [SerializeField] IncrementalPanelView IncrementalPanelView;

        private void Awake()
        {
            // Destroyed when INCREMENTALINK or NEW_UI_UPGRADE is on and the button list is
            // non-empty, or when neither is on (or the handler is not initialised) and the list is
            // empty.
            if ((ABTestHandler.isInit && (ABTestHandler.instance.INCREMENTALINK||ABTestHandler.instance.NEW_UI_UPGRADE) && buttons.Count != 0) || ((!ABTestHandler.isInit || (!ABTestHandler.instance.INCREMENTALINK && !ABTestHandler.instance.NEW_UI_UPGRADE)) && buttons.Count == 0))
            {
                if(Application.isPlaying)
                {
                    // Outside play mode nothing is destroyed and Awake just returns.
                    DestroyImmediate(gameObject);
                }
                return;
            }

            if (!useUpgradeManager.Get())
            {
                Destroy(gameObject);
                return;
            }

            foreach (var b in buttons)
            {
                b.gameObject.SetActive(true);
            }
            if(IncrementalPanelView != null)
                IncrementalPanelView.gameObject.SetActive(true);

            // The panel starts disabled; Show enables it from level 2 on.
            SUtil.DisableCG(canvasGroup);

            if (incrementalPanelConfigINK && ABTestHandler.instance.NEW_UI_UPGRADE)
            {
                // With NEW_UI_UPGRADE on, the assigned incrementalPanelConfigINK is flagged
                // AVAILABLE_SOON.
                incrementalPanelConfigINK.AVAILABLE_SOON = true;
            }
        }
        public void OnGameManagerStarted()
        {
            Show();
        }
        void ONRvAvailable(bool available)
        {
            // Acts once per Show: the first loaded video unsubscribes the handler. If no game is
            // running, it then refreshes the buttons so they can offer that video, while level 1
            // keeps the panel disabled.
            if (!available) return;
            CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
            
            if(!gameHasStarted.value)
            {
                if (SOSingleton<CurrentLevel>.instance.currentLevel == 1)
                {
                    SUtil.DisableCG(canvasGroup);
                }
                else
                {
                    SUtil.EnableCG(canvasGroup);
                    foreach (UpgradeButton b in buttons)
                    {
                        b.UpdateButtonDatas();
                    }
                    if (IncrementalPanelView != null)
                    {
                        IncrementalPanelView.Refresh();
                    }
                }
            }
            else
            {
                CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
            }
        }
        public override void Show()
        {
            // Unsubscribing first keeps repeated Show calls from adding the handler more than
            // once.
            CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
            CyveBex.SubscribeOnRewardedVideoLoaded(ONRvAvailable);
            base.Show();
            // Level 1 keeps the panel disabled; later levels refresh every button and the panel
            // view, including its tutorial check.
            if (SOSingleton<CurrentLevel>.instance.currentLevel == 1)
            {
                SUtil.DisableCG(canvasGroup);
            }
            else
            {
                SUtil.EnableCG(canvasGroup);
                foreach (UpgradeButton b in buttons)
                {
                    b.UpdateButtonDatas();
                }
                if (IncrementalPanelView != null)
                {
                    IncrementalPanelView.CheckTutorial(true);
                    IncrementalPanelView.Refresh();
                }
            }
            
        }
        public void OnGameStarted(bool isStarted)
        {
            if (isStarted)
            {
                Hide();
                SUtil.DisableCG(canvasGroup);
                CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
            }
        }
        /// <summary>
        /// The level argument is ignored; picking a level counts as starting the game.
        /// </summary>
        public void CHRONO_OnSpecificLevelClicked(int l)
        {
            OnGameStarted(true);
        }
        public void OnUpgrade(string _name)
        {
            // Disabled while the upgrade plays; OnAnimCamUpgradeCompleted enables it again or, if
            // a game started in the meantime, hides it.
            SUtil.DisableCG(canvasGroup);
        }

        public void OnAnimCamUpgradeCompleted()
        {
            if (gameHasStarted.value)
            {
                OnGameStarted(true);
            }
            else
            {
                SUtil.EnableCG(canvasGroup);
                foreach (UpgradeButton b in buttons)
                {
                    b.UpdateButtonDatas();
                }
                if(IncrementalPanelView!=null)
                {
                    IncrementalPanelView.Refresh();
                }
            }
        }
        private void OnDisable()
        {
            // Stops a pending video-loaded callback from reaching this panel once it is disabled
            // or destroyed.
            CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
        }
    }
}
