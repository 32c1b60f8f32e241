/*
 * Base class for this chapter's panels. Each panel keeps a saved completion value under
 * m_OperationName, and Complete switches the listed objects on and off. Open plays the opening
 * chats in sequence unless the last one has been seen. Completion then saves "1", so Init
 * re-applies Complete on later loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class M7PanelBase : PanelBase
{
    public string m_OperationName;
    public GameObject[] m_ObjActiveTrue;
    public GameObject[] m_ObjActiveFalse;
    public LockBase[] m_InitLockBase;
    public string[] m_OpenChatID;
    [HideInInspector]
    public bool m_IsOpenShowTipRedIcon;

    public string m_Value
    {
        get
        {
            // Stored as a string under m_OperationName. It is "0" when nothing is saved and "1"
            // once ChatEnd has run.
            return GameDataManager.GetData(m_OperationName, "0");
        }
        set
        {
            GameDataManager.SaveData(m_OperationName, value.ToString());
        }
    }

    public override void Init()
    {
        base.Init();
        if (m_Value == "1")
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

        // Only the last ID is checked, so a partly watched list is replayed starting from
        // chat_index.
        if (m_OpenChatID.Length > 0 &&
            !GameDataManager.GetWatchChatData(m_OpenChatID[m_OpenChatID.Length - 1]))
        {
            CoroutineManager.Instance.DelayStart(0.45f, delegate ()
            {
                OpenStartChat();
            });
        }
        else
        {
            ChatEnd();
        }

        if (!GameDataManager.GetWatchChatData("S8020"))
        {
            GameFactory.M7ShowChat();
        }
    }

    protected void OpenStartChat()
    {
        // Plays m_OpenChatID[chat_index], and each callback advances the index. With two IDs, it
        // plays index 0, then index 1, and at index 2 it calls ChatEnd.
        GameFactory.StartChat(m_OpenChatID[chat_index], delegate (string chatID)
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
        },true);
    }

    private int chat_index = 0;
    public virtual void ChatEnd()
    {
        m_Value = "1";
        Complete();

        
    }
}
