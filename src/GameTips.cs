/*
 * Tracks bought tip IDs in a list. Init always replaces the list with an empty one and must run
 * before IsUnLock or AddUnLock, which both scan it linearly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameTips
{
    public void Init()
    {
        TipIDs = new List<int>();
    }

    public bool IsUnLock(int ID)
    {
        for (int i = 0; i < TipIDs.Count; i++)
        {
            if (TipIDs[i] == ID)
            {
                return true;
            }
        }
        return false;
    }

    public bool AddUnLock(int ID)
    {
        bool flag = false;
        for (int i = 0; i < TipIDs.Count; i++)
        {
            if (TipIDs[i] == ID)
            {
                Debug.LogError("=====当前提示已经购买过了:" + ID + "======");
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            TipIDs.Add(ID);
        }
        // Returns true in both cases; a duplicate ID is only logged as already bought and is not
        // added again.
        return true;
    }

    public List<int> TipIDs;
}
