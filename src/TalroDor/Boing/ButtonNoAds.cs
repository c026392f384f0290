/*
 * Hides its no-ads panel on wake and shows it on click. Whenever it is enabled or started after
 * the AASauce flag is set, it runs a per-frame poll of that flag that ends by activating this
 * button. The poll is stopped on disable or destroy.
 */
using System.Collections;
using TalroDor.Internal;
using UnityEngine;

namespace TalroDor.Boing
{
    public class ButtonNoAds : MonoBehaviour
    {
        public NoAdsPanel noAdsPanel;
        
        private bool AASauceIsInit
        {
            get { return AASauce.isInit; }
        }

        private void Awake()
        {
            if (noAdsPanel)
            {
                noAdsPanel.gameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            if (AASauceIsInit)
            {
                CheckIfNeedToBeDestroy();
            }
        }

        private void CheckIfNeedToBeDestroy()
        {
            if (AASauceIsInit)
            {
              StartCoroutine(CheckIfPurchaserEnabled());  
            }
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Yields one frame at a time until the flag is true. Callers start it only when the flag
        /// is already set, so the loop exits on its first check unless the flag has been cleared
        /// since.
        /// </summary>
        private IEnumerator CheckIfPurchaserEnabled()
        {
            while (!AASauceIsInit)
            {
                yield return null;
            }

            gameObject.SetActive(true);
        }


        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        private void Start()
        {
            CheckIfNeedToBeDestroy();
        }

        public void OnClicked()
        {
        }

        /// <summary>
        /// Reactivates the panel that Awake deactivated.
        /// </summary>
        public void OnClickedOpenNoAdsPanel()
        {
            noAdsPanel.gameObject.SetActive(true);
        }
    }
}
