/*
 * Serializable pair that records the level at which an item type first appears; the constructor
 * sets both fields.
 */
using System;
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal.Settings
{
	[Serializable]
	public class ItemLevelNum
	{
		[SerializeField] public ITEM_TYPE type;
		[SerializeField] public int levelFirstTime;

		public ItemLevelNum(ITEM_TYPE type, int levelFirstTime)
		{
			this.type = type;
			this.levelFirstTime = levelFirstTime;
		}
	}
}
