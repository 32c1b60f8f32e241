/*
 * Drives an inference map whose clue slots, central node and second-level nodes are the direct
 * children of this transform, each wired to a click handler by GetReasonItem. Open must run first:
 * it stores the guess config and popup, rebuilds the slot list and restores the saved map record
 * from GameDataManager. Clicking a slot opens the popup, and its choice is written back through
 * SaveMap into m_GuessMapItemData, the record that UpdateActionBtn and Verify both read. Verify
 * compares each slot's chosen reason with its expected "R"-prefixed ID, saves the outcome and then
 * starts chats, guide steps or panel changes that depend on the guess.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuessReasonMap : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance awoke last.
    /// </summary>
    public static GuessReasonMap Instance = null;


    [HideInInspector]
    public GuessDataInfo m_GuessInfo;

    //自己所处的面板
    [HideInInspector]
    public GuessReasonPanel m_GuessReasonPanel;

    /// <summary>
    /// Filled by GetReasonItem in child order. Guide steps use fixed positions 0, 1 and 2, and
    /// UpdateActionBtn compares its count with the number of saved entries.
    /// </summary>
    private List<ReasonMapItem> m_ReasonItems;

    private ReasonSelPop m_Pop;

    /// <summary>
    /// Saved record for the current guess. It can be null after Open when nothing has been saved
    /// yet, and SaveMap replaces it after each choice.
    /// </summary>
    private GuessReasonMapItem m_GuessMapItemData;


    /// <summary>
    /// GetReasonItem sets this to the last child that carries a ReasonNode, and OnNodeClick sets it
    /// after that.
    /// </summary>
    private ReasonNode m_SelReasonNode;

    private ReasonNodeLv2 m_SelReasonNodeLv2;

    [HideInInspector]
    public bool IsVerifyOver = false;

	void Awake () {
        Instance = this;
	}

    /// <summary>
    /// Clears the second-level highlight before the panel switches to guess info.
    /// m_SelReasonNodeLv2 keeps its reference, so OnNodeLv2Click can still compare against it
    /// later.
    /// </summary>
    void OnNodeClick(ReasonNode rn)
    {
        if (m_SelReasonNodeLv2 != null)
        {
            m_SelReasonNodeLv2.UnSelect();
        }
        m_SelReasonNode = rn;

        m_GuessReasonPanel.ShowGuessInfo();
    }

    void OnNodeLv2Click(ReasonNodeLv2 rnLv2)
    {
        // Clicking the node that is already selected does not unselect it. Any other node clears
        // the previous one first.
        if (m_SelReasonNodeLv2 != null && rnLv2 != m_SelReasonNodeLv2)
        {
            m_SelReasonNodeLv2.UnSelect();
        }
        if (m_SelReasonNode != null)
        {
            m_SelReasonNode.UnSelect();
        }

		m_SelReasonNodeLv2 = rnLv2;

        m_GuessReasonPanel.ShowReasonInfo(rnLv2.ID);
    }

    /// <summary>
    /// Clear runs on every call, so reopening the map does not duplicate entries. A child is tested
    /// as ReasonMapItem, then ReasonNode, then ReasonNodeLv2, and the first match wins. Only direct
    /// children are scanned.
    /// </summary>
    void GetReasonItem()
    {
        if (m_ReasonItems == null)
        {
            m_ReasonItems = new List<ReasonMapItem>();
        }
        m_ReasonItems.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            //需要推论的线索
            ReasonMapItem mitem = child.gameObject.GetComponent<ReasonMapItem>();
            if (mitem != null)
            {
                m_ReasonItems.Add(mitem);
                // Plain assignment replaces any earlier handler, so repeated Open calls do not
                // stack click callbacks.
                mitem.OnClickAction = ReasonItemClick;
            }
            else
            {
                //中心推论
                ReasonNode rNode = child.gameObject.GetComponent<ReasonNode>();
                if (rNode != null)
                {
                    m_SelReasonNode = rNode;
                    rNode.OnClickAction = OnNodeClick;
                }
                else
                {
                    //经过推论的线索
                    ReasonNodeLv2 rNodeLv2 = child.gameObject.GetComponent<ReasonNodeLv2>();
                    if (rNodeLv2 != null)
                    {
                        rNodeLv2.OnClickAction = OnNodeLv2Click;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 打开推断界面
    /// </summary>
    /// <param name="dataInfo"></param>
    /// <param name="pop"></param>
    public void Open(GuessDataInfo dataInfo,ReasonSelPop pop)
    {
        m_GuessInfo = dataInfo;
        m_Pop = pop;
        // The slot list must be rebuilt before restoring, because the saved entries are matched
        // against it.
        GetReasonItem();

        //已保存的数据
        GuessReasonMapItem mapData = GameDataManager.Instance.GetMissionGuessMapDataByID(dataInfo.GuessID);
        m_GuessMapItemData = mapData;
        if (mapData != null)
        {
            // Each saved entry is matched to a slot by its prefixed right-reason ID. Entries with
            // no matching slot are skipped.
            for (int i = 0; i < mapData.GRMapInfoList.Count; i++)
            {
                GRMapInfo grmapInfo = mapData.GRMapInfoList[i];
                ReasonMapItem mapItem = GetMapItemByRightID(grmapInfo.RightReasonID);
                if (mapItem != null)
                {
                    mapItem.SetReasonId(grmapInfo.ReasonID);
                    // Brings back the error icons that an earlier failed Verify recorded.
                    if (grmapInfo.IsShowErrTip)
                    {
                        mapItem.ShowErrIcon();
                    }
                }
            }

			if (m_SelReasonNode != null)
            {
				m_SelReasonNode.VerifyIconVisiable (mapData.IsVerify);
            }
            // Runs only when a saved record exists, because UpdateActionBtn reads
            // m_GuessMapItemData without a null check.
            UpdateActionBtn();
        }

        // First-time guide in Mission1: after the chat, it points the guide at the first slot, so
        // at least one slot must exist.
        if (!GameDataManager.GetGuideData("推论1") && GameDataManager.IsNowMission(MissionName.Mission1))
        {
            GameFactory.StartChat("S6108", (id) => {
                Transform tran = m_ReasonItems[0].transform;
                Guide.Instance.InitClick(tran, 60, "推论1", null);
            });
        }
    }

    public void UpdateMap()
    {
        if(!GameDataManager.GetGuideData("guide8_5"))
        {
            // The guide key is saved before the guide is shown, so this step runs once. It needs
            // at least three slots.
            GameDataManager.SaveGuideData("guide8_5");
            Transform tran = m_ReasonItems[2].transform;
            Guide.Instance.InitClick(tran, 60, "guide8");
        }
    }

    ReasonMapItem GetMapItemByRightID(string rightID)
    {
        for (int i = 0; i < m_ReasonItems.Count; i++)
        {
            // Saved IDs carry an "R" prefix and slot IDs do not. For example, m_RightReasonID
            // "1003" matches the entry "R1003". The first match is returned, or null when there is
            // none.
            string strRightID = "R" + m_ReasonItems[i].m_RightReasonID;
            if (strRightID == rightID)
            {
                return m_ReasonItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 更新按钮状态
    /// </summary>
    void UpdateActionBtn()
    {
        //已经完成
        if (m_GuessMapItemData.IsVerify)
        {
            // Once verified, both button flags are turned off and no further checks run.
            m_GuessReasonPanel.SetActionBtnActive(false, false);
            return;
        }
        //未完成的情况判断
        bool enable = true;
        // Saved entries are keyed by right-reason ID, so equal counts mean every slot has a
        // choice. For example, 3 slots with 2 saved entries leave the button disabled, and the
        // active call is skipped.
        if (m_GuessMapItemData.GRMapInfoList.Count != m_ReasonItems.Count)
        {
            enable = false;
        }
        else
        {
            m_GuessReasonPanel.SetActionBtnActive(true, false);
        }
        m_GuessReasonPanel.SetActionBtnEnabled(enable);
    }

    /// <summary>
    /// 推论脑图验证
    /// </summary>
    public void Verify()
    {
        // Stays true while the animation, the chat and any follow-up run. Each branch below clears
        // it at its own end point.
        IsVerifyOver = true;
        SoundManager.Instance.PlayEffect(SoundName.validationimg_e);

        // All checking is deferred until the verify animation calls back.
        VerifyAnimation.Instance.ShowAinmation(() =>
        {
            bool bRight = true;

            string errReasons = string.Empty;
            string erroUids = string.Empty;

            // Holds only the guess ID and is sent to analytics on failure.
            Dictionary<string, object> sendData = new Dictionary<string, object>();
            sendData.Add("猜想ID:", m_GuessInfo.GuessID);

            for (int i = 0; i < m_ReasonItems.Count; i++)
            {
                ReasonMapItem rItem = m_ReasonItems[i];
                // A slot counts as right only when its chosen ID equals the prefixed expected ID.
                if (rItem.m_ReasonId != "R" + rItem.m_RightReasonID)
                {
                    bRight = false;
                    //显示错误图标
                    rItem.ShowErrIcon();
                    Reason r = GameDataManager.Instance.GetReasonById(rItem.m_ReasonId);
                    // Wrong reason names collect here, each followed by a comma, for example
                    // "A,B,". The string is passed as the prefix of the chat's first line.
                    errReasons += LanguageManager.GetText(r.NameID);

                    // Persisting IsShowErrTip lets Open redraw this slot's error icon on a later
                    // visit.
                    GRMapInfo gmapInfo = m_GuessMapItemData.GetGRMapInfoByRightID("R" + rItem.m_RightReasonID);
                    if (gmapInfo != null)
                    {
                        //记录显示错误图标
                        gmapInfo.IsShowErrTip = true;
                    }
                    errReasons += ",";
                }
                else
                {
                    rItem.HideErrIcon();
                }
            }
            if (bRight)
            {
                m_GuessMapItemData.IsVerify = true;
                SoundManager.Instance.PlayEffect(SoundName.GuessSuc_e);
                //播放
                string[] allChats = { "S6069", "S6070", "S6071", "S6072", "S6062", "S6063", "S6064" };
                // Random.Range with ints excludes the upper bound, so this yields 0 to 6, matching
                // the seven IDs.
                int randomIndex = Random.Range(0, 7);
                Window_Chat.OpenWindow().StartChat(errReasons, allChats[randomIndex], (cID) =>
                {
                    m_GuessReasonPanel.SetActionBtnActive(false, true);

                    // First success: the guide closes the analyze window, then shows its
                    // GuessPanel and hides this panel. IsVerifyOver is cleared right away rather
                    // than after the guide.
                    if (!GameDataManager.GetGuideData("分析窗口关闭2"))
                    {
                        GameDataManager.SaveGuideData("分析窗口关闭2");
                        Window_Analyze.GuideCloseWindow(() =>
                        {
                            Window_Analyze wa = WindowManager.Instance.GetWindow<Window_Analyze>(WindowName.Window_Analyze);
                            var child = wa.transform.Find("CloseCasePanel/GuessPanel");
                            child.gameObject.SetActive(true);
                            m_GuessReasonPanel.gameObject.SetActive(false);
                            GameDataManager.SaveGuideData("GuideOK");
                        });
                        IsVerifyOver = false;
                    }
                    else
                    {
                        if (m_GuessMapItemData.GusesID == "G1002")
                        {
                            GameFactory.StartChat("S6067", (c) =>
                            {
                                Guide.Instance.InitClick(m_GuessReasonPanel.transform.Find("Btn_close"), "guide9", () =>
                                {
                                    Window_Analyze wa = WindowManager.Instance.GetWindow<Window_Analyze>(WindowName.Window_Analyze);
                                    var child = wa.transform.Find("CloseCasePanel/GuessPanel/CloseCaseBtn");
                                    Guide.Instance.InitClick(child, "m_ActionBtnTran");
                                });
                                IsVerifyOver = false;
                            });
                        }
                        else if (m_GuessMapItemData.GusesID == "G3001" || m_GuessMapItemData.GusesID == "G3005")
                        {
                            // G3001 and G3005 each check the other. The chat and the move to the
                            // "过道" panel happen only when the other guess was already verified.
                            bool bVerify = false;
                            if (m_GuessMapItemData.GusesID == "G3001")
                            {
                                GuessReasonMapItem gm3005 = GameDataManager.Instance.GetMissionGuessMapDataByID("G3005");
                                if (gm3005 != null)
                                {
                                    bVerify = gm3005.IsVerify;
                                }
                            }
                            if (m_GuessMapItemData.GusesID == "G3005")
                            {
                                GuessReasonMapItem gm3001 = GameDataManager.Instance.GetMissionGuessMapDataByID("G3001");
                                if (gm3001 != null)
                                {
                                    bVerify = gm3001.IsVerify;
                                }
                            }
                            if (bVerify)
                            {
                                GameFactory.StartChat("SS2014", (c) =>
                                {
                                    IsVerifyOver = false;
                                    MissionManager.Instance.OpenPanelByNameNoAnim("过道");
                                });
                            }
                            else
                            {
                                IsVerifyOver = false;
                            }
                        }
                        else if (m_GuessMapItemData.GusesID == "G4005")
                        {
                            GameFactory.StartChat("S6151", (c) =>
                            {
                                IsVerifyOver = false;
                            });
                        }
                        else if (GameDataManager.IsNowMission(MissionName.Mission5))
                        {
                            GameDataManager gameData = GameDataManager.Instance;
                            // In Mission5, the closing chat plays once all seven guesses are
                            // verified and S6174 has not been watched.
                            if (gameData.IsMissionGuessVerify("G5001") &&
                            gameData.IsMissionGuessVerify("G5002") &&
                            gameData.IsMissionGuessVerify("G5003") &&
                            gameData.IsMissionGuessVerify("G5004") &&
                            gameData.IsMissionGuessVerify("G5005") &&
                            gameData.IsMissionGuessVerify("G5006") &&
                            gameData.IsMissionGuessVerify("G5007") && !GameDataManager.GetWatchChatData("S6174"))
                            {
                                GameFactory.StartChat("S6174", (c) =>
                                {
                                    IsVerifyOver = false;
                                });
                            }
                            else
                            {
                                IsVerifyOver = false;
                            }
                        }
                        else
                        {
                            IsVerifyOver = false;
                        }
                    }
                    
                });
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.validatfail_e);

                string[] allChats = { "SA1065", "SA1066", "SA1067" };
                // Picks 0 to 2 for the three failure chats.
                int randomIndex = Random.Range(0, 3);
                Window_Chat.OpenWindow().StartChat(errReasons, allChats[randomIndex], (cID) =>
                {
                    Window_UnLockTip.OpenWindow().ShowVerifyErrTip(null);
                    IsVerifyOver = false;
                });

                // Analytics is sent immediately, without waiting for the chat to end.
                GameAnalysis.VerifyError(sendData);
            }

            // Runs on both paths right after the chat starts, before its callback. It marks the
            // attempt and saves the data. A verify needs a saved record, which SaveMap creates on
            // the first choice.
            m_GuessMapItemData.IsAlreadyVerify = true;
            GameDataManager.Instance.SaveMissionGuessMapData();
        });
    }


    void ReasonItemClick(ReasonMapItem ritem)
    {
        GuessNeedReasons comparNeedReasons = null;
        // Finds the config entry whose ReasonID equals the slot's prefixed right ID.
        for (int i = 0; i < m_GuessInfo.GuessNeedReasons.Count; i++)
        {
            if (m_GuessInfo.GuessNeedReasons[i].ReasonID == "R" + ritem.m_RightReasonID)
            {
                comparNeedReasons = m_GuessInfo.GuessNeedReasons[i];
                break;
            }
        }

        if (comparNeedReasons == null)
        {
            // On a config mismatch, the error is logged and the entry at the slot's m_Index is
            // used instead.
            Debug.LogError("猜想ID=" + m_GuessInfo.GuessID + ",猜想配置错误,没有对应的线索 线索ID=" + ritem.m_RightReasonID);
            comparNeedReasons = m_GuessInfo.GuessNeedReasons[ritem.m_Index];
        }

        // The popup gets the slot's current and error reasons plus the saved record. The callback
        // runs when the player picks a reason.
        m_Pop.ShowSelPop(comparNeedReasons, ritem.m_ReasonId, ritem.m_ErrReasonID, m_GuessMapItemData, (selItem) =>
             {
                 ritem.SetReasonIdAin(selItem.m_ReasonID);

                 int index = ritem.m_Index;
                 string reasonID = selItem.m_ReasonID;
                 // Taken from the config entry, which is already prefixed, so it matches the keys
                 // in the saved list.
                 string rightReasonID = comparNeedReasons.ReasonID;
                 SaveMap(index, reasonID, rightReasonID);

                 UpdateActionBtn();

                 // Advances the first guide step not yet done, in this order: guide7, guide8, the
                 // analyze-window close, then the verify button. None of these keys is saved here.
                 if (!GameDataManager.GetGuideData("guide7"))
                 {
                     Transform tran = m_ReasonItems[1].transform;
                     Guide.Instance.InitClick(tran, 60, "guide7");
                 }
                 else if(!GameDataManager.GetGuideData("guide8"))
                 {
                     Transform tran = m_ReasonItems[2].transform;
                     Guide.Instance.InitClick(tran, 60, "guide8");
                 }
                 else if(!GameDataManager.GetGuideData("分析窗口关闭"))
                 {
                     Window_Analyze.GuideCloseWindow(null);
                 }
                 else if(!GameDataManager.GetGuideData("猜想验证按钮"))
                 {
                     Guide.Instance.InitClick(m_GuessReasonPanel.transform.Find("ActionButton"), 60, "猜想验证按钮", null);
                 }
             });
    }


    /// <summary>
    /// Upserts the choice. With no record, it creates one with a single entry. Otherwise it
    /// overwrites the entry with the same right-reason ID and clears its error tip, or appends a
    /// new entry.
    /// </summary>
    void SaveMap(int index, string reasonID, string rightReasonID)
    {
        string guessID = m_GuessInfo.GuessID;
        GuessReasonMapItem mapItem = GameDataManager.Instance.GetMissionGuessMapDataByID(guessID);

        if (mapItem == null)
        {
            mapItem = new GuessReasonMapItem();
            mapItem.GusesID = guessID;
            mapItem.GRMapInfoList = new List<GRMapInfo>();

            GRMapInfo ginfo = new GRMapInfo();
            ginfo.ReasonID = reasonID;
            ginfo.RightReasonID = rightReasonID;
            mapItem.GRMapInfoList.Add(ginfo);
        }
        else
        {
            bool issave = false;
            for (int i = 0; i < mapItem.GRMapInfoList.Count; i++)
            {
                GRMapInfo tempData = mapItem.GRMapInfoList[i];
                if (tempData.RightReasonID == rightReasonID)
                {
                    tempData.ReasonID = reasonID;
                    tempData.RightReasonID = rightReasonID;
                    tempData.IsShowErrTip = false;
                    issave = true;
                    break;
                }
            }
            if (!issave)
            {
                GRMapInfo ginfo = new GRMapInfo();
                ginfo.ReasonID = reasonID;
                ginfo.RightReasonID = rightReasonID;
                mapItem.GRMapInfoList.Add(ginfo);
            }
        }

        // AddGuessMap is called for new and existing records alike, and the record is then cached
        // for UpdateActionBtn and Verify.
        GameDataManager.Instance.AddGuessMap(mapItem);
        m_GuessMapItemData = mapItem;
    }
}
