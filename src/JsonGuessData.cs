/*
 * Stores the player's guesses as a serializable list mirrored by a private dictionary keyed by
 * GuessID, which Init rebuilds and which must exist before any lookup or add. AddGuessInfo keeps
 * only the first entry for each ID, storing a Tools.DeepCopy copy after calling its Init, and
 * RemoveGuess drops the first matching entry from both collections.
 */
using System;
using System.Collections.Generic;
using Norvario.SDK;

[Serializable]
public class JsonGuessData
{
    public List<GuessDataInfo> GuessData;
    private Dictionary<string, GuessDataInfo> m_GuessDataDic;

    public void Init()
    {
        if (GuessData == null)
        {
            GuessData = new List<GuessDataInfo>();
        }
        if (m_GuessDataDic == null)
        {
            m_GuessDataDic = new Dictionary<string, GuessDataInfo>();
        }
        foreach (var guess in GuessData)
        {
            m_GuessDataDic[guess.GuessID] = guess;
        }
    }

    public GuessDataInfo GetGuessInfoById(string id)
    {
        GuessDataInfo info;
        // An unknown ID returns null.
        m_GuessDataDic.TryGetValue(id, out info);

        return info;
    }

    public void AddGuessInfo(GuessDataInfo guessInfo)
    {
        GuessDataInfo guess;
        m_GuessDataDic.TryGetValue(guessInfo.GuessID, out guess);
        // An ID already present is ignored; the stored entry is not updated from the passed one.
        if (guess == null)
        {
            guess = Tools.DeepCopy<GuessDataInfo>(guessInfo);
            guess.Init();
            GuessData.Add(guess);
            m_GuessDataDic[guess.GuessID] = guess;
        }
    }

    public void RemoveGuess(string guessID)
    {
        for (int i = 0; i < GuessData.Count; i++)
        {
            if (GuessData[i].GuessID == guessID)
            {
                m_GuessDataDic.Remove(guessID);
                GuessData.RemoveAt(i);
                break;
            }
        }
    }
}
