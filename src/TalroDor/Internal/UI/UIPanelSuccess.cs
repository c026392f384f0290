/*
 * Success end-of-level panel. Setup applies the colours and angle from PanelSuccessSettings to the
 * bandeau and the reward rays. OnSuccess schedules ShowSuccessPanel after the configured delay
 * unless AutoSpawnSuccess is false, in which case other code has to call it. ShowSuccessPanel
 * plays the base animation, shows either the reward collection container or the next-level button,
 * and shows the reset button when it is enabled.
 */
using DG.Tweening;
using TalroDor.Internal.Settings.UI;
using UnityEngine;
using Sirenix.OdinInspector;
using System;


namespace TalroDor.Internal.UI
{
    public class UIPanelSuccess : UIPanelLevelEndInterface
    {
        /// <summary>
        /// Not serialized, so it starts true on each instance and only code can change it.
        /// </summary>
        [System.NonSerialized] public bool AutoSpawnSuccess = true; 
        
        public UIButtonReset uiButtonReset;
        [SerializeField] private GlobalBool useRewardManager;
        [SerializeField] private GlobalBool useResetButton;
        public UICollectRewardContainer uiCollectRewardContainer;

        public YuansRect mYuansRect;

        private MenuManagerSettings settings =>
            TalroDor.Internal.Settings.SOSingleton<TalroDor.Internal.Settings.UI.MenuManagerSettings>.instance;

        private RewardManagerSettings rewardManagerSettings =>
            TalroDor.Internal.Settings.SOSingleton<RewardManagerSettings>.instance;

        private  PanelSuccessSettings panelSuccessSettings =>
            TalroDor.Internal.Settings.SOSingleton<PanelSuccessSettings>.instance;
        
        public override void Setup()
        {
            base.Setup();

            uiBandeau.imagePanel.color = panelSuccessSettings.panelSuccessMainColor;
            uiBandeau.imagePanelBorder.color = panelSuccessSettings.panelSuccessBorderColor;

            if (uiBandeau.text)
            {
                uiBandeau.text.color = panelSuccessSettings.panelSuccessTextColor;
            }

            uiBandeau.transform.eulerAngles = panelSuccessSettings.anglePanelSuccess * Vector3.forward;
            uiCollectRewardContainer.imageRadialRayon.color = panelSuccessSettings.panelSuccessRaduialRayonColor;
        }

        public override void OnSuccess()
        {
            base.OnSuccess();
            if (AutoSpawnSuccess)
            {
                DOVirtual.DelayedCall(panelSuccessSettings.delay, ShowSuccessPanel);
            }
        }

        public void ShowSuccessPanel()
        {
            YuansRect.Instance.ShowYuans(PanelType.ResultPanel);
            // DoAnimPanel has already called Show on buttonNextLevel, so the reward branch below
            // deactivates the button right after.
            DoAnimPanel();

            // The reward container replaces the next-level button only when coins are used, the
            // reward manager flag is on, coins are given on completion and more than zero were
            // earned; with 0 coins earned, the else branch runs.
            if (rewardManagerSettings.useCoins && useRewardManager.value && rewardManagerSettings.giveCoinsWhenLevelCompleted && RewardManager.instance.coinsEarned > 0)
            {
                uiCollectRewardContainer.gameObject.SetActive(true);
                uiCollectRewardContainer.Show();
                buttonNextLevel.gameObject.SetActive(false);    
            }
            else
            {
                uiCollectRewardContainer.gameObject.SetActive(false);
                // The parent is activated as well, because the button cannot appear under an
                // inactive parent.
                buttonNextLevel.transform.parent.gameObject.SetActive(true);
                buttonNextLevel.gameObject.SetActive(true);
            }

            // The reset button's parent is activated too, and Show is called after both are
            // active.
            if (useResetButton.value)
            {
                uiButtonReset.transform.parent.gameObject.SetActive(true);
                uiButtonReset.gameObject.SetActive(true);   
                uiButtonReset.Show();
            }
            
            BGMAudio.Stop();
        }
    }
}
