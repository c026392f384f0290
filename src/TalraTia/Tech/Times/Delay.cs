using System;
using UnityEngine;

namespace TalraTia.Tech.Times
{
    /// <summary>
    /// A countdown of delay seconds run by a Timer: Tick on each frame, EndOfCountdown at the end,
    /// which raises DelayEnded. Subclasses draw or act on them.
    /// </summary>
    public class Delay : MonoBehaviour
    {
        public float delay;

        public event Action<Timer> DelayEnded;

        protected bool isInitialized;

        private Timer timer;

        /// <summary>
        /// Starts from zero, initializing first, so subclasses have their state when it returns.
        /// </summary>
        public virtual void StartCountdown()
        {
            Initialize();
            timer.Start(delay);
        }

        /// <summary>
        /// Stops the countdown without ending it, so DelayEnded is not raised.
        /// </summary>
        public void ResetCountdown()
        {
            timer?.Stop();
        }

        protected virtual void Initialize()
        {
            if (!isInitialized)
            {
                timer = new Timer();
                timer.Ticked += Tick;
                timer.Stopped += EndOfCountdown;
                isInitialized = true;
            }
        }

        protected virtual void Tick(Timer _timer)
        {
        }

        protected virtual void EndOfCountdown(Timer _timer)
        {
            DelayEnded?.Invoke(_timer);
        }

        private void OnDestroy()
        {
            timer?.Dispose();
        }
    }
}
