/*
 * Serializable dictionary of LEVELS lists keyed by list name; LevelManagerInterface looks lists up
 * in it by name.
 */
using System;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.DrawClimber;

namespace TalroDor.Internal.Settings
{
	[Serializable]
	public class DicLEVELS : UnitySerializedDictionary<string, LEVELS>
	{
	}
	
}
