/*
 * Base for mission-four panels. m_Value stores a "0"/"1" completion marker under m_OperationName,
 * Complete toggles the two object lists, and Open runs the panel's chat through
 * GameFactory.CanStartChat and marks the panel complete in its callback.
 */
using UnityEngine;

public class M4PanleBase : PanelBase
{
    public string m_OperationName;
    public GameObject[] m_ObjActiveTrue;
    public GameObject[] m_ObjActiveFalse;
    public string m_OpenChatID;

    public string m_Value
    {
        get
        {
            // Unsaved keys read as "0", so a new panel starts incomplete and Init skips Complete.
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
            // Null slots in either array are skipped instead of throwing.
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
        GameFactory.CanStartChat(m_OpenChatID, (chatID) =>
        {
            m_Value = "1";
            Complete();
        });
    }
}
