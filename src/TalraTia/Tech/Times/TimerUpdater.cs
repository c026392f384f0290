using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.Times
{
    /// <summary>
    /// Advances the running timers every frame. Made on the first timer start and kept across
    /// scenes; a new launch makes a new one.
    /// </summary>
    public class TimerUpdater : SingletonMB<TimerUpdater>
    {
        private readonly List<Timer> timers = new List<Timer>();

        public void Add(Timer _timer)
        {
            timers.Add(_timer);
        }

        public void Remove(Timer _timer)
        {
            timers.Remove(_timer);
        }

        /// <summary>
        /// Works on a copy, so timers may stop or start others from their events.
        /// </summary>
        private void Update()
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (timers.Contains(timer))
                    timer.Advance(Time.deltaTime);
            }
        }
    }
}
