/*
 * Serializable list of tip cost entries. GetTipInfoByID returns the first entry whose ID matches,
 * or null, and RemoveTipInfoByID removes only the first match and does nothing when none matches.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TipData
{
    public List<TipsInfo> TipConsume;

    public TipsInfo GetTipInfoByID(int id)
    {
        for (int i = 0; i < TipConsume.Count; i++)
        {
            if (TipConsume[i].ID == id)
            {
                return TipConsume[i];
            }
        }
        return null;
    }

    public void RemoveTipInfoByID(int id)
    {
        for (int i = 0; i < TipConsume.Count; i++)
        {
            if (TipConsume[i].ID == id)
            {
                TipConsume.RemoveAt(i);
                break;
            }
        }
    }
}
