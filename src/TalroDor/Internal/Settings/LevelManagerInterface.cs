/*
 * Holds named level lists and maps a 1-based level number to a LevelInterface, inserting a bonus
 * level at a fixed interval and optionally looping back. When noBonusLevel is set, INIT removes
 * bonus levels from every list. In play mode GetLevel also stores its result in lastLevelPlayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using LEVELS = TalroDor.DrawClimber.LEVELS;
using ITEM_TYPE = TalroDor.DrawClimber.ITEM_TYPE;

namespace TalroDor.Internal.Settings
{
	#region LEVEL
	[Serializable]
	public class LevelManagerInterface : SOSingleton<LevelManagerInterface>
	{
		[SerializeField] public DicLEVELS dicLevels = new DicLEVELS();
		
		[SerializeField] GlobalInt levelBonusFrequency;
		[SerializeField]GlobalInt newItemFrequency;
		
		[SerializeField] bool noBonusLevel;
		
		/// <summary>
		/// Looping applies only when this is above 0.
		/// </summary>
		[SerializeField] int restartListAtLevel = -1;

		[ContextMenu("INIT")]
		public override void INIT()
		{
			_instance = this;
			if (noBonusLevel)
			{
				foreach (var item in dicLevels)
				{
					item.Value.levels = item.Value.levels.Where(p => !p.isBonusLevel).ToList();
				}
			}
		}

		public List<LevelInterface> GetRealLevelListInGame()
		{
			List<LevelInterface> list = new List<LevelInterface>();
			// The dictionary indexer throws KeyNotFoundException if there is no "LEVEL_VARIATIONS"
			// list.
			foreach(var lvl in dicLevels["LEVEL_VARIATIONS"].REAL_LEVEL_LIST_IN_GAME)
			{
				list.Add(lvl.level);
			}
			return list;
		}
			
			public List<LevelInterface> GetRealNewLevelBonusListInGame()
		{
			List<LevelInterface> list = new List<LevelInterface>();
			foreach(var lvl in dicLevels["NEW LEVEL BONUS"].REAL_LEVEL_LIST_IN_GAME)
			{
				list.Add(lvl.level);
			}
			return list;
		}

		static bool isPlaying => Application.isPlaying;
		static Color GetButtonColor() => Color.black;

		
		public static LEVELS GetLEVELS(string levelListName)
		{
			return SOSingleton<LevelManagerInterface>.instance.dicLevels[levelListName];
		}

		public LevelInterface lastLevelPlayed;

		/// <summary>
		/// With the 0-based index i and a frequency of 5, i % 5 == 4 selects bonus entry i / 5 and
		/// any other i selects regular entry i - i / 5. So level 5 gives bonus 0, level 6 gives
		/// regular 4 and level 3 gives regular 2. In play mode, an empty or null bonus list means i
		/// is used directly without the frequency. The edit-mode branch always uses the frequency.
		/// </summary>
		public virtual LevelInterface GetLevel(int currentLevel, string levelListName)
		{
			var levels = GetLEVELS(levelListName);
			
			currentLevel--;
			// The offset is added once, not taken as a modulo: with 20 regular levels and
			// restartListAtLevel 5, level 21 (i = 20) becomes index 24.
			if (currentLevel >= levels.levels.Count && restartListAtLevel > 0)
			{
				currentLevel += restartListAtLevel - 1;
			}
			
			if (Application.isPlaying)
			{
				if(levels.levelBonus == null || levels.levelBonus.Count <= 0)
					return lastLevelPlayed = SUtil.Get(levels.levels, currentLevel);
				
				else 
					return (lastLevelPlayed = currentLevel % levelBonusFrequency.value != levelBonusFrequency.value - 1 ?
					SUtil.Get(levels.levels, currentLevel - currentLevel / levelBonusFrequency.value) :
					SUtil.Get(levels.levelBonus,currentLevel/levelBonusFrequency.value));
			}
			else
			{
				if (currentLevel % levelBonusFrequency.value == levelBonusFrequency.value - 1)
					return SUtil.Get(levels.levelBonus, currentLevel/levelBonusFrequency.value);
				else
					return SUtil.Get(levels.levels, currentLevel - currentLevel / levelBonusFrequency.value); 
			}
		}
		
		/// <summary>
		/// The result of levelsIsOk is discarded; the base version always returns true, so any real
		/// checks must come from overrides.
		/// </summary>
		public virtual void ValidateLevels()
		{
			levelsIsOk();
		}
		
		public virtual bool levelsIsOk()
        {
			return true;
        }
	}
	#endregion
}
