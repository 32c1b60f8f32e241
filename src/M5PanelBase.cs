/*
 * Base for this mission's panels. Completion is saved as the string "1" under m_OperationName.
 * Init calls Complete when the saved value is already "1". Open plays the m_OpenChatID chats in
 * order unless the last one has been watched. Either way ChatEnd then saves "1" and runs Complete,
 * which switches the two object lists and skips null entries.
 */
using UnityEngine;
using DG.Tweening;

public class M5PanelBase : PanelBase
{
    public string m_OperationName;

    public GameObject[] m_ObjActiveTrue;
    public GameObject[] m_ObjActiveFalse;

    public string[] m_OpenChatID;

    public bool m_IsOpenShowTipRedIcon;

    /// <summary>
    /// Each assignment is saved at once. Reading returns "0" when nothing has been saved.
    /// </summary>
    public string m_Value
    {
        set
        {
            GameDataManager.SaveData(m_OperationName, value + "");
        }
        get
        {
            return GameDataManager.GetData(m_OperationName, "0");
        }
    }

    public override void Init()
    {
        base.Init();
        if(m_Value == "1")
        {
            Complete();
        }
    }

    public virtual void Complete()
    {
        for (int i = 0; i < m_ObjActiveTrue.Length; i++)
        {
            if (m_ObjActiveTrue[i] != null)
            {
                m_ObjActiveTrue[i].SetActive(true);
            }
        }

        for (int i = 0; i < m_ObjActiveFalse.Length; i++)
        {
            if (m_ObjActiveFalse[i] != null)
            {
                m_ObjActiveFalse[i].SetActive(false);
            }
        }
    }

    public override void Open()
    {
        base.Open();
        ShowTipRedIcon();

        // Only the last ID decides. If it has been watched, every chat is treated as done and the
        // panel completes without waiting.
        if (m_OpenChatID.Length > 0 && !GameDataManager.GetWatchChatData(m_OpenChatID[m_OpenChatID.Length - 1]))
        {
            CoroutineManager.Instance.DelayStart(0.45f, () =>
            {
                OpenStartChat();
            });
        }
        else
        {
            ChatEnd();
        }
    }

    /// <summary>
    /// Never reset, so within one instance the chain picks up from the index it last reached.
    /// </summary>
    int chat_index = 0;
    protected void OpenStartChat()
    {
        // Each chat's callback advances the index and starts the next chat. ChatEnd runs after the
        // last one.
        GameFactory.StartChat(m_OpenChatID[chat_index], (chatID) =>
        {
            chat_index++;
            if (chat_index < m_OpenChatID.Length)
            {
                OpenStartChat();
            }
            else
            {
                ChatEnd();
            }
        });
    }

    protected void ChatEnd()
    {
        m_Value = "1";
        Complete();
    }

}
