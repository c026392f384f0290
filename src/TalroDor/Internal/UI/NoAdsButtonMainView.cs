/*
 * Button that offers the no-ads purchase. Start loads a settings asset from Resources, requires a
 * non-empty bundle id and then runs CheckABTest. CheckABTest shows the button only when the A/B
 * test handler is initialized, the player is not premium and the interstitial count modulo 4 is 3.
 * Starting a game or buying hides it.
 */
using CyveBexSdk.Internal;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.DrawClimber;

namespace TalroDor.Internal.UI
{
    [RequireComponent(typeof(Button))]
    [AddComponentMenu("CyveBex/No Ads Button")]
    public class NoAdsButtonMainView : MonoBehaviour
    {
        private const string TAG = "NoAdsButton";

        private string _noAdsBundleId;

        [SerializeField]
        private GlobalInt FS_INTERSTITIAL_SHOWN_COUNT;


        public void OnGameStarted(bool isStarted)
        {
            if (isStarted == true)
            {
                gameObject.SetActive(false);
            }
        }


        public void CheckABTest()
        {
            if (ABTestHandler.isInit == false)
            {
                gameObject.SetActive(false);
                return;
            }

            if (CyveBex.IsPremium())
            {
                gameObject.SetActive(false);
                return;
            }

            // Counts 3, 7, 11 and so on show the button, so it appears once per four
            // interstitials, and cross promo is hidden at the same time.
            if (FS_INTERSTITIAL_SHOWN_COUNT.value % 4 == 3)
            {
                gameObject.SetActive(true);
                CyveBex.HideCrossPromo();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        void Start()
        {
            // A missing asset or an empty id throws, which stops Start before CheckABTest runs.
            var voodoosettings = Resources.Load<DalmevanSettings>("DalmevanSettings");
            if (voodoosettings == null)
                throw new System.Exception("["+TAG+"] Couldn't find DalmevanSettings.");

            _noAdsBundleId = voodoosettings.NoAdsBundleId;
            
            if (string.IsNullOrEmpty(voodoosettings.NoAdsBundleId))
                throw new System.Exception("["+TAG+"] You'll need to fill the 'No Ads Bundle Id' in order to use this component.");
            
            
            CheckABTest();
        }

        [ContextMenu("PurchaseNoAds")]
        public void PurchaseNoAds()
        {
            DalmevanLog.Log(TAG, "Purchasing no ads...");

            CyveBex.Purchase(_noAdsBundleId);

            this.gameObject.SetActive(false);
        }
    }
}
