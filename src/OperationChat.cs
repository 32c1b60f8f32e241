/*
 * Clicking the object plays the dialogue named by m_ChatId. When that dialogue ends, the code
 * grants clues, removes others, marks the operation complete and can chain a follow-up dialogue.
 * m_Value is set to "1" before Complete, and together with the watched-chat record it blocks
 * repeat clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OperationChat : OperationBase, IPointerClickHandler
{
    public string[] m_GetClueNames;
    public string[] m_DeleteClueNames;
    public string m_ChatId;
    public string m_EndChatID;
    /// <summary>
    /// 聊完这次对话才有线索
    /// </summary>
    public bool m_IsSave = true;

    public UnityEngine.Events.UnityEvent ChatEndCall = new UnityEngine.Events.UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        // The click is ignored only when all three hold: saving is on, the dialogue was already
        // watched, and this operation already completed.
        if (m_IsSave&&GameDataManager.GetWatchChatData(m_ChatId) && m_Value == "1")
            return;
        // An id of one character or less skips the chat window and runs the end handling
        // immediately.
        if (m_ChatId.Length>1)
        {
            WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat(m_ChatId, ChatEndCallBack, m_IsSave);
        }
        else
        {
            ChatEndCallBack(m_ChatId);
        }

    }
    private void ChatEndCallBack(string id)
    {
        ChatEndCall.Invoke();
        if (m_GetClueNames != null && m_GetClueNames.Length > 0)
        {
            GameDataManager.Instance.AddClues(m_GetClueNames);

            GameDataManager.DeleteArrayData(AppConst.CluesTag, m_DeleteClueNames);
            UIRoot.Instance.ShowGetClueEffect(m_GetClueNames);
            UIRoot.Instance.ShowTopText(LanguageManager.GetText("SYS1021") + LanguageManager.GetText(m_GetClueNames[0]));
        }
        m_Value = "1";
        Complete();
        if(m_EndChatID.Length>0)
        {
            WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat(m_EndChatID, (string chid) =>
            {
                // Only the follow-up dialogue with id "S6021" can clear the guideing flag, and
                // only while the "ShowGuideHP" setting is false.
                if (chid == "S6021")
                {
                    if (GameDataManager.GetSetttingData("ShowGuideHP", false) == false)
                    {
                        GameDataManager.Instance.guideing = false;
                    }
                    
                }

            }, true);
        }
    }
}
