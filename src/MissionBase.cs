/*
 * Base behaviour for a mission scene. Init records the mission name and replays AnalyzeOk for each
 * clue the saved data marks as finished, which restores scene objects to their post-analysis
 * state. Open brings the mission to the front and records it as LastMission, while Close hides it
 * and closes all panels and pops through MissionManager. Panel lookups by name go through the
 * dictionary held by MissionManagerEx.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionBase : MonoBehaviour
{
    public bool m_CloseDestroy;

    /// <summary>
    /// 关卡名字
    /// </summary>
    /// <value>The m_ mission name.</value>
    public MissionName m_MissionName { get; set; }

    /// <summary>
    /// Each entry lists what to show, hide, make clickable and fade for one clue ID.
    /// </summary>
    public AnalyzeOkItem[] m_AnalyzeOkItem;


    Dictionary<string, PanelBase> m_PanelDic = new Dictionary<string, PanelBase>();

    public virtual void Init(MissionName Name)
    {
        m_MissionName = Name;

        //根据Clue来恢复已经分析成功了的
        List<Clue> clues = GameDataManager.Instance.GetMissionClues();
        foreach (Clue clue in clues)
        {
            // AnalyzeOrAsk chooses which state field counts: 1 reads StateAnalyze and 2 reads
            // StateAsk, with 1 meaning done. Other values are skipped.
            if (clue.AnalyzeOrAsk == 1)
            {
                if (clue.StateAnalyze == 1)
                {
                    AnalyzeOk(clue.ID);
                }
            }
            else if (clue.AnalyzeOrAsk == 2)
            {
                if (clue.StateAsk == 1)
                {
                    AnalyzeOk(clue.ID);
                }
            }
        }
    }

    /// <summary>
    /// 开关关卡显示
    /// </summary>
    public virtual void Open()
    {
        // Moving to the last sibling draws this mission above its sibling objects before it
        // becomes visible.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);

        GameDataManager.LastMission = (int)m_MissionName;
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        MissionManager.Instance.CloseAllPanel();
        MissionManager.Instance.CloseAllPop();
    }

    /// <summary>
    /// 是否处于被关闭状态 点击后会打开对话 没有对话则返回false
    /// </summary>
    public bool ChargeChat(string ParagrahID)
    {
        //判断 是否已经经历了该对话 对话已经经历返回false
        bool isWatchChat = GameDataManager.GetOperationData("WatchChat" + ParagrahID);
        // The check uses the key "WatchChat" plus the ID. The method returns true only when it
        // starts a chat.
        if (isWatchChat)
        {
            //无需在弹出该对话
            return false;
        }
        else
        {
            //开启聊天
            Window_Chat.OpenWindow().StartChat(ParagrahID);
            return true;
        }
    }

    public void Btn_OpenPanel(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
    }

    public void Btn_ClosePanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePanel();
    }


    public void OpenPanelByName(string panelName)
    {
        PanelBase panel;
        if (!MissionManagerEx.Instance.m_PanelDic.TryGetValue(panelName, out panel))
        {
            Debug.LogError("----当前关卡没有Panel面板:" + panelName);
            return;
        }
        MissionManager.Instance.OpenPanel(panel, null);
    }

    public void OpenPanelByNameNoAnim(string panelName)
    {
        PanelBase panel;
        if (!MissionManagerEx.Instance.m_PanelDic.TryGetValue(panelName, out panel))
        {
            Debug.LogError("----当前关卡没有Panel面板:" + panelName);
            return;
        }
        MissionManager.Instance.OpenPanelNoAnim(panel, null);
    }

    public PanelBase GetPanelByName(string panelName)
    {
        PanelBase panel;
        // On a miss, this logs an error and returns null from the out parameter.
        if (!MissionManagerEx.Instance.m_PanelDic.TryGetValue(panelName, out panel))
        {
            Debug.LogError("----当前关卡没有Panel面板:" + panelName);
        }
        return panel;
    }

    /// <summary>
    /// 线索分析完成 现实指定状态
    /// </summary>
    /// <param name="ClueID">Clue I.</param>
    public virtual void AnalyzeOk(string ClueID)
    {
        // The flag is saved under "AnalzeOk" plus the ID before the items are applied. Every item
        // with a matching m_ClueID is applied, so several items can share one clue.
        GameDataManager.SaveOperationData("AnalzeOk" + ClueID, "1");
        foreach (AnalyzeOkItem item in m_AnalyzeOkItem)
        {
            if (ClueID == item.m_ClueID)
            {
                // Applies groups in order: activate, deactivate, disable raycasts, enable
                // raycasts, hide images, show images.
                for (int i = 0; i < item.m_ObjActiveTrue.Length; i++)
                {
                    item.m_ObjActiveTrue[i].SetActive(true);
                }
                for (int i = 0; i < item.m_ObjActiveFalse.Length; i++)
                {
                    item.m_ObjActiveFalse[i].SetActive(false);
                }
                for (int i = 0; i < item.m_RayCastFalseImages.Length; i++)
                {
                    item.m_RayCastFalseImages[i].raycastTarget = false;
                }
                for (int i = 0; i < item.m_RayCastTrueImages.Length; i++)
                {
                    item.m_RayCastTrueImages[i].raycastTarget = true;
                }
                for (int i = 0; i < item.m_InVisiableImages.Length; i++)
                {
                    item.m_InVisiableImages[i].InVisiable();
                }
                for (int i = 0; i < item.m_VisiableImages.Length; i++)
                {
                    item.m_VisiableImages[i].Visiable();
                }
            }
        }
    }

    /// <summary>
    /// 检测是否获得了新的线索
    /// </summary>
    public virtual void CheckGetClue()
    {

    }
}
