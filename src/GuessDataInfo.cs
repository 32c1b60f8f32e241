/*
 * Serializable guess record with the reasons it needs. GetErrChatIDByID scans GuessNeedReasons in
 * order and returns the CReasonErrChatID of the first entry whose ReasonID matches, or an empty
 * string when none does.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GuessDataInfo
{
    public string GuessID = string.Empty;
    public string GuessName = string.Empty;
    public string GuessDescription = string.Empty;
    public List<GuessNeedReasons> GuessNeedReasons;
    public string VerificationHp;
    public bool isNew = true;

    public void Init()
    {
    }

    public string GetErrChatIDByID(string reasonID)
    {
        for (int i = 0; i < GuessNeedReasons.Count; i++)
        {
            if (reasonID == GuessNeedReasons[i].ReasonID)
            {
                return GuessNeedReasons[i].CReasonErrChatID;
            }
        }
        return string.Empty;
    }
}
