/*
 * Keeps a list of listeners of type T on a ScriptableObject, plus a count of register calls minus
 * unregister calls, starting from zero at the first call of either kind.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    public class IAAGameEvent<T> : ScriptableObject where T : IAAGameEventListener
    {
        [System.NonSerialized] private protected int count;

        [System.NonSerialized] private protected bool firstTime = true;

        [SerializeField] private protected readonly List<T> eventListeners = new List<T>();

#pragma warning disable 0414
        [SerializeField] private TextDescription _textDescription;
#pragma warning restore 0414


        public void RegisterListener(T listener)
        {
            // Runs only on the first call to either method, so count starts at zero.
            if (firstTime)
            {
                firstTime = false;
                count = 0;
            }
            count += 1;

            // Duplicates are kept; Remove below drops only the first match.
            eventListeners.Add(listener);
        }

        public void UnregisterListener(T listener)
        {
            if (firstTime)
            {
                firstTime = false;
                count = 0;
            }
            // Decrements even when Remove finds no match.
            count -= 1;

            eventListeners.Remove(listener);
        }
    }
}
