/*
 * Lists the current mission's clues in a scrolling column, lets the player pick one, and shows its
 * title and description with an analyze widget, an ask widget or the finished result. Open sorts
 * the clues with GetShortClues, fills a pool of ClueItem views, refreshes the detail area and can
 * point a guide finger at the first unfinished clue. Item clicks come back through SelectClue,
 * which calls RefState. RefState acts on the clue's state, runs the unlock and mission hooks once
 * a clue is analyzed, and saves the clue data.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnalyzePanel : MonoBehaviour
{
    public RectTransform m_ClueItemContent;

    public RectTransform m_viewPointTransform;

    public Text m_TitleText;
    public Text m_DesText;
    public Text m_DesText2;

    public Image m_ConfirmImage;

    public AnalyzeItem m_AnalyzeObj;
    public AskItem m_AskObj;

    public GameObject m_ClueItemPrefab;

    /// <summary>
    /// First clue item after the last Open; left unchanged when the list is empty.
    /// </summary>
    [HideInInspector] public Transform m_AnalyzeItemOne;

    /// <summary>
    /// Pooled views; the pool grows to the largest clue count seen and never shrinks, and extra
    /// items are cleared instead.
    /// </summary>
    private List<ClueItem> m_ClueItems;
    private List<Clue> m_ClueList;
    private ClueItem m_NowSelectClue;
    private ClueItem m_NowReasoningItem;
    private bool m_Reasoning;
    /// <summary>
    /// Nonzero only between a guided Open and the next selection; it tells SelectClue to move the
    /// guide finger to the analysis area.
    /// </summary>
    private int m_GuideType = 0;

    void Start()
    {
        m_AnalyzeObj.m_AnalyzePanel = this;
    }

    /// <summary>
    /// Returns the mission clues in groups: clues analyzed but not yet viewed, then ask clues
    /// analyzed and viewed but not yet asked, clues flagged IsAnalyze, new clues, the rest, and
    /// finished clues last. The source list is walked backwards, so within a group later clues come
    /// first; for new clues A, B, C the result is C, B, A.
    /// </summary>
    private List<Clue> GetShortClues()
    {
        List<Clue> clues = GameDataManager.Instance.GetMissionClues();
        List<Clue> tempList = new List<Clue>();
        List<Clue> finishedClues = new List<Clue>();
        List<Clue> otherClues = new List<Clue>();
        List<Clue> unviewedClues = new List<Clue>();
        List<Clue> unaskedClues = new List<Clue>();
        List<Clue> analyzingClues = new List<Clue>();
        List<Clue> newClues = new List<Clue>();
        for (int i = clues.Count - 1; i > -1; i--)
        {
            Clue tempInfo = clues[i];
            // For analyze clues the first two tests differ only in IsView, so any clue with
            // StateAnalyze 1 lands in the first group or the finished group, whatever its other
            // flags.
            if (tempInfo.AnalyzeOrAsk == 1) //分析相关
            {
                if (!tempInfo.IsView && tempInfo.StateAnalyze == 1)
                {
                    unviewedClues.Add(tempInfo);
                }
                else if (tempInfo.StateAnalyze == 1 && tempInfo.IsView == true)
                {
                    finishedClues.Add(tempInfo);
                }
                else if (tempInfo.IsAnalyze == true)
                {
                    analyzingClues.Add(tempInfo);
                }
                else if (tempInfo.isNew == true)
                {
                    newClues.Add(tempInfo);
                }
                else
                {
                    otherClues.Add(tempInfo);
                }
            }
            else //询问
            {
                // For ask clues, finished means StateAsk is 1; a done analysis only lifts the clue
                // to the first or second group while StateAsk is 0.
                if (tempInfo.StateAnalyze == 1 && !tempInfo.IsView && tempInfo.StateAsk == 0)
                {
                    unviewedClues.Add(tempInfo);
                }
                else if (tempInfo.StateAnalyze == 1 && tempInfo.StateAsk == 0)
                {
                    unaskedClues.Add(tempInfo);
                }
                else if (tempInfo.StateAsk == 1)
                {
                    finishedClues.Add(tempInfo);
                }
                else if (tempInfo.IsAnalyze == true)
                {
                    analyzingClues.Add(tempInfo);
                }
                else if (tempInfo.isNew == true)
                {
                    newClues.Add(tempInfo);
                }
                else
                {
                    otherClues.Add(tempInfo);
                }
            }
        }
        tempList.AddRange(unviewedClues);
        tempList.AddRange(unaskedClues);
        tempList.AddRange(analyzingClues);
        tempList.AddRange(newClues);
        tempList.AddRange(otherClues);
        tempList.AddRange(finishedClues);
        return tempList;
    }

    #region 打开线索栏

    public void Open(int GuideType)
    {
        if (m_ClueItems == null)
            m_ClueItems = new List<ClueItem>();

        // Drops the earlier selection and hides both widgets, so the panel opens with no clue
        // selected.
        if (m_NowSelectClue != null)
        {
            m_NowSelectClue.UnSelect();
            m_NowSelectClue = null;
            m_AskObj.gameObject.SetActive(false);
            m_AnalyzeObj.gameObject.SetActive(false);
        }

        // The stamp sprite is picked only here, so a language change while the panel is open does
        // not swap it.
        if (GameDataManager.Language == GameLanguageType.CN)
            GameFactory.ChangeImageSprite(m_ConfirmImage, "confirm_cn");
        else
            GameFactory.ChangeImageSprite(m_ConfirmImage, "confirm_en");

        m_ConfirmImage.SetActive(false);

        m_ClueList = GetShortClues();
        m_DesText.SetText("SYS1108");
        m_DesText2.SetText("SYS1108");
        m_TitleText.SetText("SYS1108");

        // Items must be filled before RefState runs and before m_ClueItems[0] is read below.
        ResetAnalyzeClues();
        RefState();

        if (m_ClueList.Count > 0)
        {
            m_AnalyzeItemOne = m_ClueItems[0].transform;
        }

        if (GuideType > 0)
        {
            // Each row lies 78 units below the one before it.
            float y = 150;//手指在第一个线索起始位置
            for (int i = 0; i < m_ClueList.Count; i++)
            {
                // Finished clues (analyzed analyze clues, asked ask clues) are skipped; the finger
                // goes to the first clue that is not finished.
                bool isOk = (m_ClueItems[i].m_Info.AnalyzeOrAsk == 1 && m_ClueItems[i].m_Info.StateAnalyze > 0) || (m_ClueItems[i].m_Info.AnalyzeOrAsk == 2 && m_ClueItems[i].m_Info.StateAsk > 0);
                if (isOk)
                {
                    continue;
                }
                if (m_ClueItems[i].m_Info.AnalyzeOrAsk == 2)
                {
                    string roleId = m_ClueItems[i].m_Info.RoleID;
                    RoleInfo missionRoleByID = GameDataManager.Instance.GetMissionRoleByID(roleId);
                    if (missionRoleByID != null)
                    {
                        // Example: if the first unfinished clue is at index 2, y = 150 - 2 * 78 =
                        // -6, and the finger goes to (-180, -6). An ask clue whose role is not
                        // found and whose analysis is done is passed over, and the search goes on.
                        y = y - i * 78;
                        Vector2 pos = new Vector2(-180f, y);
                        UIRoot.Instance.ShowWeakGuide(pos);
                        // Stored only when a finger is shown, so SelectClue follows up only after
                        // a real hint.
                        m_GuideType = GuideType;
                        break;
                    }
                    else if (m_ClueItems[i].m_Info.StateAnalyze <= 0)
                    {
                        y = y - i * 78;
                        Vector2 pos = new Vector2(-180f, y);
                        UIRoot.Instance.ShowWeakGuide(pos);
                        m_GuideType = GuideType;
                        break;
                    }
                }
                else
                {
                    y = y - i * 78;
                    Vector2 pos = new Vector2(-180f, y);
                    UIRoot.Instance.ShowWeakGuide(pos);
                    m_GuideType = GuideType;
                    break;
                }
            }
        }
    }

    public void SetSelAnalyzeItem(int index)
    {
        SelectClue(m_ClueItems[index]);
    }

    /// <summary>
    /// Reuses the existing items, creates more when the clue list is longer, and clears the extras
    /// when it is shorter; with 5 items and 3 clues, items 3 and 4 are cleared but kept.
    /// </summary>
    void ResetAnalyzeClues()
    {
        List<Clue> list = m_ClueList;
        if (list.Count > m_ClueItems.Count)
        {
            for (var i = m_ClueItems.Count; i < list.Count; i++)
            {
                ClueItem clue = GameObject.Instantiate(m_ClueItemPrefab).GetComponent<ClueItem>();
                m_ClueItems.Add(clue);
                clue.OnSelCallBack = SelectClue;
                clue.GetComponent<RectTransform>().SetParent(m_ClueItemContent, false);
            }
        }
        else
        {
            for (var i = list.Count; i < m_ClueItems.Count; i++)
            {
                m_ClueItems[i].Clear();
            }
        }

        for (var i = 0; i < list.Count; i++)
        {
            m_ClueItems[i].Refresh(list[i], 1);

            if (list[i].IsAnalyze == true)
            {
                // Records a clue whose IsAnalyze flag is set; if there are several, the last one
                // in list order wins.
                m_Reasoning = true;
                m_NowReasoningItem = m_ClueItems[i];
            }
        }

        // Content taller than 509 is scrolled back to the top on each opening; shorter content
        // keeps its position.
        if (m_ClueItemContent.sizeDelta.y > 509)
        {
            var vector = m_ClueItemContent.anchoredPosition;
            vector.y = 0;
            m_ClueItemContent.anchoredPosition = vector;
        }
    }

    /// <summary>
    /// Selecting the item that is already selected does nothing, so RefState and the guide
    /// follow-up do not run twice.
    /// </summary>
    public void SelectClue(ClueItem ClueItem)
    {
        if (m_NowSelectClue != null)
        {
            if (m_NowSelectClue == ClueItem)
            {
                return;
            }
            m_NowSelectClue.UnSelect();
        }

        m_NowSelectClue = ClueItem;
        m_NowSelectClue.Select();
        RefState();

        if (m_GuideType > 0)
        {
            // Cleared before the checks, so the follow-up hint can come only on the first
            // selection after a guided Open, even if that selection then shows nothing.
            m_GuideType = 0;
            bool isOk = (ClueItem.m_Info.AnalyzeOrAsk == 1 && ClueItem.m_Info.StateAnalyze > 0) || (ClueItem.m_Info.AnalyzeOrAsk == 2 && ClueItem.m_Info.StateAsk > 0);
            if (isOk)
            {
                return;
            }
            if (ClueItem.m_Info.AnalyzeOrAsk == 2)
            {
                string roleId = ClueItem.m_Info.RoleID;
                RoleInfo missionRoleByID = GameDataManager.Instance.GetMissionRoleByID(roleId);
                if (missionRoleByID != null)
                {
                    // Second guide step: the finger moves to the analysis area, unless the clue is
                    // finished or it is an ask clue whose role is not in the mission.
                    Vector2 pos = new Vector2(310.7918f, -258.2082f);//手指在分析区域的起始位置
                    UIRoot.Instance.ShowWeakGuide(pos);
                }
            }
            else
            {
                Vector2 pos = new Vector2(310.7918f, -258.2082f);//手指在分析区域的起始位置
                UIRoot.Instance.ShowWeakGuide(pos);
            }
        }
    }
    #endregion

    #region 确认标识

    /// <summary>
    /// With anim the stamp starts at 350 by 350 and shrinks to 98 by 98 over 0.5 seconds with
    /// InBack; without anim it is only shown.
    /// </summary>
    public void ShowConfirmImage(bool anim = false)
    {
        if (anim)
        {
            m_ConfirmImage.SetActive(true);
            if (anim)
            {
                m_ConfirmImage.rectTransform.sizeDelta = new Vector2(350, 350);
                m_ConfirmImage.rectTransform.DOSizeDelta(new Vector2(98,98), 0.5f).SetAutoKill().SetEase(Ease.InBack);
            }
        }
        else
        {
            m_ConfirmImage.SetActive(true);
        }
    }

    #endregion

    #region 分析数据

    public void RefState()
    {
        if (m_NowSelectClue != null)
        {
            Clue info = m_NowSelectClue.m_Info;
            m_TitleText.SetText(info.NameID);
            string description = m_NowSelectClue.m_Info.DescribeID;

            // The description holds two parts, split on ';' or else on ','; "D1;D2" puts D1 in the
            // upper text and D2 in the lower one. A value with neither separator gives a single
            // part.
            string[] des = description.Split(';');
            if (des.Length != 2)
            {
                des = description.Split(',');
            }

            m_DesText.SetText(des[0]);

            if (m_NowSelectClue.m_Info.StateAnalyze > 0)
            {
                m_AnalyzeObj.gameObject.SetActive(false);
                m_AskObj.gameObject.SetActive(false);

                if (m_NowSelectClue.m_Info.AnalyzeOrAsk == 1)
                {
                    // Everything below runs in the UnLockGuess callback and uses the info captured
                    // here.
                    GameFactory.UnLockGuess(info.ChatID, info.GuessID, () =>
                    {
                        // The 0.3 second delay puts the stamp sound inside the 0.5 second stamp
                        // animation; it plays only on the first view.
                        if (!info.IsView)
                        {
                            CoroutineManager.Instance.DelayStart(0.3f, () =>
                            {
                                SoundManager.Instance.PlayEffect(SoundName.stamp_e);
                            });
                        }

                        // Mission hooks: the first mission plays chat S6114 once and then opens
                        // the analyze guide; later missions react to particular clue IDs.
                        if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission1)
                        {
                            if (!GameDataManager.GetWatchChatData("S6114"))
                            {
                                GameFactory.StartChat("S6114", chid =>
                                {
                                    Window_Analyze.GetWindow().OpenGuide();
                                }, true);
                            }
                        }
                        else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission2)
                        {
                            if (info.ID == "1216")
                            {
                                GameAnalysis.SetUserLevel(9);
                            }
                        }
                        else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission3)
                        {
                            if (info.ID == "1307")
                            {
                                MissionManager.Instance.m_MissionNow.AnalyzeOk("13071");
                            }
                            else if (info.ID == "1325")
                            {
                                MissionManager.Instance.m_MissionNow.AnalyzeOk("1325");
                                MissionManager.Instance.OpenPanelByNameNoAnim("过道");
                            }
                        }

                        // Read before IsView is set, so the stamp animates only on the first view
                        // and appears at once after that.
                        ShowConfirmImage(!info.IsView);
                        info.IsView = true;
                        m_NowSelectClue.UpdateItem(null);

                        // Adds the clue's reason, then shows that reason's description in the
                        // lower text.
                        GameDataManager.Instance.AddReason(info.ReasonID, true);
                        Reason missionReasonByID = GameDataManager.Instance.GetMissionReasonByID(info.ReasonID);
                        m_DesText2.SetText(missionReasonByID.DescribeID);

                        GameDataManager.Instance.SaveMissionClues();
                        MissionManager.Instance.m_MissionNow.AnalyzeOk(info.ID);
                    });
                }
                else if (m_NowSelectClue.m_Info.AnalyzeOrAsk == 2)
                {
                    // Ask clues show the ask widget even after the analysis is done, so the ask
                    // step can follow.
                    m_AskObj.gameObject.SetActive(true);
                    m_AskObj.m_AnalyzePanel = this;
                    m_AskObj.SetClueItem(m_NowSelectClue);
                    info.IsView = true;
                    // With one description part the same text fills both lines, and a config error
                    // is logged with the clue ID.
                    if (des.Length == 1)
                    {
                        m_DesText2.SetText(des[0]);
                        Debug.LogError("线索分析描述配置错误-----------ID: " + info.ID);
                    }
                    else
                    {
                        m_DesText2.SetText(des[1]);
                    }

                    // Only an asked clue shows the stamp, without animation; otherwise the lower
                    // text switches to key B5224.
                    if (info.StateAsk == 1)
                    {
                        ShowConfirmImage(false);
                    }
                    else
                    {
                        m_ConfirmImage.SetActive(false);
                        m_DesText2.SetText("B5224");
                    }
                }
                else
                {
                    // Any other AnalyzeOrAsk value puts the reason text in place of the
                    // description.
                    Reason missionReasonByID = GameDataManager.Instance.GetMissionReasonByID(m_NowSelectClue.m_Info.ReasonID);
                    m_DesText.text = LanguageManager.GetText(missionReasonByID.DescribeID);
                }
            }
            else
            {
                m_ConfirmImage.SetActive(false);
                m_AskObj.gameObject.SetActive(false);
                m_AnalyzeObj.gameObject.SetActive(true);
                m_AnalyzeObj.SetClueItem(m_NowSelectClue);
                if (info.IsAnalyze)
                {
                    m_DesText2.SetText("SYS1040");
                }
                else
                {
                    m_DesText2.SetText("SYS1045");
                }
            }
            // Viewing a clue clears its new flag and asks for the red icons to refresh.
            info.isNew = false;
            m_NowSelectClue.UpdateItem(null);
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon, null);
        }
        else
        {
            m_TitleText.SetText("SYS1046");
            m_DesText.text = string.Empty;
            m_DesText2.text = string.Empty;
        }

        GameDataManager.Instance.SaveMissionClues();
    }

    /// <summary>
    /// Finds the item by clue ID, refreshes it and selects it; if it is already selected,
    /// SelectClue returns early and RefState does not run again.
    /// </summary>
    public void ShowCompeteAnalyze(Clue clue)
    {
        for (int i = 0; i < m_ClueItems.Count; i++)
        {
            if (m_ClueItems[i].m_Info.ID == clue.ID)
            {
                m_ClueItems[i].UpdateItem(null);
                SelectClue(m_ClueItems[i]);
                break;
            }
        }
    }

    #endregion

    public void Btn_Help()
    {
        SoundManager.PlayClick();
        // The analyze help panel closes on a background click.
        Window_UnLockTip.OpenWindow().OpenAnalyzeHelpTip();
    }
}
