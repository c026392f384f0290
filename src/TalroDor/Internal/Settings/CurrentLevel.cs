/*
 * Stores the player's 1-based current level in a GlobalPlayerPrefsInt. Reads clamp the value to at
 * least 1, and writes happen only when the value changes. lastLevel caches the last value read or
 * written.
 */
using System;
using Object = UnityEngine.Object;

namespace TalroDor.Internal.Settings
{
    [Serializable]
    public class CurrentLevel : SOSingleton<CurrentLevel>
    {
        [UnityEngine.SerializeField]
        GlobalPlayerPrefsInt m_currentLevel;

        int lastLevel = 1;
        
        public int currentLevel
        {
            get
            {
                lastLevel = m_currentLevel.value;
                
                // For example, a stored 0 or -3 is rewritten as 1 and saved right away.
                if (lastLevel < 1)
                {
                    lastLevel = 1;
                    m_currentLevel.value = lastLevel;
                    UnityEngine.PlayerPrefs.Save();
                }
                return lastLevel;
            }
            // Compares against the last value read or set, not the stored one, so setting before
            // any read compares with 1.
            set
            {
                if (value != lastLevel)
                {
                    m_currentLevel.value = value;
                    lastLevel = value;
                }
            }
        }

        public override void INIT()
        {
            _instance = this;
        }

        /// <summary>
        /// Unlike the setter, this leaves lastLevel untouched; the next read of currentLevel
        /// refreshes it to 1.
        /// </summary>
        public void DOReset()
        {
            m_currentLevel.SetDefaultValue(1);
            
            m_currentLevel.value = 1;
            
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
