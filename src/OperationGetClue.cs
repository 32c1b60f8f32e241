/*
 * Clicking grants clues once and marks the operation complete. If the last listed chat is still
 * unwatched, it then plays m_ChatIDs in order. Complete sets isGet, so any later click only plays
 * a sound and shows a notice.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class OperationGetClue : OperationBase, IPointerClickHandler
{
    public string[] m_GetClueNames;
    public string[] m_ChatIDs;

    private bool isGet;
    private int chat_index;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isGet)
        {
            SoundManager.Instance.PlayEffect(SoundName.alreadyGet_e);
            UIRoot.Instance.ShowTopText(LanguageManager.GetText("SYS1069"));
            return;
        }
        if (m_GetClueNames.Length > 0)
        {
            GameDataManager.Instance.AddClues(m_GetClueNames);
            UIRoot.Instance.ShowGetClueEffect(m_GetClueNames);
            UIRoot.Instance.ShowTopText(LanguageManager.GetText("SYS1021") + LanguageManager.GetText(m_GetClueNames[0]));
            if (m_OperationName == "GetClue1103")
            {
                MissionManager.Instance.ClosePop();
            }
        }
        m_Value = "1";
        Complete();
        // Only the last chat id is checked, so the whole sequence is skipped once the final
        // dialogue has been watched. Playback starts after a 0.1 second delay.
        if (m_ChatIDs.Length > 0 && !GameDataManager.GetWatchChatData(m_ChatIDs[m_ChatIDs.Length - 1]))
        {
            CoroutineManager.Instance.DelayStart(0.1f, () =>
            {
                StartChat();
            });
            
        }
    }

    protected void StartChat()
    {
        
        GameFactory.StartChat(m_ChatIDs[chat_index], (string chatID)=>
        {
            // Each dialogue's end callback advances chat_index and starts the next dialogue, until
            // the array is used up.
            chat_index++;
            if (chat_index < m_ChatIDs.Length)
            {
                StartChat();
            }
        }, true);
        
    }
    public override void Complete()
    {
        base.Complete();
        isGet = true;
    }
}
