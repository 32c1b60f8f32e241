/*
 * Runs the case-closing screen. It lists the current mission's guesses in a fixed set of item
 * slots and turns verified guesses and reasons into a progress percentage that decides whether the
 * case may be closed. Open and every return from GuessReasonPanel refresh this state through
 * UpdateItem. Clicking a guess passes it through a popup to GuessReasonPanel. StartCloseCase
 * checks canCloseCase and HP, deducts the HP cost and opens the close-case window, whose result
 * goes to CloseCaseResult to save progress and chain per-mission chats and scene changes.
 * canCloseCase is set only in UpdateItem, and OnNotify, the reason panel's close callback and
 * StartCloseCase all read it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Norvario.SDK;

public class CloseCasePanel : MonoBehaviour
{
    /// <summary>
    /// Fixed pool of guess slots: guesses beyond its length are not shown, and slots beyond the
    /// guess count are cleared.
    /// </summary>
    public CloseCaseItem[] m_CCItem;

    public GameObject m_GuessPanel;
    public GuessReasonPanel m_GuessReasonPanel;
    public GuessItemPop m_GuessItemPop;
    public GameObject m_CloseCaseBtn;

    public Transform m_ActionBtnTran;

    public Text m_BtnText;   //结案按钮内的文本:结案

    public Text m_NoGuessText;

    public Text m_ProgressText;
    public Text m_HpText;

    public Image m_RedIcon;

    public GameObject m_TestBtn;

    /// <summary>
    /// Last slot, in list order, whose guess has no map data or is not yet verified; reset on every
    /// UpdateItem and used as the GuideType 1 weak-guide target.
    /// </summary>
    private CloseCaseItem m_WeakGuideItem;

    /// <summary>
    /// Filled by UpdateItem; Open reads its Count, so UpdateItem must run first.
    /// </summary>
    private List<GuessDataInfo> m_GuessList;
    private int closeCaseHp = 10;

    /// <summary>
    /// True only when UpdateItem computed 100% progress; drives the red icon and gates
    /// StartCloseCase.
    /// </summary>
    private bool canCloseCase;

    void Start()
    {
        // Returning from the reason panel re-shows the guess list and recounts progress, since a
        // verification may have changed it; once the case is closable and the first close is done,
        // chat S6067 plays.
        m_GuessReasonPanel.OnCloseCallBack = delegate
        {
            m_GuessPanel.gameObject.SetActive(true);
            UpdateItem();

            if (canCloseCase && GameDataManager.IsCloseCaseOK_1)
            {
                GameFactory.StartChat(ChatID.S6067, null, true);
            }
        };

        // Syncs the red icon with whatever canCloseCase holds at this point.
        OnNotify(null);

        // The test button stays hidden unless the debug flag is set.
        m_TestBtn.SetActive(false);

        if (GameDataManager.IsDebugTest)
        {
            m_TestBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Skips both the canCloseCase and HP checks and opens the close-case window directly.
    /// </summary>
    public void Btn_Test()
    {
        OpenWindow_CloseCase_StartCloseCase();
    }

    /// <summary>
    /// Shows the red icon exactly when canCloseCase is true; the argument is ignored.
    /// </summary>
    void OnNotify(object obj)
    {
        if (canCloseCase)
        {
            ExtendClass.SetActive(m_RedIcon, true);
        }
        else
        {
            ExtendClass.SetActive(m_RedIcon, false);
        }
    }

    /// <summary>
    /// Refreshes slots first, then GuideType 2 points a weak guide at the close button when guesses
    /// exist, GuideType 1 points it at the unverified guess slot, and any other value only
    /// refreshes.
    /// </summary>
    public void Open(int GuideType)
    {
        UpdateItem();

        // Until guide G1001 is done, a click guide sits on the first slot; only after it, while
        // guide8_5 is still pending, the reason map is refreshed.
        if (!GameDataManager.GetGuideData("G1001"))
        {
            Transform guideTran = m_CCItem[0].transform;
            Guide.Instance.InitClick(guideTran, 60, "G1001");
        }
        else if (!GameDataManager.GetGuideData("guide8_5"))
        {
            m_GuessReasonPanel.UpdateMap();
        }

        CloseCaseInfo ccData = GameDataManager.Instance.GetCloseCaseData();
        int ccHp = int.Parse(ccData.CloseCaseHp);
        // Shows the raw HP cost string; StartCloseCase parses and deducts this same value.
        m_HpText.text = ccData.CloseCaseHp;


        if (GuideType == 2 && m_GuessList.Count > 0)
        {
            //结案按钮弱引导
            UIRoot.Instance.ShowWeakGuide(m_CloseCaseBtn.GetComponent<Transform>());
            // The reason panel is hidden and the guess panel shown so the guided target is on
            // screen.
            m_GuessReasonPanel.gameObject.SetActive(false);
            m_GuessPanel.gameObject.SetActive(true);
        }
        else if (GuideType == 1 && m_WeakGuideItem != null)
        {
            //弱引导猜想页签-未核实
            UIRoot.Instance.ShowWeakGuide(m_WeakGuideItem.gameObject.GetComponent<Transform>());
            m_GuessReasonPanel.gameObject.SetActive(false);
            m_GuessPanel.gameObject.SetActive(true);
        }
    }

    private void UpdateItem()
    {
        m_WeakGuideItem = null;

        // After the first successful close, guesses G1001 and G1002 are dropped before the list is
        // read, so they never fill a slot again.
        if (GameDataManager.IsCloseCaseOK_1)
        {
            //完成1次了, 就把前2个猜想去掉
            GameDataManager.Instance.RemoveMissionGuess("G1001");
            GameDataManager.Instance.RemoveMissionGuess("G1002");
        }

        List<GuessDataInfo> guessList = GameDataManager.Instance.GetMissionGuess();

        m_GuessList = guessList;

        int guessNum = 0;


        for (int i = 0; i < m_CCItem.Length; i++)
        {
            if (i < m_GuessList.Count)
            {
                GuessReasonMapItem temp = GameDataManager.Instance.GetMissionGuessMapDataByID(m_GuessList[i].GuessID);
                // Later unverified slots overwrite earlier ones, so the guide ends on the last one
                // found.
                if (temp == null || !temp.IsVerify)
                {
                    //判断是否存在未核实猜想
                    m_WeakGuideItem = m_CCItem[i];
                }

                m_CCItem[i].Refresh(m_GuessList[i]);
                // The click handler is reassigned on every refresh.
                m_CCItem[i].OnItemClick = GuessItemSelect;
            }
            else
            {
                m_CCItem[i].Clear();
            }
        }

        // The close button appears only with at least one guess; otherwise the empty-list text
        // shows.
        if (m_GuessList.Count > 0)
        {
            m_CloseCaseBtn.SetActive(true);
            ExtendClass.SetActive(m_NoGuessText, false);
        }
        else
        {
            m_CloseCaseBtn.SetActive(false);
            ExtendClass.SetActive(m_NoGuessText, true);
        }


        //计算进度
        List<GuessReasonMapItem> verifyMap = GameDataManager.Instance.GetMissionVerifyMapData();

        // The flows list the guesses this case needs; verifyMap holds every verified guess and
        // reason, which are split into the two counters below.
        CloseCaseInfo ccData = GameDataManager.Instance.GetCloseCaseData();
        List<CloseCaseFlows> listFlow = ccData.Flows;

        int closeCaseFlowNum = 0;
        int verifyGuessNum = 0;
        int verifyReasonNum = 0;

        // Mission 1 before its first close uses a fixed two-guess flow, G1001 and G1002, each
        // counted if verified; reasons are not counted here, so verifyReasonNum stays 0.
        if (!GameDataManager.IsCloseCaseOK_1
            && MissionManager.Instance.GetNowMissionName() == MissionName.Mission1)
        {
            //默认B1结案流程是2个猜想
            closeCaseFlowNum = 2;

            GuessReasonMapItem g1001 = GameDataManager.Instance.GetMissionGuessMapDataByID("G1001");
            if (g1001 != null && g1001.IsVerify) { verifyGuessNum++; }

            GuessReasonMapItem g1002 = GameDataManager.Instance.GetMissionGuessMapDataByID("G1002");
            if (g1002 != null && g1002.IsVerify) { verifyGuessNum++; }
        }
        else
        {
            // Otherwise the required flow is every entry except G1001, G1002 and any GuessID
            // containing "Role"; a duplicated GuessID counts twice.
            List<string> listBufu = new List<string>();
            for (int i = 0; i < listFlow.Count; i++)
            {
                CloseCaseFlows flow = listFlow[i];
                if (flow.GuessID == "G1001" || flow.GuessID == "G1002"
                    || flow.GuessID.Contains("Role"))
                {
                    continue;
                }

                closeCaseFlowNum++;
                listBufu.Add(flow.GuessID);
            }

            Debug.Log("------------>结案流程需要的猜想个数:" + closeCaseFlowNum);

            //过滤出布伏内的猜想
            for (int i = 0; i < verifyMap.Count; i++)
            {
                // A verified entry whose ID is in the required list counts as a guess; every other
                // verified entry, including guesses outside the list, counts as a reason.
                string vGuessId = verifyMap[i].GusesID;
                if (listBufu.Contains(vGuessId))
                {
                    verifyGuessNum++;
                }
                else
                {
                    verifyReasonNum++;
                }
            }
        }


        // Worked example: 3 required guesses gives 100 / 3 = 33 per guess with integer division,
        // so 2 verified guesses plus 4 other entries gives 66 + 12 = 78%; all 3 verified jumps
        // straight to 100 and enables closing.
        canCloseCase = false;
        int progress = 0;
        // With no required flows the divisor is skipped and progress stays 0 unless the rule below
        // applies.
        int oneGuessNeedPercent = closeCaseFlowNum > 0 ? 100 / closeCaseFlowNum : 0;
        Debug.Log("------------>每一个猜想占案件进度的百分比:" + oneGuessNeedPercent);
        if (closeCaseFlowNum > 0)
        {
            if (closeCaseFlowNum == verifyGuessNum)
            {
                //已经不需要去计算原因的核实值
                progress = 100;
                canCloseCase = true;
            }
            else
            {
                progress = oneGuessNeedPercent * verifyGuessNum;

                //计算已核实原因的核实值,一个原因核实后+3%
                progress += verifyReasonNum * 3;
            }
        }

        // Eight or more verified entries of any kind force 100% and allow closing, whatever the
        // flow counts are.
        if (verifyMap.Count >= 8)
        {
            progress = 100;
            canCloseCase = true;
        }

        // Label text on the first line, percentage on the second.
        m_ProgressText.text = string.Format("{0}" + "\r\n" + "{1}%", LanguageManager.GetText(LanguageID.SYS1058), progress);

        // Broadcast so observers such as GuessReasonPanel update their red icons.
        if (canCloseCase)
        {
            //显示结案的红点提示
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon);
        }

        OnNotify(null);
    }

    /// <summary>
    /// Opening a new guess clears its new flag, saves it and broadcasts a red-icon refresh; after
    /// the popup confirms, the list is refreshed and the guess moves to the reason panel.
    /// </summary>
    private void GuessItemSelect(CloseCaseItem item)
    {
        if (item.m_GuessInfo.isNew)
        {
            item.m_GuessInfo.isNew = false;
            GameDataManager.Instance.SaveMissionGuessData();

            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon);
        }

        m_GuessItemPop.ShowItemPop(item.m_GuessInfo, delegate
        {
            UpdateItem();

            m_GuessPanel.gameObject.SetActive(false);
            m_GuessReasonPanel.Open(item.m_GuessInfo);
        });
    }

    public void Btn_StartCloseCase()
    {
        SoundManager.PlayClick();

        StartCloseCase();
    }

    /// <summary>
    /// Order matters: the canCloseCase check runs before any HP is touched, so a case that can't
    /// close costs nothing and shows a chat that then opens the help tip.
    /// </summary>
    private void StartCloseCase()
    {
        if (!canCloseCase)
        {
            GameFactory.StartChat(ChatID.S60001, c =>
            {
                Btn_Help();
            }, false);

            return;
        }

        CloseCaseInfo ccData = GameDataManager.Instance.GetCloseCaseData();
        int ccHp = int.Parse(ccData.CloseCaseHp);
        // HP is deducted before the window opens, for example HP 12 with cost 10 leaves 2; with HP
        // 9 the not-enough window shows and nothing is deducted.
        if (GameDataManager.HP < ccHp)
        {
            Window_CW.OpenWindow().ShowHpNotEnough();
            return;
        }
        else
        {
            GameDataManager.HP -= ccHp;
        }
        GameAnalysis.StartCloseCase(MissionManager.Instance.GetNowMissionName().ToString());

        // When LastMission is 3, a chat and a switch to the port panel run first, and the
        // close-case window opens only in that callback; the return stops a second open.
        if (GameDataManager.LastMission == 3)
        {
            GameFactory.StartChat(ChatID.S6152, c =>
            {

                PanelBase panel = MissionManager.Instance.GetPanelByName(PanelName.M4PortPanel);
                MissionManager.Instance.OpenPanel(panel, delegate
                {

                    Window_Analyze.CloseWindow_Analyze();

                    OpenWindow_CloseCase_StartCloseCase();
                   
                });
            }, true);
            return;
        }



        OpenWindow_CloseCase_StartCloseCase();
    }

    /// <summary>
    /// Switches to the close-case music, pauses the second track, and hands the window's success
    /// flag to CloseCaseResult.
    /// </summary>
    private void OpenWindow_CloseCase_StartCloseCase()
    {
        SoundManager.Instance.PlayBGMAsync(SoundName.closecase_s);
        SoundManager.Instance.PauseBGM2();

        WindowManager.Instance.OpenWindow<Window_CloseCase>(WindowName.Window_CloseCase).StartCloseCase(delegate (bool isSuc)
        {
            CloseCaseResult(isSuc);
        });
    }

    /// <summary>
    /// Success runs a mission-specific ending; failure restores the start music and, under
    /// per-mission conditions, overrides it with dierole_s.
    /// </summary>
    private void CloseCaseResult(bool isSuc)
    {
        if (isSuc)
        {
            // Clears the ask panel's role state before any ending branch runs.
            Window_Analyze window = Window_Analyze.GetWindow();
            RolePanel askAllPanel = window.m_AskPanel.GetComponent<RolePanel>();
            askAllPanel.Clear();


            if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission1)
            {
                // The first success in Mission 1 only records F1001 and guides the player back
                // toward the second st object; a later success, once F1001is saved, finishes the
                // mission.
                if (!GameDataManager.GetOperationData("F1001"))
                {
                    GameDataManager.SaveOperationData("F1001", "1");

                    GameFactory.StartChat(ChatID.S6009, delegate (string cid)
                    {
                        Window_Analyze.GuideCloseWindow(delegate ()
                        {
                            SoundManager.Instance.PlayBGMAsync(SoundName.start_s);
                            PanelBase mp = MissionManager.Instance.GetPanelByName(PanelName.MainPanel);
                            M1MainPanel m1panel = (M1MainPanel)mp;
                            m1panel.ShowStTip(GunTipType.WM2);

                            M1RoomPanel m1RoomP3 = (M1RoomPanel)MissionManager.Instance.GetPanelByName(PanelName.RoomPanel_3st);
                            // If room panel 3 is open, its back button is guided first and the
                            // second st object 0.5s after that; otherwise only the delayed second
                            // guide runs.
                            if (m1RoomP3.gameObject.activeInHierarchy)
                            {
                                m1RoomP3.m_BackBtn.SetActive(true);
                                Guide.Instance.InitClick(m1RoomP3.transform.Find("Btn_Back"), 60, "M1RoomPanel_3st_Btn_Back", delegate ()
                                {
                                    CoroutineManager.Instance.DelayStart(0.5f, delegate ()
                                    {
                                        Guide.Instance.InitClick(m1panel.m_StObj[1].transform, 60, "Guide_2st");
                                    });
                                });
                            }
                            else
                            {
                                CoroutineManager.Instance.DelayStart(0.5f, delegate ()
                                {
                                    Guide.Instance.InitClick(m1panel.m_StObj[1].transform, 60, "Guide_2st");
                                });
                            }
                        });
                    }, true);
                }
                else
                {
                    Window_Analyze.CloseWindow_Analyze();

                    WindowManager.Instance.CloseAllWindow();
                    Window_Common.OpenWindow();

                    // LastMission is incremented before the save, so the key uses the new value: 1
                    // becomes 2 and saves "Mission2Finish".
                    GameDataManager.LastMission++;

                    GameDataManager.SaveSetting(string.Format("Mission{0}Finish", GameDataManager.LastMission), "1");
                    // Three chats run in sequence, then loading clears the UI masks, advances
                    // InitPanel and closes the current mission.
                    GameFactory.StartChat(ChatID.S6023, delegate (string cid)
                    {
                        GameFactory.StartChat(ChatID.S6044, delegate (string id)
                        {
                            GameFactory.StartChat(ChatID.S6045, delegate (string sid)
                            {
                                GameLoading.Instance.ShowLoading(delegate ()
                                {
                                    UIRoot.Instance.SetUIRectMask2DEnabled(false);
                                    UIRoot.Instance.m_GameRectMask2D.enabled = false;
                                    ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);

                                    InitPanel.Instance.GoNext(null);

                                    MissionManager.Instance.CloseMissionNow();
                                },
                                 delegate ()
                                 {

                                 }
                                );
                            }, true);
                        }, true);
                    }, true);
                    // Runs immediately, without waiting for the chat chain.
                    GameAnalysis.SetUserLevel(6);
                }
            }
            else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission2)
            {
                Window_Analyze.CloseWindow_Analyze();

                WindowManager.Instance.CloseAllWindow();
                Window_Common.OpenWindow();

                GameDataManager.LastMission++;

                GameDataManager.SaveSetting(string.Format("Mission{0}Finish", GameDataManager.LastMission), "1");
                // After the chat, loading blacks the screen and closes the mission; once loading
                // ends, text 220 fades in over 1s and out over 1.5s, and only then are the masks
                // cleared and InitPanel advanced.
                GameFactory.StartChat(ChatID.SA1056, delegate (string cid)
                {
                    GameLoading.Instance.ShowLoading(delegate ()
                    {
                        UIRoot.Instance.ShowBlackEx(0f);

                        MissionManager.Instance.CloseMissionNow();
                    },
                    delegate ()
                    {   //加载完任务需要的资源
                        string text = LanguageManager.GetText("220");
                        UIRoot.Instance.m_LoadText.text = text;
                        UIRoot.Instance.m_LoadText.color = Tools.GetColor(255, 255, 255, 0);
                        UIRoot.Instance.m_LoadText.DOFade(1f, 1f).OnComplete(delegate
                        {
                            UIRoot.Instance.m_LoadText.DOFade(0f, 1.5f).OnComplete(delegate
                            {
                                UIRoot.Instance.m_LoadText.text = string.Empty;
                                UIRoot.Instance.SetUIRectMask2DEnabled(false);
                                UIRoot.Instance.m_GameRectMask2D.enabled = false;
                                ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);

                                InitPanel.Instance.GoNext(null);
                            });
                        });
                    });
                }, true);
                GameAnalysis.SetUserLevel(11);
            }
            else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission3)
            {
                GameAnalysis.SetUserLevel(17);
                Window_Analyze.CloseWindow_Analyze();

                WindowManager.Instance.CloseAllWindow();
                Window_Common.OpenWindow();

                //关闭下雨特效
                Mission3 mission3 = (Mission3)MissionManager.Instance.m_MissionNow;
                // The cast result is null-checked before the rain object is turned off.
                if (mission3 != null)
                {
                    mission3.m_Rain.SetActive(false);
                }

                GameDataManager.LastMission++;

                GameDataManager.SaveSetting(string.Format("Mission{0}Finish", GameDataManager.LastMission), "1");
                // Chains chats through the panel named "过道", then a fade to black, the main panel,
                // and after S6129 the end panel with all windows closed.
                GameFactory.StartChat(ChatID.SA3026, delegate (string cid)
                {
                    GameFactory.StartChat(ChatID.S6126, delegate (string c3026)
                    {
                        PanelBase pb = MissionManager.Instance.GetPanelByName("过道");
                        MissionManager.Instance.OpenPanel(pb, delegate
                        {
                            GameFactory.StartChat(ChatID.S6127, delegate (string s6127)
                            {
                                GameFactory.StartChat(ChatID.S6128, delegate (string s6128)
                               {
                                   UIRoot.Instance.ShowBlack(false, delegate
                                  {
                                      MissionManager.Instance.OpenPanelByName(PanelName.MainPanel);
                                      UIRoot.Instance.HideBlack(false);

                                      GameFactory.StartChat(ChatID.S6129, delegate (string s6129)
                                      {
                                          WindowManager.Instance.CloseAllWindow();

                                          MissionManager.Instance.OpenPanelByName(PanelName.PanelEnd1);
                                      }, true);
                                  });
                               }, true);
                            }, true);
                        });
                    }, true);
                }, true);
            }
            else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission4)
            {
                // Mission 4 does not increment LastMission or save a Finish key; it records
                // Mission4CloseCaseOk and starts the port panel game.
                GameDataManager.SaveOperationData("Mission4CloseCaseOk", "1");
                SoundManager.Instance.PlayBGMAsync(SoundName.closecase_s);
                M4PortPanel m4PortPanel = (M4PortPanel)MissionManager.Instance.GetPanelByName(PanelName.M4PortPanel);
                m4PortPanel.gameObject.SetActive(true);
                m4PortPanel.StartGame();
            }
            else if (GameDataManager.IsNowMission(MissionName.Mission5))
            {
                Window_Analyze.CloseWindow_Analyze();

                WindowManager.Instance.CloseAllWindow();
                Window_Common.OpenWindow();

                GameDataManager.LastMission++;

                GameDataManager.SaveSetting(string.Format("Mission{0}Finish", GameDataManager.LastMission), "1");
                GameFactory.StartChat(ChatID.SA5019, delegate (string cid)
                {
                    GameLoading.Instance.ShowLoading(delegate ()
                    {
                        UIRoot.Instance.SetUIRectMask2DEnabled(false);
                        UIRoot.Instance.m_GameRectMask2D.enabled = false;
                        ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);

                        InitPanel.Instance.GoNext(null);

                        MissionManager.Instance.CloseMissionNow();
                    });
                }, true);
            }
            else if (GameDataManager.IsNowMission(MissionName.Mission6))
            {
                Window_Analyze.CloseWindow_Analyze();

                WindowManager.Instance.CloseAllWindow();
                Window_Common.OpenWindow();

                GameDataManager.LastMission++;

                GameDataManager.SaveSetting(string.Format("Mission{0}Finish", GameDataManager.LastMission), "1");
                GameFactory.StartChat(ChatID.SA6020, delegate (string cid)
                {
                    GameLoading.Instance.ShowLoading(delegate ()
                    {
                        UIRoot.Instance.SetUIRectMask2DEnabled(false);
                        UIRoot.Instance.m_GameRectMask2D.enabled = false;
                        ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);

                        InitPanel.Instance.GoNext(null);

                        MissionManager.Instance.CloseMissionNow();
                    });
                }, true);
            }
            else if (GameDataManager.IsNowMission(MissionName.Mission7))
            {
                Window_Analyze.CloseWindow_Analyze();

                WindowManager.Instance.CloseAllWindow();
                Window_Common.OpenWindow();

                GameDataManager.LastMission++;

                GameDataManager.SaveSetting(string.Format("Mission{0}Finish", GameDataManager.LastMission), "1");
                // Mission 7 goes straight to its map panel after the chat, with no loading step.
                GameFactory.StartChat(ChatID.SA7017, delegate (string cid)
                {
                    MissionManager.Instance.OpenPanelByName(PanelName.M7地图Panel);
                }, true);
            }
        }
        else
        {
            // Missions 6 and 7 keep this start music on failure; the branches below may replace
            // it.
            SoundManager.Instance.PlayBGMAsync(SoundName.start_s);

            if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission1)
            {
                //过滤掉前面30秒,精神病少女叫了一声,并且不说话的事件
                if (GameDataManager.GetWatchChatData(ChatID.S6011))
                {
                    SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s);
                }
            }
            else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission2)
            {
                //只要玩家看到精神病少女穿过水雾,就播放
                if (GameDataManager.GetOperationData("M2Chat6054Ok"))
                {
                    SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s);
                }
            }
            else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission3)
            {
                if (GameDataManager.GetOperationData("M3ShowGoDieGirl"))
                {
                    SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s);
                }
            }
            else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission4)
            {
                //进入第4章-直接播放
                SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s);
            }
            else if (MissionManager.Instance.GetNowMissionName() == MissionName.Mission5)
            {
                SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s);
            }
        }
    }

    /// <summary>
    /// Also reached from the callback of the chat shown when closing is not yet allowed.
    /// </summary>
    public void Btn_Help()
    {
        SoundManager.PlayClick();

        Window_UnLockTip.OpenWindow().OpenGuessHelpTip();
    }
}
