/*
 * Serializable records for the case-closing flow, holding the chat, guess, role and reason IDs set
 * in the inspector; GuessNeedReasons also keeps a list of reason IDs recorded as wrong choices.
 */
using System;
using System.Collections.Generic;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class CloseCaseFlows {
    public string FlowID = string.Empty;

    public string CaseChatID = string.Empty;

    public string GuessID = string.Empty;

    public string GuessErrChatID = string.Empty;

    public string GuessSucChatID = string.Empty;

    public string RoleID = string.Empty;

    public string AskContent = string.Empty;
}

[Serializable]
public class GuessNeedReasons {

    public string ReasonID = string.Empty;

    public string[] ChoiceReasonIDS;

    public string CReasonErrChatID = string.Empty;

    public List<string> ChoiceErrIDs;

    /// <summary>
    /// Creates the list on first use and ignores duplicates, so each wrong ID is stored once.
    /// </summary>
    public void AddErrIDs(string id) {
        if (ChoiceErrIDs == null)
            ChoiceErrIDs = new List<string>();

        if (!ChoiceErrIDs.Contains(id)) {
            ChoiceErrIDs.Add(id);
        }
    }

    /// <summary>
    /// Linear scan for an exact string match against the recorded IDs.
    /// </summary>
    public bool IsInErrIds(string id) {
        for (int i = 0; i < ChoiceErrIDs.Count; i++) {
            if (id == ChoiceErrIDs[i]) {
                return true;
            }
        }
        return false;
    }
}

[Serializable]
public class GRMapInfo {
    public int index;
    public string ReasonID;
    public string RightReasonID;

    public bool IsShowErrTip;
}
