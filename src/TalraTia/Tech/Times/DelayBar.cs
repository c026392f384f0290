/*
 * A Delay that shows progress as the fill of its child Images. The images are collected and hidden
 * on first initialization and shown when a countdown with a positive delay starts. Each tick sets
 * fillAmount to the elapsed fraction, or to the remaining fraction when isInversed is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.Times
{
    public class DelayBar : Delay
    {

        private List<Image> images;

        public bool isInversed = false;

        protected override void Initialize()
        {
            if (!isInitialized)
            {
                images = GetComponentsInChildren<Image>().ToList();
                images.ForEach(x => x.enabled = false);
            }
            base.Initialize();
        }

        public override void StartCountdown()
        {
            base.StartCountdown();
            if (images.Count > 0)
                images.ForEach(x => x.enabled = delay > 0f);
        }

        protected override void Tick(Timer _timer)
        {
            UpdateImage(_timer.PastNormalized);
            base.Tick(_timer);
        }

        private void UpdateImage(float _percentage)
        {
            if (isInversed)
            {
                // Example: with 0.25 of the time elapsed, an inversed bar fills to 0.75.
                _percentage = 1f - _percentage;
            }

            if (images.Count > 0)
                images.ForEach(x => x.fillAmount = _percentage);
        }
    }
}
