/*
 * Drives the daily reward popup. Initialize builds one DailyItem per day of the cycle from
 * cycleController.cycleData and marks each reward as collected or not from the login day and
 * session counts. It also hooks Showed and Hidden, which subscribe to the particle animator and
 * item claimer only while the popup is shown. LaunchCollectAnimation either animates the reward,
 * crediting the item in chunks as particle groups land, or collects it at once and hides.
 * HideWithDelay marks today's item as collected, waits, hides and invokes OnCollectCompleted.
 * OnApplicationQuit collects an uncollected current reward so quitting mid-animation does not lose
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TalraTia.Tech;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TalraTia.Tool.CalroRexHelper;
using CyveBexSdk.Internal;
using CyveBexSdk.Internal.CrossPromo;

namespace TalraTia.Tool.DailyReward
{
    public class CyclePopup : MetaScopeView<CyclePopup>
    {
        public CycleController cycleController;

        public Transform content;
        
        public DailyItem dailyItemPrefab;


        public ButtonStandard buttonClaim;
        public ButtonRV buttonRV;

        public ItemClaimer itemClaimer;
        
        public ItemAnimationData itemAnimationScriptable;
        
        public Transform collectAnimationOrigin;
        public Transform collectAnimationDestination;

        /// <summary>
        /// The share of the reward amount that becomes particle groups, and its inverse is the
        /// amount credited per group. See LaunchCollectAnimation.
        /// </summary>
        [Range(0f,1)]public float collectAnimationCoefficient = 0.3f;
        public float onHideDelay = 0.5f;

        public UnityEvent OnCollectCompleted;

        /// <summary>
        /// Built in day order by Initialize. HideWithDelay indexes it with the same loop, so it
        /// needs NumberOfDays entries.
        /// </summary>
        private List<DailyItem> dailyItems;
        
        private TimeManager timeManager;

        private ItemParticlesAnimator itemParticlesAnimator;

        /// <summary>
        /// Set in LaunchCollectAnimation and reduced as each particle group arrives.
        /// </summary>
        private int remainingAmountToCollect;
        private int oneTimeCollectedAmount;

        public override string ModuleName => "DailyReward";

        public void Initialize()
        {
            // Cached on first use.
            if(timeManager==null)
                timeManager=TimeManager.Instance;

            // Items from an earlier Initialize are destroyed so the row is rebuilt with current
            // data.
            if (dailyItems is {Count: > 0 })
            {
                for (int i = dailyItems.Count-1; i >=0 ;i--)
                {
                    Destroy(dailyItems[i].gameObject);
                }
                dailyItems = null; 
            }
            
            CycleData cycleData = cycleController.cycleData;

            if (dailyItems == null ) { 
                dailyItems = new List<DailyItem>();

                for (int i = 0; i < cycleData.NumberOfDays; i++)
                {
                    // Day numbers continue across cycles. For example, with a base quantity of 7
                    // and 7 days, the items show days 8 to 14.
                    int dayNumber = cycleData.CycleBaseQuantity + i + 1;

                    var dailyReward = cycleData.GetDailyReward(dayNumber);
                    
                    // Sets hasBeenCollected before UpdateValues reads it for the item's visuals.
                    EnableDailyRewardCollect(dailyReward, dayNumber);
                    
                    DailyItem item = Instantiate(dailyItemPrefab, content);
                    
                    item.UpdateValues(dayNumber, dailyReward, cycleData.CurrentLoginDay);
                    dailyItems.Add(item);
                }
            }

            var currentItem =cycleData.GetCurrentItem();
            
            if (buttonRV)
            {
                // The RV button is hidden when today's reward item is a Skin.
                buttonRV.gameObject.SetActive(!(currentItem is Skin));
            }
            
            // Removing before adding keeps a single subscription when Initialize runs more than
            // once.
            OnShow -= Showed;
            OnShow += Showed;

            OnHide -= Hidden;
            OnHide += Hidden;
        }



        /// <summary>
        /// Called from Showed. Both animator events lead back into this popup's collect and hide
        /// flow.
        /// </summary>
        void EventSubscription()
        {
            if (itemParticlesAnimator == null)
                itemParticlesAnimator = ItemParticlesAnimator.Instance;
            
            
            if (itemClaimer)
            {
                itemClaimer.OnClicked += OnItemClaimed;
            }

            itemParticlesAnimator.ItemGrouped += ItemParticlesAnimatorItemGrouped;
            itemParticlesAnimator.OnGroupedCompleted += ItemParticlesAnimatorOnGroupedCompleted;
        }
        
        
        /// <summary>
        /// Mirrors EventSubscription and runs on hide, so animations started elsewhere do not
        /// credit items through this popup.
        /// </summary>
        void EventUnSubscription()
        {
            if (itemParticlesAnimator == null)
                itemParticlesAnimator = ItemParticlesAnimator.Instance;
            
            
            if (itemClaimer)
            {
                itemClaimer.OnClicked -= OnItemClaimed;
            }

            itemParticlesAnimator.ItemGrouped -= ItemParticlesAnimatorItemGrouped;
            itemParticlesAnimator.OnGroupedCompleted -= ItemParticlesAnimatorOnGroupedCompleted;
        }

        /// <summary>
        /// Credits up to one full chunk, then, if what is left is smaller than a chunk, that
        /// remainder too. For example, with 5 to collect and a chunk of 2, the groups credit 2,
        /// then 2+1, then 0, which adds up to exactly 5.
        /// </summary>
        void ItemParticlesAnimatorItemGrouped(ItemParticlesAnimation _itemToAnimate)
        {
            var item = ItemManager.Instance.GetItem(_itemToAnimate.itemAnimationData.itemId);

            if (remainingAmountToCollect - oneTimeCollectedAmount >= 0)
            {
                item.Collect(oneTimeCollectedAmount);
                remainingAmountToCollect -= oneTimeCollectedAmount;
            }

            if (remainingAmountToCollect - oneTimeCollectedAmount < 0)
            {
                item.Collect(remainingAmountToCollect);
                remainingAmountToCollect = 0;
            }
        }

        /// <summary>
        /// Does nothing while the current login day is 0. For day 3, days 1 and 2 count as
        /// collected and day 4 does not. Day 3 itself depends on the session counts below.
        /// </summary>
        void EnableDailyRewardCollect(DailyReward _dailyReward, int _dailyRewardDayNumber)
        {
            var currentDayNumber = cycleController.cycleData.CurrentLoginDay;
            
            if (currentDayNumber != 0)
            {
                if (_dailyReward != null)
                {
                    // On login day 1, the reward counts as collected once SessionCount is above 2.
                    // On later days, it counts as collected once DailySessionCount is above 1.
                    if (_dailyRewardDayNumber == currentDayNumber)
                        _dailyReward.hasBeenCollected = currentDayNumber != 1
                            ? timeManager.DailySessionCount > 1
                            : timeManager.SessionCount > 2;
                    else
                        _dailyReward.hasBeenCollected = _dailyRewardDayNumber <= currentDayNumber - 1; //Yesterday
                }
            }
        }

        void ItemParticlesAnimatorOnGroupedCompleted(ItemParticlesAnimation _itemToAnimate)
        {
            // A coroutine needs an active and enabled behaviour, so nothing is scheduled while the
            // popup is inactive.
            if(isActiveAndEnabled)
                StartCoroutine(HideWithDelay(onHideDelay));
        }

        /// <summary>
        /// Launch the animation if origin anchor != null && destination != null
        /// else collect item instantly
        /// </summary>
        /// <param name="_item"></param>
        /// <param name="_amount"></param>
        public void LaunchCollectAnimation(Item _item, int _amount)
        {
            // Both anchors are needed. If either is missing, the item is collected instantly and
            // the popup hides without animation.
            if (collectAnimationOrigin != null && collectAnimationDestination != null)
            {
                remainingAmountToCollect = _amount;
                
                //Ceil to be sure the collect come to 0
                oneTimeCollectedAmount = (int)Math.Ceiling(1 / collectAnimationCoefficient);
                
                // The particle count is the amount times the coefficient, rounded up, with at
                // least 1. For example, an amount of 5 at 0.5 gives a chunk of 2 and 3 groups.
                var reducedValue = (int)Math.Ceiling(remainingAmountToCollect * collectAnimationCoefficient);
                
                reducedValue = Math.Max(1, reducedValue);

                if (itemParticlesAnimator == null)
                {
                    itemParticlesAnimator = ItemParticlesAnimator.Instance;
                }

                itemParticlesAnimator.NewGenericRewardAnimation(_item, itemAnimationScriptable, 
                    reducedValue,
                    collectAnimationOrigin, 
                    collectAnimationDestination.position);

                return;
            }
            
            // Instant path: the full amount is credited in one call.
            _item.Collect(_amount);
            
            Hide();
        }

        public void ShowItemClaimer(Item _item)
        {
            if (itemClaimer != null)
            {
                // With a claimer, hiding waits for its OnClicked event, which reaches
                // OnItemClaimed.
                itemClaimer.ShowItem(_item);
            }
            else
            {
                if(isActiveAndEnabled)
                    StartCoroutine(HideWithDelay(onHideDelay));
            }
        }

        void OnItemClaimed()
        {
            if(isActiveAndEnabled)
                StartCoroutine(HideWithDelay(onHideDelay));
        }

        /// <summary>
        /// Hooked to OnShow in Initialize.
        /// </summary>
        public void Showed()
        {
            EventSubscription();
        }

        /// <summary>
        /// Hooked to OnHide in Initialize.
        /// </summary>
        public void Hidden()
        {
            EventUnSubscription();
        }

        IEnumerator HideWithDelay(float _seconds)
        {
            //the last day is going to be shown as as soon as user has seen the popup
            var cycleData = cycleController.cycleData;
            for (int i = 0; i < cycleData.NumberOfDays; i++)
            {
                int dayNumber = cycleData.CycleBaseQuantity + i + 1;
                    
                // Relies on dailyItems being in the same day order as this loop.
                DailyItem item = dailyItems[i];
                
                //Cycle re-init reactivate values if it happen when we are doing animation
                //We don't want the item to be visually reactivate as soon as we doing the animation
                if (cycleData.CurrentLoginDay == dayNumber)
                {
                    // Only today's item is switched to collected, before the wait, so it shows as
                    // collected while the popup is still visible.
                    item.SetAsCollected();
                }
            }
            
            //Have to wait a sec before hiding the screen
            //As item claimer have dotween with a delay of one sec
            yield return new WaitForSeconds(_seconds);
            
            // Hide runs before OnCollectCompleted, so listeners see the popup already hidden.
            Hide();
            
            OnCollectCompleted?.Invoke();
        }

        void OnApplicationQuit()
        {
            if (cycleController != null)
            {
                // The reward returned by GetDailyReward without an argument. If it is null,
                // nothing is done.
                var data = cycleController.cycleData.GetDailyReward();
                if (data != null)
                {
                    //Security in case player quit the application fast without seeing the collect animation
                    if (data.hasBeenCollected == false)
                    {
                        cycleController.CollectInstant();
                        // The save is forced right after collecting so the state is stored before
                        // the process exits.
                        BinaryPrefs.ForceSave();
                    }
                }
            }
        }
    }
}
