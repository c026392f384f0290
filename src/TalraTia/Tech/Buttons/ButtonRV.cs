namespace TalraTia.Tech.Buttons
{
    /// <summary>
    /// A click shows a rewarded video and reports whether it was watched through
    /// onRewardedVideoCompleted. While no video is loaded the button is not interactable.
    /// </summary>
    public class ButtonRV : ButtonHandler
    {
        public string placement = "";
        public UnityEventBool onRewardedVideoCompleted;

        protected virtual void Awake()
        {
            OnClicked += ShowRewardedVideo;
        }

        /// <summary>
        /// Waits for a video only when none is loaded yet.
        /// </summary>
        protected virtual void Start()
        {
            if (!CyveBex.IsRewardedVideoAvailable(placement))
            {
                button.interactable = false;
                CyveBex.SubscribeOnRewardedVideoLoaded(OnRewardedVideoLoadComplete);
            }
        }

        protected virtual void OnDestroy()
        {
            OnClicked -= ShowRewardedVideo;
            CyveBex.UnSubscribeOnRewardedVideoLoaded(OnRewardedVideoLoadComplete);
        }

        protected virtual void OnRewardedVideoLoadComplete(bool _isLoaded)
        {
            if (_isLoaded)
            {
                CyveBex.UnSubscribeOnRewardedVideoLoaded(OnRewardedVideoLoadComplete);
                button.interactable = true;
            }
        }

        private void ShowRewardedVideo()
        {
            CyveBex.ShowRewardedVideo(OnRewardedVideoClosed, placement);
        }

        private void OnRewardedVideoClosed(bool _watched)
        {
            onRewardedVideoCompleted?.Invoke(_watched);
        }
    }
}
