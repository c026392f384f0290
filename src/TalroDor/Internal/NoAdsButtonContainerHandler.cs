/*
 * Toggles the no-ads purchase button and the restore button from two shared flags: premium status
 * and whether the store has finished initializing. Start sets them from premium alone.
 * OnGameManagerStarted, NoAdsIsInitEvent and OnNoAdsSuccessCallBack then adjust them as the game
 * starts, as store initialization is reported and as a purchase result arrives. Every step tests
 * the button references with Unity's null rule, so a missing or destroyed button is skipped.
 */
using UnityEngine;
using CyveBexSdk.Internal;
using TalroDor.Boing;

namespace TalroDor.Internal
{
    public class NoAdsButtonContainerHandler : MonoBehaviour
    {
        [SerializeField] private GlobalBool isPremium;
        [SerializeField] private GlobalBool noAdsIsInit;
        [SerializeField] private ButtonNoAds buttonNoAds;
        [SerializeField] private ButtonNoAds buttonRestoreNoAds;
        
        private bool firstInitCallBackReceived = false;

        void Start()
        {
            
            // Destroys only the ButtonNoAds component on the restore button, not its GameObject.
            // Unity finishes the destruction at the end of the frame, so the check further down in
            // Start still passes. After that frame every check on buttonRestoreNoAds is false and
            // the restore branches do nothing.
            Destroy(buttonRestoreNoAds);
            
            if (buttonNoAds)
            {
                buttonNoAds.gameObject.SetActive(!isPremium.Get());
            }

            if (buttonRestoreNoAds)
            {
                buttonRestoreNoAds.gameObject.SetActive(!isPremium.Get());
            }
        }

        public void OnGameManagerStarted()
        {

            // Until the store reports ready, both buttons are hidden whatever the premium flag
            // says.
            if (!noAdsIsInit.Get())
            {
                if (buttonNoAds)
                {
                    buttonNoAds.gameObject.SetActive(false);
                }
                
                if (buttonRestoreNoAds)
                {
                    buttonRestoreNoAds.gameObject.SetActive(false);
                }

                return;
            }


            if (buttonNoAds)
            {
                buttonNoAds.gameObject.SetActive(!isPremium.Get());
            }
            
            if (buttonRestoreNoAds)
            {
                buttonRestoreNoAds.gameObject.SetActive(!isPremium.Get());
            }

            // A premium player gets the buttons' GameObjects destroyed outright, not just hidden,
            // so later callbacks find null references and leave them gone.
            if (isPremium.Get())
            {
                if (buttonNoAds)
                {
                    Destroy(buttonNoAds.gameObject);
                }
                
                if (buttonRestoreNoAds)
                {
                    Destroy(buttonRestoreNoAds.gameObject);
                }
            }
        }

        public void NoAdsIsInitEvent(bool isInit)
        {

            // Only a failed initialization acts here; true leaves visibility to
            // OnGameManagerStarted.
            if (!isInit)
            {
                if (buttonNoAds)
                {
                    buttonNoAds.gameObject.SetActive(false);
                }
                
                if (buttonRestoreNoAds)
                {
                    buttonRestoreNoAds.gameObject.SetActive(false);
                }

            }
        }

        public void OnNoAdsSuccessCallBack(bool isSuccess)
        {

            // A successful purchase hides both buttons, and a failed one shows them again.
            if (isSuccess)
            {
                if (buttonNoAds)
                {
                    buttonNoAds.gameObject.SetActive(false);
                }
                
                if (buttonRestoreNoAds)
                {
                    buttonRestoreNoAds.gameObject.SetActive(false);
                }
            }
            else
            {
                if (buttonNoAds)
                {
                    buttonNoAds.gameObject.SetActive(true);
                }
                
                if (buttonRestoreNoAds)
                {
                    buttonRestoreNoAds.gameObject.SetActive(true);
                }

            }
        }

    }
}
