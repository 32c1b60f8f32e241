/*
 * Holds the item array that JsonUtility fills from the purchase config. Items can be found by
 * numeric ID or by store product ID; each lookup scans in order and returns the first match, or
 * null when nothing matches.
 */
using UnityEngine;
using System;


[Serializable]
public class IAPConfig
{
    public IAPItem[] iAPConfig;

    public IAPItem GetIAPItemByID(int ID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }

    public IAPItem GetIAPItemByProductID(string ID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].Product_ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }
}
