using System;
using UnityEngine;

namespace TalraTia.Tech.Times
{
    /// <summary>
    /// Counts scaled time, advanced every frame by the TimerUpdater while it runs. Ticked fires on
    /// each frame it advances, Looped at the end of each period of a looping timer, Stopped when
    /// the timer runs to its end.
    /// </summary>
    public class Timer : IDisposable
    {
        public event Action<Timer> Looped;
        public event Action<Timer> Ticked;
        public event Action<Timer> Stopped;

        private float duration;
        private int loopCount;
        private float delay;
        private bool loop;

        private float elapsed;
        private float delayLeft;
        private int loopsDone;
        private int startCount;
        private TimerUpdater updater;

        public Timer() : this(0f, 0, 0f, false)
        {
        }

        /// <summary>
        /// A looping timer runs _loopCount periods, or without end for 0. _delay is waited once
        /// before the first period.
        /// </summary>
        public Timer(float _duration, int _loopCount, float _delay, bool _loop)
        {
            duration = _duration;
            loopCount = _loopCount;
            delay = _delay;
            loop = _loop;
        }

        /// <summary>
        /// The elapsed part of the current period, from 0 to 1.
        /// </summary>
        public float PastNormalized
        {
            get { return duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f; }
        }

        /// <summary>
        /// Starts again from zero, even when already running.
        /// </summary>
        public void Start()
        {
            elapsed = 0f;
            delayLeft = delay;
            loopsDone = 0;
            startCount++;
            if (updater == null)
            {
                updater = TimerUpdater.Instance;
                updater.Add(this);
            }
        }

        public void Start(float _duration)
        {
            duration = _duration;
            Start();
        }

        /// <summary>
        /// Halts without raising Stopped, which only tells that the timer reached its end.
        /// </summary>
        public void Stop()
        {
            if (updater != null)
            {
                updater.Remove(this);
                updater = null;
            }
        }

        /// <summary>
        /// Drops every handler of the three events.
        /// </summary>
        public void Unbind()
        {
            Looped = null;
            Ticked = null;
            Stopped = null;
        }

        public void Dispose()
        {
            Stop();
            Unbind();
        }

        /// <summary>
        /// Called by the TimerUpdater each frame. A handler may stop or restart the timer; the rest
        /// of this frame's work is then dropped.
        /// </summary>
        internal void Advance(float _deltaTime)
        {
            int run = startCount;
            if (delayLeft > 0f)
            {
                delayLeft -= _deltaTime;
                if (delayLeft > 0f)
                    return;
                _deltaTime = -delayLeft;
                delayLeft = 0f;
            }

            elapsed += _deltaTime;
            if (elapsed < duration)
            {
                Ticked?.Invoke(this);
                return;
            }

            float rest = elapsed - duration;
            elapsed = duration;
            Ticked?.Invoke(this);
            if (run != startCount || updater == null)
                return;

            if (loop)
            {
                loopsDone++;
                elapsed = duration > 0f ? rest % duration : 0f;
                Looped?.Invoke(this);
                if (run != startCount || updater == null)
                    return;
                if (loopCount <= 0 || loopsDone < loopCount)
                    return;
                elapsed = duration;
            }

            Stop();
            Stopped?.Invoke(this);
        }
    }
}
