/*
 * Drives the no-ads in-app purchase through the CyveBex SDK and mirrors its state into two shared
 * flags. Awake clears the store-ready flag and reads premium status. Start loads the product id
 * from the DalmevanSettings resource and subscribes to the store-initialized and purchase-complete
 * callbacks. Those callbacks set the flags and raise bool events, and the click handlers depend on
 * Start having stored the id.
 */
using System;
using TalroDor.Internal.SOEvent;
using UnityEngine;
using CyveBexSdk.Internal;
using CyveBexSdk.Internal.IAP;
using DalmevanLog = CyveBexSdk.Internal.DalmevanLog;

namespace TalroDor.Internal
{
    public class NoAdsManager : AAMonoBehaviour
    {
        [SerializeField] private GlobalBool isPremium;
        [SerializeField] private GlobalBool noAdsIsInit;
        [SerializeField] private AAGameEventBool noAdsPurchasedCallBackSuccess;
        [SerializeField] private AAGameEventBool noAdsIsInitEventBool;
        private string _noAdsBundleId;

        private const string TAG = "NoAdsButton";


        public void OnClickedNoAdsButton()
        {
            print("No Ads Manager - OnClickedNoAdsButton");
            PurchaseNoAds();
        }
        
        [ContextMenu("PurchaseNoAds")]
        private void PurchaseNoAds()
        {
            DalmevanLog.Log(TAG, "Purchasing no ads...");
            CyveBex.Purchase(_noAdsBundleId);
        }
        
        public void OnClickedRestoreButton()
        {
            RestoreNoAds();
        }
        
        [ContextMenu("PurchaseNoAds")]
        private void RestoreNoAds()
        {
            DalmevanLog.Log(TAG, "Restoring no ads...");
            CyveBex.RestorePurchases();
        }

        private void Awake()
        {
            // Cleared on every load, so nothing treats the store as ready until
            // OnInitializeSuccess runs.
            noAdsIsInit.value = false;
            isPremium.value = CyveBex.IsPremium();
        }

        public void Start()
        {
            var settings = Resources.Load<DalmevanSettings>("DalmevanSettings");

            // Start throws when the settings resource is absent or its bundle id is empty, and in
            // those cases the subscriptions below are never made.
            if (settings == null)
                throw new Exception("[NoAdsButton] Couldn't find DalmevanSettings.");

            _noAdsBundleId = settings.NoAdsBundleId;

            if (string.IsNullOrEmpty(settings.NoAdsBundleId)) {
                throw new Exception("[NoAdsButton] You'll need to fill the 'No Ads Bundle Id' in order to use this component.");
            } 

            CyveBex.SubscribeOnStoreInitialized(OnInitializeSuccess);
            CyveBex.SubscribeOnPurchaseComplete(OnPurchaseComplete);
        }

        public void OnInitializeSuccess()
        {
            DalmevanLog.Log(TAG, $"Store has been initialized, ready to purchase no-ads. Is Premium: {DalmevanPremium.IsPremium()}");
            
            noAdsIsInit.value = true;
                
            noAdsIsInitEventBool.Raise(true);
        }

        public void OnPurchaseComplete(string productId)
        {
            // Purchases of any other product are ignored; only the matching id enables premium and
            // raises the success event with true.
            if (productId !=_noAdsBundleId) return;
            
            DalmevanLog.Log(TAG, "No ads purchased!");
            DalmevanPremium.EnablePremium();
            isPremium.value = true;
            noAdsPurchasedCallBackSuccess.Raise(true);
        }
    }
}
