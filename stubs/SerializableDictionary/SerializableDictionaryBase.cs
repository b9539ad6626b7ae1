// Stand-in for the SerializableDictionary plug-in's base classes (not on this machine).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The plug-in's non-generic root; the game's SerializableDictionary.Storage&lt;T&gt; derives from its Storage.</summary>
public abstract class SerializableDictionaryBase
{
    public abstract class Storage { }
}

/// <summary>A Dictionary that Unity can serialize: the entries are kept as two lists, copied across by the callbacks.</summary>
[Serializable]
public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField] List<TKey> m_Keys = new List<TKey>();
    [SerializeField] List<TValue> m_Values = new List<TValue>();

    public void OnBeforeSerialize()
    {
        m_Keys = new List<TKey>(Keys);
        m_Values = new List<TValue>(Values);
    }

    public void OnAfterDeserialize()
    {
        Clear();
        if (m_Keys == null || m_Values == null) return;
        for (int i = 0; i < m_Keys.Count && i < m_Values.Count; i++) this[m_Keys[i]] = m_Values[i];
    }
}
