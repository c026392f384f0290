// Stand-in for the SerializableDictionaryBase script (a Dictionary that Unity can serialize), which
// is not in this repository: a small working replacement that keeps its pairs in two arrays while
// it is copied or saved, through the storage accessors the subclass gives.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public abstract class SerializableDictionaryBase<TKey, TValue, TValueStorage> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField] TKey[] m_keys;
    [SerializeField] TValueStorage[] m_values;

    public SerializableDictionaryBase() { }
    public SerializableDictionaryBase(IDictionary<TKey, TValue> dict) : base(dict) { }
#pragma warning disable SYSLIB0051
    protected SerializableDictionaryBase(SerializationInfo info, StreamingContext context) : base(info, context) { }
#pragma warning restore SYSLIB0051

    protected abstract TValue GetValue(TValueStorage[] storage, int i);
    protected abstract void SetValue(TValueStorage[] storage, int i, TValue value);

    public void OnBeforeSerialize()
    {
        m_keys = new TKey[Count];
        m_values = new TValueStorage[Count];
        int i = 0;
        foreach (var pair in this)
        {
            m_keys[i] = pair.Key;
            SetValue(m_values, i, pair.Value);
            i++;
        }
    }

    public void OnAfterDeserialize()
    {
        if (m_keys == null || m_values == null) return;
        Clear();
        for (int i = 0; i < m_keys.Length && i < m_values.Length; i++)
            this[m_keys[i]] = GetValue(m_values, i);
        m_keys = null;
        m_values = null;
    }
}
