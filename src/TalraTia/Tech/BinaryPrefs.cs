using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TalraTia.Tech
{
    /// <summary>
    /// The meta layer's saved values, ints and strings by key, kept in a binary file beside the
    /// PlayerPrefs under Application.persistentDataPath. The file is read on first use in a launch
    /// and written by ForceSave, and by BinaryPrefsSaver when the game pauses or quits.
    /// </summary>
    public static class BinaryPrefs
    {
        private const string FileName = "BinaryPrefs.bytes";

        private const byte IntType = 0;
        private const byte StringType = 1;

        private static Dictionary<string, object> values;
        private static BinaryPrefsSaver saver;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        /// <summary>
        /// The saver lives as long as the launch: when it is gone, a new launch began, and what was
        /// not saved in the last one is forgotten as the file is read again.
        /// </summary>
        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || saver == null)
                {
                    Load();
                }
                return values;
            }
        }

        private static void Load()
        {
            values = new Dictionary<string, object>();
            if (File.Exists(FilePath))
            {
                // A damaged file keeps the values read before the damage.
                try
                {
                    using (BinaryReader reader = new BinaryReader(File.OpenRead(FilePath)))
                    {
                        int count = reader.ReadInt32();
                        for (int i = 0; i < count; i++)
                        {
                            string key = reader.ReadString();
                            if (reader.ReadByte() == IntType)
                                values[key] = reader.ReadInt32();
                            else
                                values[key] = reader.ReadString();
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("BinaryPrefs: " + FilePath + " could not be read whole: " + e.Message);
                }
            }
            saver = SingletonMB<BinaryPrefsSaver>.Instance;
        }

        public static int GetInt(string _key, int _defaultValue = 0)
        {
            return Values.TryGetValue(_key, out object value) && value is int intValue ? intValue : _defaultValue;
        }

        public static void SetInt(string _key, int _value)
        {
            Values[_key] = _value;
        }

        public static string GetString(string _key, string _defaultValue = "")
        {
            return Values.TryGetValue(_key, out object value) && value is string stringValue ? stringValue : _defaultValue;
        }

        public static void SetString(string _key, string _value)
        {
            Values[_key] = _value ?? "";
        }

        public static bool HasKey(string _key)
        {
            return Values.ContainsKey(_key);
        }

        public static void DeleteKey(string _key)
        {
            Values.Remove(_key);
        }

        /// <summary>
        /// Writes every value to the file now.
        /// </summary>
        public static void ForceSave()
        {
            Dictionary<string, object> current = Values;
            using (BinaryWriter writer = new BinaryWriter(File.Create(FilePath)))
            {
                writer.Write(current.Count);
                foreach (KeyValuePair<string, object> pair in current)
                {
                    writer.Write(pair.Key);
                    if (pair.Value is int intValue)
                    {
                        writer.Write(IntType);
                        writer.Write(intValue);
                    }
                    else
                    {
                        writer.Write(StringType);
                        writer.Write((string)pair.Value);
                    }
                }
            }
        }
    }
}
