/*
 * An upgrade button for offline earnings, whose coins-per-hour rate grows with the level raised to
 * the power 1.5. The label shows the next level's rate. A click updates the price, raises the
 * level, plays feedback and raises the upgrade event.
 */
using TalroDor.Internal.Localization;
using TalroDor.Internal.UI;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal
{
    public class OfflineEarningsUpgradeButton : UpgradeButton
    {
        public int coinByHour
        {
            get
            {
                UpdateDatas();
                // Truncates level^1.5 + 1: level 4 gives 8 + 1 = 9, and level 2 gives 2.83 + 1 =
                // 3.83, returned as 3.
                return (int) (GetValuePourcentForLevel(_level) + 1);
            }
        }

        public int coinByHourJustForDisplay
        {
            get
            {
                UpdateDatas();
                // Uses _level + 1, so the label shows the rate the next upgrade would give, not
                // the current one.
                return (int) (GetValuePourcentForLevel(_level + 1) + 1);
            }
        }

        public override float GetValuePourcentForLevel(int level)
        {
            return Mathf.Pow(x: level, y: 1.5f); 
        }
        
        public override void UpdateTexts()
        {
            if (AVAILABLE_SOON)
            {
                AvailableSoonLogic();
                return;
            }
            
            textPrice.text = $"{price}";
            textLevel.text = $"{coinByHourJustForDisplay}/{AALocalizationManager.Translate("hour")}";
        }

        public override void OnClickedLogic()
        {
            UpdatePrice();
            // SetUpdate(true) makes the 0.1 s delay ignore Time.timeScale, so the event still
            // fires when the game is slowed or paused.
            DOVirtual.DelayedCall(0.1f, () =>
            {
                onUpgradeCompetence.Raise(NAME.value);    
            }).SetUpdate(true); 
            _level++;
            HapticHelper.Success();
            Sound.SoundManager.PlayFX("SOUND UPGRADE");
            IMenuManager.DOCongratsLONG(PerfectMessages.GetPerfectMessage());
            //Enlarge the UI button and logo when we upgrade the performance of the player
            transform.DOScale(0.7f, 0.15f).SetLoops(2, LoopType.Yoyo).OnStepComplete(() =>
            {
                    
            }).OnComplete(() =>
            {
                // Runs after the 0.15 s shrink to 0.7 and its yoyo back to the starting scale, 0.3
                // s in total.
                UpdateButtonDatas();
            });
        }
    }
}
