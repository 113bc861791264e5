using System.Collections.Generic;
using UnityEngine;

/// Use this when you want to serialization with the dictionary type.
///JsonUtility.ToJson(new Serialization<TKey, TValue>(dictionary));
/// Deserialize with JsonUtility.FromJson<Serialization<TKey, TValue>>(jsonData).ToDictionary();
///Serialization<TKey, TValue> serialization = new Serialization<TKey, TValue>(dictionary);
///
///If you want to serialize Dictionary type scriptInfo,
///JsonUtility.ToJson(new Serialization<int, ScriptInfo>(serialization));
///Deserialization by    JsonUtility.FromJson<Serialization<int, ScriptInfo>>(jsonData).ToDictionary();

[System.Serializable]
public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
{
    /// <summary>
    /// JsonUtility cannot write a Dictionary, so the pairs are stored as two parallel lists.
    /// </summary>
    [SerializeField]
    List<TKey> keys;
    [SerializeField]
    List<TValue> values;
    Dictionary<TKey, TValue> target;

    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    public Serialization(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public void OnBeforeSerialize()
    {
        // Keys and Values of one dictionary enumerate in matching order, so index i pairs them.
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
        Debug.Log("1");
    }

    public void OnAfterDeserialize()
    {
        Debug.Log("2");
        // Extra entries in the longer list are dropped. A duplicate key makes Add throw.
        int count = System.Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (int i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}
