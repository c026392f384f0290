/*
 * Event stored as an asset: Raise hands one value to each Action subscriber, and does nothing when
 * there are none.
 */
using System;
using UnityEngine;

namespace TalroDor.Internal
{
    public class AAGameEventT<T> : ScriptableObject
    {
        public event Action<T> Action;

        public void Raise(T value)
        {
            this.Action?.Invoke(value);
        }
    }
}
