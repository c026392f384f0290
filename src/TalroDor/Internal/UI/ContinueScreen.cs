using UnityEngine.Events;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Continue popup of a game over: a rewarded video lets the player go on with the level. The
    /// callback hears once per popup: true when the video was watched, false when no video can be
    /// shown, the video was not watched or the player said no.
    /// </summary>
    public class ContinueScreen : UIPanelContainer
    {
        private UnityAction<bool> onRewardedVideoSuccess;
        private bool isOpen;

        private void Start()
        {
            Hide();
        }

        /// <summary>
        /// Without a video to show, answers false at once and stays closed. A null callback is
        /// allowed.
        /// </summary>
        public void ShowPopupContinue(UnityAction<bool> onRewardedVideoSuccess)
        {
            if (!CyveBex.IsRewardedVideoAvailable())
            {
                onRewardedVideoSuccess?.Invoke(false);
                return;
            }

            this.onRewardedVideoSuccess = onRewardedVideoSuccess;
            isOpen = true;
            Show();
        }

        /// <summary>
        /// The continue button: plays the rewarded video and answers with its result.
        /// </summary>
        public void OnClickedContinue()
        {
            if (isOpen)
            {
                CyveBex.ShowRewardedVideo(Answer, "");
            }
        }

        public void OnClickedNoThanks()
        {
            Answer(false);
        }

        private void Answer(bool success)
        {
            if (!isOpen)
            {
                return;
            }

            isOpen = false;
            Hide();
            var callback = onRewardedVideoSuccess;
            onRewardedVideoSuccess = null;
            callback?.Invoke(success);
        }
    }
}
