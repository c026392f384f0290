/*
 * A singleton that keeps chest-room keys in PlayerPrefs across sessions: the level of the last
 * collected key and the running key count. ShouldSpawnKey allows a key only after a level gap.
 * ComputeKeyCollected records a key and raises OnKeyCollected. TryOpenChestRoom spends the keys
 * and shows the "ChestRoom" module once KeysNeededToOpen is reached.
 */
using System;
using TalroDor.DrawClimber;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tech.RVModules;

namespace TalraTia.Tech.ChestRoom
{
    public class ChestRoomKeysManager : SingletonMB<ChestRoomKeysManager>
    {
        public const string LAST_COLLECTED_KEY_LEVEL = "Dalmevan_Last_Collected_Key_Level";
        public const string TOTAL_COLLECTED_KEY = "Dalmevan_Total_Collected_Key";

        [SerializeField] TalroDor.Internal.Settings.CurrentLevel currentLevel;
        
        public event Action OnKeyCollected; 

        /// <summary>
        /// The gap grows with level when the A/B flag is on: level 3 gives 2, level 10 gives 3,
        /// level 20 gives 4 and level 40 gives 5. With the flag off, the gap is always 2.
        /// </summary>
        public int LevelsToWait
        {
            get
            {
                if (ABTestHandler.instance.KEY_CHESTTOOM_FREQ)
                {
                    if(currentLevel.currentLevel < 5)
                        return 2;
                    if(currentLevel.currentLevel < 15)
                        return 3;
                    if (currentLevel.currentLevel < 30)
                        return 4;
                    
                    return 5; 
                }
                return 2; 
            }
        }

        public int KeysNeededToOpen = 3;
        
        int _lastCollectedKeyLevel = 0;
        int _keysCount = 0;
        
        public int CurrentKeys { get { return _keysCount; } }

        void Awake()
        {
            // The values are read only in Awake, so anything reading them before Awake sees zeros.
            _lastCollectedKeyLevel = PlayerPrefs.GetInt(LAST_COLLECTED_KEY_LEVEL, 0);
            _keysCount = PlayerPrefs.GetInt(TOTAL_COLLECTED_KEY, 0);
        }

        public bool ShouldSpawnKey (int currentLevel)
        {
            // Example: with the last key at level 8 and a gap of 3, this returns true from level
            // 11 onward.
            return currentLevel >= _lastCollectedKeyLevel + LevelsToWait;
        }

        public bool HasEnoughKey()
        {
            return _keysCount >= KeysNeededToOpen;
        }

        public void ComputeKeyCollected(int currentLevel)
        {
            _lastCollectedKeyLevel = currentLevel;
            PlayerPrefs.SetInt(LAST_COLLECTED_KEY_LEVEL, currentLevel);
            _keysCount++;
            PlayerPrefs.SetInt(TOTAL_COLLECTED_KEY, _keysCount);

            if (OnKeyCollected != null)
                OnKeyCollected.Invoke();
        }

        public bool TryOpenChestRoom()
        {
            if (_keysCount >= KeysNeededToOpen)
            {
                // The count is set to zero rather than reduced by the threshold, so 4 keys with a
                // threshold of 3 end at 0.
                PlayerPrefs.SetInt(TOTAL_COLLECTED_KEY, 0);
                _keysCount = 0;
                RVWrapper.Instance.Show("ChestRoom");
                return true;
            }
            return false;
        }
    }
}
