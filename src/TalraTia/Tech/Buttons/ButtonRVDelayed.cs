/*
 * A rewarded-video button that becomes non-interactable when its Delay countdown ends. The
 * countdown starts on enable only if a rewarded video is already available; otherwise it starts
 * when a video finishes loading. A delay of zero or less hides the Delay object instead. Disabling
 * resets the countdown and detaches the end handler.
 */
using UnityEngine;
using TalraTia.Tech.Times;

namespace TalraTia.Tech.Buttons
{
    public class ButtonRVDelayed : ButtonRV
    {
        public Delay delay;

        protected void OnEnable()
        {
            if (delay == null)
                return;
            
            if (delay.delay > 0f)
            {

                if (CyveBex.IsRewardedVideoAvailable())
                {
                    delay.StartCountdown();
                    // Removing the handler before adding it keeps a single subscription when
                    // enable and load completion both start the countdown.
                    delay.DelayEnded -= OnDelayEnded;
                    delay.DelayEnded += OnDelayEnded;
                }
            }
            else
            {
                delay.gameObject.SetActive(false);
            }
        }

        protected void OnDisable()
        {
            if (delay != null)
            {
                delay.ResetCountdown();
                delay.DelayEnded -= OnDelayEnded;
            }
        }

        protected override void OnRewardedVideoLoadComplete(bool isLoaded)
        {
            base.OnRewardedVideoLoadComplete(isLoaded);
         
            if (isLoaded && delay != null)
            {
                delay.StartCountdown();
                delay.DelayEnded -= OnDelayEnded;
                delay.DelayEnded += OnDelayEnded;
            }
        }

        private void OnDelayEnded(Timer _timer)
        {
            if (button != null)
                button.interactable = false;
        }
    }
}
