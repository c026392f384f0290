/*
 * Keeps a shared flag true while the upgrade hand tutorial is active. The tutorial turns itself
 * off once its upgrade button is no longer activated or the current level exceeds 10.
 */
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class UpgradeHandTuto : MonoBehaviour
    {
        [SerializeField]
        GlobalBool isShowingUpgradeHandTuto;
        [SerializeField]
        private UpgradeButton myUpgradeButton;

        void OnEnable()
        {
            isShowingUpgradeHandTuto.value = true;
        }

        void OnDisable()
        {
            isShowingUpgradeHandTuto.value = false;
        }

        private void Update()
        {
            // With no button assigned, both checks are skipped and the tutorial stays on whatever
            // the level.
            if (myUpgradeButton)
            {
                if (!myUpgradeButton.buttonActivated)
                {
                    isShowingUpgradeHandTuto.value = false;
                    gameObject.SetActive(false);
                }
                if (TalroDor.Internal.Settings.CurrentLevel.instance.currentLevel > 10)
                {
                    isShowingUpgradeHandTuto.value = false;
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
