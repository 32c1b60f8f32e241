/*
 * Holds the player's clues as a serializable list mirrored by a dictionary keyed by clue ID, which
 * Init rebuilds from the list and which must exist before GetClueById or AddClue. AddClue stores a
 * copy of each new clue in both collections and posts the RefreshRedIcon notification.
 */
using System;
using System.Collections.Generic;
using Norvario.SDK;
using UnityEngine;

[Serializable]
public class CluesData
{
    public Dictionary<string, Clue> m_CluesDataDic { get; private set; }

    public void Init()
    {
        if (Clues == null)
        {
            Clues = new List<Clue>();
        }
        if (AnalyzeingClues == null)
        {
            AnalyzeingClues = new List<string>();
        }
        if (m_CluesDataDic == null)
        {
            m_CluesDataDic = new Dictionary<string, Clue>();
        }
        foreach (var clue in Clues)
        {
            // Indexer assignment means a duplicate ID in the list keeps the last entry instead of
            // throwing.
            m_CluesDataDic[clue.ID] = clue;
        }
    }

    public Clue GetClueById(string id)
    {
        if (id.IsNull()) return null;
        Clue clue;
        m_CluesDataDic.TryGetValue(id, out clue);
        // An ID not yet held returns null after a warning that the clue has not been obtained.
        if (clue == null)
            Debug.LogWarning("----线索还没有获得------线索ID:" + id);
        return clue;
    }

    public void AddClue(Clue clue)
    {
        if (clue != null)
        {
            Clue cl;
            m_CluesDataDic.TryGetValue(clue.ID, out cl);
            if (cl != null)
            {
                // An ID already held is ignored, so the red-icon notification fires only for clues
                // not held before.
                return;
            }

            // The stored object is the result of Tools.DeepCopy, not the caller's instance.
            Clue newclue = Tools.DeepCopy<Clue>(clue);
            Clues.Add(newclue);
            m_CluesDataDic[newclue.ID] = newclue;

            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon, null);
        }
    }

    public List<Clue> Clues;

    public List<string> AnalyzeingClues;
}
