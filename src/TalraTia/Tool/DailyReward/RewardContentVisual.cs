using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.DailyReward
{
    /// <summary>
    /// Shows a reward's content and collect state. UpdateContent chooses the skin or currency
    /// layout and fills the icon, colour and amount from the first content of the reward, using
    /// ItemManager. UpdateCollectState swaps the backgrounds and shows a tick with faded images
    /// once the reward is collected. DailyItem calls both together, or only the collect state when
    /// an item is marked collected.
    /// </summary>
    public class RewardContentVisual:MonoBehaviour
    {
        public GameObject background;
        public GameObject backgroundCollect;
        
        //data content
        public GameObject currencyContainer;
        public GameObject skinContainer;

        //CurrencyContainer
        public TextMeshProUGUI currencyAmount;
        public Image currencyImage;

        //SkinContainer
        public Image skinImage;

        public Image tickImage;
        
        /// <summary>
        /// The alpha applied to the skin and currency images when collected, from 0 to 1.
        /// </summary>
        [Range(0f,1)]public float alphaOpacityCollectedImage;


        public void UpdateVisual(bool _isCollectible,bool _IsCollected,DailyReward _dailyReward)
        {
            UpdateContent(_dailyReward);
            UpdateCollectState(_isCollectible, _IsCollected);
        }

        void UpdateContent(DailyReward _dailyReward)
        {
            // A null reward leaves the containers and images as they were.
            if (_dailyReward != null)
            {
                skinContainer.SetActive(_dailyReward.isSkinReward);
                currencyContainer.SetActive(!_dailyReward.isSkinReward);

                // Only the first content entry of the reward is shown. Its id selects the item
                // whose icon and colour are used.
                var packContent = _dailyReward.reward.contents[0];
                var item = ItemManager.Instance.GetItem(packContent.id);
                
                if (_dailyReward.isSkinReward)
                {
                    skinImage.sprite = item.icon;
                    skinImage.color = item.color;
                }
                else
                {
                    // A currency amount of 50 is shown as "+ 50".
                    currencyAmount.text = "+ " + packContent.amount;
                    currencyImage.sprite = item.icon;
                    currencyImage.color = item.color;
                }
            }
        }

        public void UpdateCollectState(bool _isCollectible,bool _isCollected)
        {
            // Does nothing unless both backgrounds are assigned. The other references it uses are
            // not checked.
            if (background != null && backgroundCollect != null)
            {
                background.SetActive(!_isCollectible);
                // Exactly one background is active: the collect background when collectible, the
                // plain one otherwise.
                backgroundCollect.SetActive(_isCollectible);
                
                currencyAmount.enabled = !_isCollected;
                currencyImage.enabled = !_isCollected;
                tickImage.enabled = _isCollected;
                
                // Only the alpha changes, so the item's colour stays and the images show faded.
                if (_isCollected)
                {
                    var color = skinImage.color;
                    color.a = alphaOpacityCollectedImage;
                    skinImage.color = color;
                    
                    color = currencyImage.color;
                    color.a = alphaOpacityCollectedImage;
                    currencyImage.color = color;
                }
            }
        }


    }
}
