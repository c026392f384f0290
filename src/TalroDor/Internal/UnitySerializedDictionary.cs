using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// A dictionary that Unity can serialize: its entries are kept in two lists of keys and values
    /// while it is saved, and read back into the dictionary when it is loaded.
    /// </summary>
    public abstract class UnitySerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField] List<TKey> keyData = new List<TKey>();
        [SerializeField] List<TValue> valueData = new List<TValue>();

        public void OnBeforeSerialize()
        {
            keyData.Clear();
            valueData.Clear();
            foreach (var item in this)
            {
                keyData.Add(item.Key);
                valueData.Add(item.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            Clear();
            for (int i = 0; i < keyData.Count && i < valueData.Count; i++)
            {
                this[keyData[i]] = valueData[i];
            }
        }
    }
}
