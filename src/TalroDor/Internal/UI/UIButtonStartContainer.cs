/*
 * Reports the start-button container's visibility to a cross-promotion resize hook. Each enable
 * sends true unless the upgrade hand tutorial flag is set, and each disable after the first sends
 * false. ONUpdate hides the object once the game has started.
 */
using TalroDor.DrawClimber;
using DG.Tweening;

namespace TalroDor.Internal.UI
{
    using UnityEngine;

    public class UIButtonStartContainer : MonoBehaviour
    {
        [SerializeField] private GlobalBool isShowingUpgradeHandTuto;
        public GameObject HT;
		public void ONUpdate(bool _gameStarted)
        {
            if (_gameStarted)
                gameObject.SetActive(false);
        }
	    bool isStart;
	    void Awake()
	    {
	        isStart = true;
        }

        private void OnDisable()
        {
            // The first disable after Awake sends nothing.
            if (isStart)
            {
                isStart = false;
                return;
            }

            CyveBexSdk.Internal.CrossPromo.ResizeCrossPromo.PushItemEvent?.Invoke(false);
        }
        private void OnEnable()
		{
			// Hidden at once while the upgrade hand tutorial shows, without the visible event.
			if(isShowingUpgradeHandTuto.value)
			{
				// Deactivating here also runs OnDisable.
				gameObject.SetActive(false);
				return;
			}
			CyveBexSdk.Internal.CrossPromo.ResizeCrossPromo.PushItemEvent?.Invoke(true);
		}
	}
}
