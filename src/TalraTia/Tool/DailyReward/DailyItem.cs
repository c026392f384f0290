/*
 * Shows one day of the daily reward row. It passes the day number and highlight to DayVisual, and
 * the reward and collect state to RewardContentVisual. SetAsCollected switches the content to
 * collected without rebuilding it.
 */
using UnityEngine;
using UnityEngine.Serialization;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.DailyReward
{
    public class DailyItem: MonoBehaviour
    {
        public DayVisual dayVisual;
        public RewardContentVisual rewardContentVisual;

        private RectTransform rectTransform;
        
        /// <summary>
        /// The third argument is the current login day. For current day 3: day 2 shows as
        /// collected, day 3 shows as collectible unless already collected, and day 4 shows neither.
        /// </summary>
        public void UpdateValues(int _dayNumber, DailyReward _dailyReward, int _numberOfActiveDays)
        {
            var dayPassed = _dayNumber < _numberOfActiveDays; // if Current Day index is higher from the day we want to check
            var aCurrentDay = _dayNumber == _numberOfActiveDays;

            // A null reward is treated as not collected.
            var isCollected = _dailyReward?.hasBeenCollected ?? false;//dailyReward can be null if no rewrod is mentionned
            
            if (dayVisual != null)
            {
                dayVisual.UpdateVisual(_dayNumber, aCurrentDay);
            }
            
            if (rewardContentVisual != null)
            {
                //Current day collect enable if not collected
                rewardContentVisual.UpdateVisual(!isCollected && aCurrentDay, dayPassed || aCurrentDay && isCollected, _dailyReward);
            }

            if (_dailyReward is {isSkinReward: true})
            {
                if (rectTransform == null)
                {
                    rectTransform = GetComponent<RectTransform>();
                }
                
                // Skin rewards make the item 200 units tall. Its width is kept.
                rectTransform.sizeDelta=new Vector2(rectTransform.sizeDelta.x,200);
            }
        }

        public void SetAsCollected()
        {
            if (rewardContentVisual != null)
            {
                // Not collectible and collected: shows the tick and fades the images, without
                // reloading the reward content.
                rewardContentVisual.UpdateCollectState(false, true);
            }
        }


        
    }
}
