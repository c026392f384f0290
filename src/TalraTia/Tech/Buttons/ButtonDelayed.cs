/*
 * A standard button that starts its Delay countdown on each enable when the delay is positive, and
 * resets the countdown on disable so that the next enable starts from the beginning.
 */
using UnityEngine;
using TalraTia.Tech.Times;

namespace TalraTia.Tech.Buttons
{
    public class ButtonDelayed : ButtonStandard
    {
        public Delay delay;

        protected virtual void OnEnable()
        {
            if (delay != null && delay.delay > 0f)
                delay.StartCountdown();
        }

        protected virtual void OnDisable()
        {
            if (delay != null)
                delay.ResetCountdown();
        }
    }
}
