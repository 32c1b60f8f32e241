/*
 * Starts a chat paragraph when this UI object is clicked and raises ChatEndCall when that chat
 * ends.
 */
using Norvario.SDK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ComponentChargeChat : MonoBehaviour, IPointerClickHandler {
    public string m_ParagraphId;

    public bool m_IsSave = true;

    public UnityEvent ChatEndCall = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData) {
        // && binds tighter than ||, so the click is ignored when the paragraph is saved and
        // already watched, or when m_ParagraphId.IsNull() holds.
        if (m_IsSave && GameDataManager.GetWatchChatData(m_ParagraphId) || m_ParagraphId.IsNull()) {
            return;
        }
        GameFactory.StartChat(m_ParagraphId, ChatEndCallBack, m_IsSave);
    }

    void ChatEndCallBack(string id) {
        ChatEndCall.Invoke();
    }
}
