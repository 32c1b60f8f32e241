/*
 * Holds the player's reasons in a serializable list mirrored by a dictionary keyed by ID, which
 * Init rebuilds and which must exist before lookups or adds. GetReasonById returns null for a null
 * or unknown ID. AddReason builds a new Reason from the passed one and stores it in both
 * collections only when its ID is not present yet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ReasonsData
{
    public Dictionary<string, Reason> m_ReasonsDataDic { get; private set; }

    public void Init()
    {
        if (Reasons == null)
        {
            Reasons = new List<Reason>();
        }
        if (m_ReasonsDataDic == null)
        {
            m_ReasonsDataDic = new Dictionary<string, Reason>();
        }
        foreach (var reason in Reasons)
        {
            m_ReasonsDataDic[reason.ID] = reason;
        }
    }

    public Reason GetReasonById(string id)
    {
        if (id == null) return null;
        Reason Reason;
        m_ReasonsDataDic.TryGetValue(id, out Reason);
        return Reason;
    }

    public void AddReason(Reason reason)
    {
        // Eight fields are assigned one by one rather than deep-copied, so any reference-typed
        // ones are shared with the passed reason; other Reason fields keep their defaults.
        Reason newReason = new Reason();
        newReason.ID = reason.ID;
        newReason.NameID = reason.NameID;
        newReason.DescribeID = reason.DescribeID;
        newReason.Lv1Reasons = reason.Lv1Reasons;
        newReason.Lv2Reasons = reason.Lv2Reasons;
        newReason.Lv3Reasons = reason.Lv3Reasons;
        newReason.ChatID = reason.ChatID;
        newReason.Archive = reason.Archive;
        Reason r;
        m_ReasonsDataDic.TryGetValue(newReason.ID, out r);
        if (r != null)
        {
            // An ID already stored is ignored, leaving the existing entry unchanged.
            return;
        }
        m_ReasonsDataDic[newReason.ID] = newReason;
        Reasons.Add(newReason);
    }

    public List<Reason> Reasons;
}
