/*
 * Serializable clue record with text and link IDs plus per-player progress flags; AskHp and
 * AnalyzeHp default to "0", isNew starts true and ReasoningFinishTime starts at -1.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Clue
{
    public string ID;
    public string NameID;
    public string AskHp = "0";
    public string AnalyzeHp = "0";
    public int AnalyzeOrAsk;
    public int AnalyzeTime;
    public string RoleID;
    public string ReasonID;
    public string DescribeID;
    public string ChatID;
    public string GuessID;
    public bool isNew = true;
    public bool isNewAsk;
    public List<string> AskRoles;
    public int StateAsk;
    public int StateAnalyze;
    public bool IsAnalyze = false;
    public bool IsView = false;
    public bool IsLookVideo = false;
    public long ReasoningFinishTime = -1;
}
