/*
 * Manages a row of key icons. SetKeys turns on up to the requested number, UseAKey turns off one
 * enabled key, and IsAKeyAvailable reports whether any key is on. Existing keys are reused, and
 * new ones are instantiated only when too few disabled keys exist.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.ChestRoom
{
    public class KeyArea : MonoBehaviour
    {
        public KeyVisual keyPrefab;

        List<KeyVisual> keys = new List<KeyVisual>();

        /// <summary>
        /// Re-enables disabled keys first, then instantiates the keys still missing, already
        /// enabled.
        /// </summary>
        public void SetKeys(int _numberOfKey)
        {
            // Example: with 3 disabled keys and a request for 5, this loop enables the 3 keys and
            // leaves 2, so the next loop instantiates 2 more.
            for (int i = 0; i < keys.Count; i++)
            {
                if (_numberOfKey > 0)
                {
                    if (keys[i].CanBeEnable())
                        _numberOfKey--;
                }
                else
                    return;
            }

            for (int i = _numberOfKey; i > 0; i--)
            {
                var key = Instantiate(keyPrefab, transform);
                keys.Add(key);
                key.Enable();
            }
        }

        public bool UseAKey()
        {
            if (!IsAKeyAvailable())
                return false;

            // The search runs from the end, so keys are spent right to left, with the most
            // recently added used first.
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                if (keys[i].CanBeDisable())
                    return true;
            }

            return false;
        }

        public bool IsAKeyAvailable()
        {
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i].isKeyEnable)
                    return true;
            }

            return false;
        }
    }
}
