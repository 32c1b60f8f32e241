/*
 * Keeps, per guess ID, the reasons mapped to that guess, in a serializable list mirrored by a
 * private dictionary keyed by GusesID. Init fills the dictionary from the list and must run before
 * any other call. Added items go into both collections, an add for an ID already present
 * overwrites IsVerify and GRMapInfoList on the stored entry instead of adding another, and
 * RemoveMapData drops an entry from both.
 */
using System;
using System.Collections.Generic;
using Norvario.SDK;
using UnityEngine;

[Serializable]
public class GuessReasonMapData
{
    public List<GuessReasonMapItem> GRMapInfoList;
    private Dictionary<string, GuessReasonMapItem> m_DataDic;

    public void Init()
    {
        if (GRMapInfoList == null)
        {
            GRMapInfoList = new List<GuessReasonMapItem>();
        }

        if (m_DataDic == null)
        {
            m_DataDic = new Dictionary<string, GuessReasonMapItem>();
        }

        for (int i = 0; i < GRMapInfoList.Count; i++)
        {
            m_DataDic[GRMapInfoList[i].GusesID] = GRMapInfoList[i];
        }
    }

    public GuessReasonMapItem GetItemById(string id)
    {
        GuessReasonMapItem guessReasonMapItem;
        // An unknown ID returns null.
        m_DataDic.TryGetValue(id, out guessReasonMapItem);

        return guessReasonMapItem;
    }

    public void NewGuessReasonMapItem(string guessID)
    {
        GuessReasonMapItem guessReasonMapItem = new GuessReasonMapItem();
        guessReasonMapItem.GusesID = guessID;
        // A new item starts with an empty reason list and is registered in both the list and the
        // dictionary.
        guessReasonMapItem.GRMapInfoList = new List<GRMapInfo>();
        GRMapInfoList.Add(guessReasonMapItem);
        m_DataDic[guessReasonMapItem.GusesID] = guessReasonMapItem;
    }

    public void AddGuessReasonMapItem(GuessReasonMapItem item)
    {
        if (item != null)
        {
            GuessReasonMapItem map;
            m_DataDic.TryGetValue(item.GusesID, out map);
            if (map != null)
            {
                // The entry to update is found by scanning the list; the first one with a matching
                // GusesID is changed and the loop stops.
                for (int i = 0; i < GRMapInfoList.Count; i++)
                {
                    if (GRMapInfoList[i].GusesID == item.GusesID)
                    {
                        GuessReasonMapItem guessMap = GRMapInfoList[i];
                        guessMap.IsVerify = item.IsVerify;
                        // The incoming list is assigned by reference, so later changes to
                        // item.GRMapInfoList also show in the stored entry.
                        guessMap.GRMapInfoList = item.GRMapInfoList;
                        break;
                    }
                }
            }
            else
            {
                // A new ID is stored as a Tools.DeepCopy result rather than the caller's object.
                GuessReasonMapItem newGuessMap = Tools.DeepCopy<GuessReasonMapItem>(item);
                GRMapInfoList.Add(newGuessMap);
                m_DataDic[newGuessMap.GusesID] = newGuessMap;
            }
        }
        else
        {
            Debug.LogError("--------Add is null--------");
        }
    }

    public void RemoveMapData(string GusesID)
    {
        for (int i = 0; i < GRMapInfoList.Count; i++)
        {
            if (GRMapInfoList[i].GusesID == GusesID)
            {
                // Only the first matching entry is removed; an unknown ID changes nothing.
                m_DataDic.Remove(GusesID);
                GRMapInfoList.RemoveAt(i);
                break;
            }
        }
    }
}
