/*
 * Serializable helpers for Unity serialization and JsonUtility. They cover a dictionary wrapper
 * that flattens to parallel key and value lists, a list wrapper, a guess's verification record
 * with its reason-map entries, and a container of three chat-ID arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public List<TKey> keys = null;
    [SerializeField]
    public List<TValue> values = null;
    private Dictionary<TKey, TValue> target = null;

    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }
    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Keys and values are paired by index up to the shorter list, so extra entries in the
        // longer list are dropped, and Dictionary.Add throws on a duplicate key.
        var count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}


//理由验证数据列表类
[Serializable]
public class GuessReasonMapItem
{
    /// <summary>
    /// 理由ID
    /// </summary>
    public string GusesID;
    public bool  IsVerify;
    public bool IsAlreadyVerify;
    public List<GRMapInfo> GRMapInfoList;

    /// <summary>
    /// Returns the first entry whose RightReasonID equals rightID, or null when none does.
    /// </summary>
    public GRMapInfo GetGRMapInfoByRightID(string rightID)
    {
        for (int i = 0; i < GRMapInfoList.Count; i++)
        {
            if (GRMapInfoList[i].RightReasonID == rightID)
            {
                return GRMapInfoList[i];
            }
        }
        return null;
    }
}

[Serializable]
public class JsonChatIDs
{
    public ChatIdData[] ChatIDs;
    public ChatIdData[] ChatIDs2;
    public ChatIdData[] ChatIDs3;
}

[Serializable] 
public class SerializationList<T>
{
    [SerializeField] private List<T> target;
    public SerializationList(List<T> target)
    {
        this.target = target;
    }
    public List<T> ToList() { return target; }
}
