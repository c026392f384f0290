/*
 * Colour settings asset that applies per-level-group colour tables to materials. levelColors is a
 * list of tables that map a key to a Color, and dicoKeyMat maps each key to the materials that
 * take that key's colour. SetColors picks a table from the level number and changeColorFrequency,
 * then sets each material's colour directly or tweens it with DOTween. Refresh and
 * OnKeyListChanged keep keys, the tables and dicoKeyMat in step.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace TalroDor.Internal.Settings
{
	[CreateAssetMenu(menuName = "AA/ColorManager" ,fileName = "_____________ColorManager")]
	public class IColorManager : SOSingleton<IColorManager>
	{
		public override void INIT()
		{
			_instance = this;
		}

		[Serializable]
		public class AAMaterial
		{
			[SerializeField] public Material material;

			/// <summary>
			/// Empty when no material is assigned.
			/// </summary>
			public string name => material == null ? "" : material.name;
			
			public AAMaterial()
			{
				material = null;
			}
			public AAMaterial(Material mat)
			{
				this.material = mat;
			}
		}


		
		[Serializable]
		public class StringColorDictionary : SerializableDictionary<string, Color>
		{
		}
		
		public class ColorKey
		{
			public string key;
			/// <summary>
			/// Reads keys from the singleton, so it throws a NullReferenceException if INIT has not
			/// run.
			/// </summary>
			public List<string> FilteredEnum => SOSingleton<IColorManager>.instance.keys;
		}
		
		[SerializeField] GlobalInt changeColorFrequency;
		/// <summary>
		/// Used as a divisor in SetColors, so a value of 0 throws DivideByZeroException.
		/// </summary>
		int FREQUENCY => changeColorFrequency.value;
		static Color GetButtonColor() => Color.blue;

		
		[Serializable] 
		public class SerializableDictionary<TKey, TValue>
			: SerializableDictionaryBase<TKey, TValue, TValue> {
			public SerializableDictionary() { }
			public SerializableDictionary(System.Collections.Generic.IDictionary<TKey, TValue> dict) : base(dict) { }
			protected SerializableDictionary(System.Runtime.Serialization.SerializationInfo info,
				System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
			/// <summary>
			/// The storage element type is TValue itself, so getting and setting a value just index
			/// the array.
			/// </summary>
			protected override TValue GetValue(TValue[] storage, int i) { return storage[i]; }
			protected override void SetValue(TValue[] storage, int i, TValue value) { storage[i] = value; }
		}
		
		/// <summary>
		/// Holds the union of keys across all tables and is rebuilt by Refresh.
		/// </summary>
		[HideInInspector][SerializeField] List<string> keys;

		/// <summary>
		/// Collects distinct keys in first-seen order, then gives each key an empty material list
		/// if it has none. Existing dicoKeyMat entries are kept, and keys no table uses any more
		/// are not removed.
		/// </summary>
		private void Refresh()
		{
			keys = new List<string>();
			foreach (var item in levelColors)
			{
				foreach (var item2 in item.stringColorDictionary)
				{
					if(!keys.Contains(item2.Key))
						keys.Add(item2.Key);
				}
			}

			if (dicoKeyMat == null)
				dicoKeyMat = new Dictionary<string, List<AAMaterial>>();
			foreach (var item in keys)
			{
				if(!dicoKeyMat.ContainsKey(item))
					dicoKeyMat.Add(item, new List<AAMaterial>());
			}
		}
		
		/// <summary>
		/// Works in the opposite direction from Refresh: every key in keys is added to each table
		/// that lacks it, as opaque white, and then material lists are added for new keys in the
		/// same way.
		/// </summary>
		private void OnKeyListChanged()
		{
			foreach (var key in keys)
			{
				foreach (var color in levelColors)
				{
					var dic = color.stringColorDictionary;
					if(!dic.ContainsKey(key))
						dic.Add(key, new Color(1,1,1,1));
				}
			}
			
			if (dicoKeyMat == null)
				dicoKeyMat = new Dictionary<string, List<AAMaterial>>();
			foreach (var item in keys)
			{
				if(!dicoKeyMat.ContainsKey(item))
					dicoKeyMat.Add(item, new List<AAMaterial>());
			}
		}
		
		public virtual void OnBeginLevelColorList(int index)
		{
			
		}
		
		public virtual void OnEndLevelColorList(int index)
		{
		}

		[Serializable]
		public class LevelColors
		{
			[OdinSerialize]
			public StringColorDictionary stringColorDictionary;
			
			public LevelColors(List<string> keys)
			{
				if(stringColorDictionary == null)
					stringColorDictionary = new StringColorDictionary();
				foreach (var item in keys)
				{
					stringColorDictionary.Add(item, new Color(1,1,1,1));	
				}
			}
			public LevelColors(StringColorDictionary _stringColorDictionary)
			{
				if(stringColorDictionary == null)
					stringColorDictionary = new StringColorDictionary();
				foreach (var item in _stringColorDictionary)
				{
					stringColorDictionary.Add(item.Key, item.Value);	
				}
			}
			/// <summary>
			/// Copies the entries one by one, so the new table starts with the same colours but
			/// does not share the source's dictionary.
			/// </summary>
			public LevelColors(LevelColors l)
			{
				if(stringColorDictionary == null)
					stringColorDictionary = new StringColorDictionary();
				foreach (var item in l.stringColorDictionary)
				{
					stringColorDictionary.Add(item.Key ,item.Value);
				}
			}
		}
		public List<LevelColors> levelColors;

		/// <summary>
		/// Cloning the last table means a new level group inherits the previous group's colours.
		/// The very first table starts from keys, all white, or empty when keys is null.
		/// </summary>
		public virtual void CreateNewEntryInDictionary()
		{
			Debug.Log("On Clicked + button - CreateNewEntryInDictionary");
			if (levelColors == null)
				levelColors = new List<LevelColors>();
			if (levelColors.Count > 0)
				levelColors.Add(new LevelColors(levelColors[levelColors.Count - 1]));
			else
				levelColors.Add(new LevelColors(keys ?? new List<string>()));
		}
		
		/// <summary>
		/// Returns false when levelColors is null, when SUtil.Get yields null, or when the table
		/// lacks the key.
		/// </summary>
		public virtual bool ContainsColor(int colorIndex, string valueName)
		{
			if (levelColors != null)
			{
				var currentColor = SUtil.Get(levelColors, colorIndex);
				if (currentColor != null && currentColor.stringColorDictionary != null && currentColor.stringColorDictionary.ContainsKey(valueName))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Does no checks of its own; SetColors calls ContainsColor before calling it.
		/// </summary>
		public virtual Color GetColor(int colorIndex, string valueName)
		{
			return SUtil.Get(levelColors, colorIndex).stringColorDictionary[valueName];
		}

		public Dictionary<string, List<AAMaterial>> dicoKeyMat;

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for a key with no entry.
		/// </summary>
		public virtual  List<AAMaterial> GetMat(string valueName)
		{
			return dicoKeyMat[valueName];
		}

		/// <summary>
		/// The table index is (level - 1) / FREQUENCY using integer division: with FREQUENCY 5,
		/// levels 1 to 5 use table 0 and level 6 uses table 1. Materials with no colour for that
		/// key are skipped.
		/// </summary>
		public virtual void SetColors(int currentLevel)
		{	
			currentLevel--;
			var index = currentLevel / FREQUENCY;
			if (dicoKeyMat != null)
			{
				foreach (var keyValuePair in dicoKeyMat)
				{
					if (keyValuePair.Value != null)
					{
						foreach (var mat in keyValuePair.Value)
						{
							if (mat != null && mat.material != null && ContainsColor(index, keyValuePair.Key))
							{
								mat.material.color = GetColor(index, keyValuePair.Key);
							}
							else
								continue;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Chooses the table in the same way as the other overload, but tweens each colour over
		/// duration seconds with DOColor instead of setting it at once.
		/// </summary>
		public virtual void SetColors(int currentLevel, float duration)
		{	
			currentLevel--;
			var index = currentLevel / FREQUENCY;
			if (dicoKeyMat != null)
			{
				foreach (var keyValuePair in dicoKeyMat)
				{
					if (keyValuePair.Value != null)
					{
						foreach (var mat in keyValuePair.Value)
						{
							if (mat != null && mat.material != null && ContainsColor(index, keyValuePair.Key))
							{
								mat.material.DOColor(GetColor(index, keyValuePair.Key), duration);
							}
							else
								continue;
						}
					}
				}
			}
		}
	}
}
