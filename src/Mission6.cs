/*
 * After the base check, counts every clue whose ID starts with "16" and plays S7025 when the
 * mission's clue count is exactly one less. For example, 9 mission clues against 10 such clues
 * triggers the chat. Substring(0, 2) needs each clue ID to have at least two characters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Mission6 : MissionBase
{
    public Image m_Flashlight;
    public override void CheckGetClue()
    {
        base.CheckGetClue();
        List<Clue> misclues = GameDataManager.Instance.GetMissionClues();
        List<Clue> clues = GameDataManager.Instance.clues.Clues;
        List<Clue> m6Clubs = new List<Clue>();
        for (int i = 0; i < clues.Count; i++)
        {
            if (clues[i].ID.Substring(0, 2) == "16")
            {
                m6Clubs.Add(clues[i]);
            }
        }
         
        if (misclues.Count == m6Clubs.Count-1)
        {
            GameFactory.StartChat("S7025", null, true);
        }
        
    }
}
