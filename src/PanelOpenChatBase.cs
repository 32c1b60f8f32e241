/*
 * A panel that, on open, can show the tip red icon and then starts the story paragraph
 * m_ParagraphId through GameFactory. The chat is skipped when the id is null or shorter than two
 * characters, or when saving is on and the paragraph is already marked watched.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 判断是否需要播放剧情的面板基类
/// </summary>
public class PanelOpenChatBase : PanelBase
{
    /// <summary>
    /// 剧情段落id
    /// </summary>
    public string m_ParagraphId = null;
    /// <summary>
    /// 是否保存已播放状态
    /// </summary>
    public bool m_IsSave = true;
    /// <summary>
    /// 是否显示小红点
    /// </summary>
    public bool m_IsShowTipRedIcon = true;
    /// <summary>
    /// 剧情结束后回调
    /// </summary>
    public UnityEvent ChatEndCall = new UnityEvent();

    public override void Open()
    {
        base.Open();
        if (m_IsShowTipRedIcon)
        {
            ShowTipRedIcon();
        }

        // With m_IsSave false the watched check is skipped, so the chat replays on every open; an
        // id such as "7" is always skipped as too short.
        if ((m_IsSave && GameDataManager.GetWatchChatData(m_ParagraphId)) || (m_ParagraphId == null || m_ParagraphId.Length < 2))
        {
            return;
        }

        GameFactory.StartChat(m_ParagraphId, ChatEndCallBack, m_IsSave);
    }

    /// <summary>
    /// The id passed back by the chat is ignored; ChatEndCall listeners get no arguments.
    /// </summary>
    private void ChatEndCallBack(string id)
    {
        ChatEndCall.Invoke();
    }
}
