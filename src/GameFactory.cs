/*
 * Static helpers shared by game screens cover chat launching, unlocking roles, guesses, clues and
 * follow-up calls after a chat, UI coordinate conversion, sprite loading, a stepwise stamina
 * purchase guide, the close-case readiness check and the more-games link. The post-chat path runs
 * ChatEndCall, then UnLockRole one role at a time, then a guess unlock tip, then ChatEndCall2's
 * ask-clue check, then ChatEndCall1 for a follow-up call and new clues. Steps that show a tip
 * window continue from that window's close callback. The static unLockRoleIndex is the only state
 * the class keeps, and the role sequence shares it.
 */
using DG.Tweening;
using Norvario.IAP;
using Norvario.SDK;
using Norvario.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏屏蔽类，集成所有游戏需要的功能，所有功能通用，不会因为项目的不同造成函数修改的影响
/// 常用的函数都注册在了GameFactory上，通过GameFactory.调用
/// 把游戏里所有的常用功能都写在GameFactory
/// 为什么要这么做？因为可以满足面向对象"高内聚,低耦合"的设计思想.
/// </summary>
public static class GameFactory
{
    //游戏解锁人物的索引
    static int unLockRoleIndex = 0;
    
    //添加线索ID
    public static void AddClue(string clueId,bool isSave=true)
    {
        // Only the isSave flag is passed through to GameDataManager; any effect or notification
        // for the new clue is left to the caller.
        GameDataManager.Instance.AddClue(clueId,isSave);
    }

    //UI坐标转换
    public static Vector2 UIPointConvert(Transform transform)
    {
        // The canvas's worldCamera is used for the screen-to-canvas step, while Camera.main
        // projects the world position to the screen, and the two cameras can differ.
        Canvas canvas = UIRoot.Instance.m_Canvas;
        Camera cam = UIRoot.Instance.m_Canvas.worldCamera;

        RectTransform rttransform = (RectTransform)transform;
        Rect size = rttransform.rect;
        float w_pivot = rttransform.pivot.x;
        float h_pivot = rttransform.pivot.y;
        // These offsets shift the result from the pivot to the rect's centre. With width 200 and
        // pivot.x 0, offset_x is 200 × 0.5 = 100, so the point moves from the left edge to the
        // middle; a pivot of 0.5 gives no shift.
        float offset_x = size.width*(0.5f - w_pivot);
        float offset_y = size.height*(0.5f - h_pivot);
        Vector2 canvasPos;
        // The converted point is used whether the call returns true or false, because the empty
        // branch only consumes the return value.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            (Vector2)Camera.main.WorldToScreenPoint(transform.position),
            cam, out canvasPos))
        {
        }

        canvasPos.x += offset_x;
        canvasPos.y += offset_y;

        return canvasPos;
    }

    /// <summary>
    /// 解锁人物
    /// </summary>
    /// <param name="roleIDs"></param>
    /// <param name="call"></param>
    static void UnLockRole(string roleIDs, System.Action call)
    {
        // Role IDs are split on commas, and if that yields a single item the string is split on
        // semicolons instead, so "A;B" becomes two IDs while "A" stays one. The static
        // unLockRoleIndex marks the current position and is read on every recursive call, so a new
        // list relies on it starting at 0.
        string[] roleList = roleIDs.Split(',');
        if (roleList.Length == 1)
        {
            roleList = roleIDs.Split(';');
        }
        // Each call handles one role. Recursion moves to the next one, either at once or from the
        // tip window's close callback, so roles are shown one at a time.
        if (roleList.Length > unLockRoleIndex)
        {
            string roleId = roleList[unLockRoleIndex];
            RoleInfo haveRole = GameDataManager.Instance.GetMissionRoleByID(roleId);
            
            // A role is unlocked only if the mission does not already have it and its ID is
            // non-empty and longer than two characters; other roles are skipped without a tip.
            if (haveRole == null && !ExtendClass.IsNull(roleId) && roleId.Length > 2)
            {
                RoleInfo info = GameDataManager.Instance.AddRole(roleId, true);
                Window_UnLockTip roleTip = WindowManager.Instance.OpenWindow<Window_UnLockTip>(WindowName.Window_UnLockTip);
                // The index advances only after the player closes the tip, so the next role waits
                // for this window.
                roleTip.ShowUnLockRole(roleId, () =>
                {
                    unLockRoleIndex++;
                    UnLockRole(roleIDs, call);
                });
                string nameText = LanguageManager.GetText(info.NameID);
            }
            else
            {
                unLockRoleIndex++;
                UnLockRole(roleIDs, call);
            }
        }
        else
        {
            // The index is reset before call() runs, which leaves it at 0 for the next list even
            // if call starts another unlock.
            unLockRoleIndex = 0;
            call();
        }
    }

    static void ChatEndCall1(string cid,string ClueID,Action<string> callAction)
    {
        ChatIdData chatData;
        // If cid is not in the table, chatData stays null and the call step is skipped, which
        // leads straight to callAction.
        GameDataManager.m_ChatParagraphDic.TryGetValue(cid,out chatData);
        // A non-empty Call names a follow-up chat shown with the phone image and ring effect.
        // callAction is passed to that chat's StartChat as its finish callback instead of being
        // invoked here.
        if (chatData != null && !ExtendClass.IsNull(chatData.Call))
        {
            Window_Chat chatWindow = Window_Chat.OpenWindow().StartChat(chatData.Call, callAction);
            chatWindow.m_PhoneImage.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.mobilephone_e);
        }
        else if (callAction != null)
        {
            callAction(cid);
            callAction=null;
        }
        // Clue granting runs right after the call chat starts or callAction returns, not after the
        // call ends. IDs are split on semicolons, and empty pieces and clues the mission already
        // has are skipped. Only newly added clues go to the effect, which may receive an empty
        // list.
        if (!ExtendClass.IsNull(ClueID))
        {
            string[] clues = ClueID.Split(';');
            List<Clue> clueList = new List<Clue>();
            for (int i = 0, max = clues.Length; i < max; i++)
            {
                string clueId = clues[i];
                Clue haveClue = null;
                if (!ExtendClass.IsNull(clueId))
                {
                    haveClue = GameDataManager.Instance.GetMissionClue(clueId);
                    if (haveClue == null)
                    {
                        Clue clue = GameDataManager.Instance.AddClue(clueId);
                        clueList.Add(clue);
                    }
                }
            }
            UIRoot.Instance.ShowGetClueEffect(clueList);
        }
    }

    static void ChatEndCall2(string cid, ChatIdData chatData, Action<string> callAction)
    {
        // This looks for the first mission clue with AnalyzeOrAsk 2 and StateAnalyze 1 that
        // belongs to this chat's role; only that one clue is flagged.
        bool haveAsk = false;
        var mClueList = GameDataManager.Instance.GetMissionClues();
        Clue nowClue=null;
        foreach (Clue clue in mClueList)
        {
            if (clue.AnalyzeOrAsk == 2 && clue.StateAnalyze == 1 && clue.RoleID == chatData.RoleID)
            {
                nowClue = clue;
                haveAsk = true;
                break;
            }
        }
        // The new-ask flag is saved and RefreshClueItem is posted at once, while ChatEndCall1
        // waits until the tip window closes.
        if (haveAsk)
        {
            nowClue.isNewAsk = true;
            Window_UnLockTip roleTip = WindowManager.Instance.OpenWindow<Window_UnLockTip>(WindowName.Window_UnLockTip);
            roleTip.ShowFindNewTip(nowClue.ID, () =>
            {
                ChatEndCall1(cid, chatData.ClueID, callAction);
            });
            GameDataManager.Instance.SaveMissionClues();
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshClueItem);
        }
        else
        {
            ChatEndCall1(cid, chatData.ClueID, callAction);
        }
    }

    /// <summary>
    /// 对话结束调用
    /// 这个对话结束包括了很多判断1.是否有线索 2.是否有人物 3.猜想
    /// 这样做的好处是把逻辑全部封装在一起，方便以后的类调用，不这样做的话需要在很多地方调用判断，还要区分章节
    /// </summary>
    /// <param name="cid"></param>
    /// <param name="callAction"></param>
    public static void ChatEndCall(string cid, Action<string> callAction)
    {
        // A null ID has no table entry, so the callback gets null right away and nothing is
        // unlocked.
        if (cid == null)
        {
            if (callAction != null)
            {
                callAction(cid);
                callAction = null;
            }
            return;
        }
        ChatIdData chatData;
        if (GameDataManager.m_ChatParagraphDic.TryGetValue(cid, out chatData))
        {
            // haveGuess is looked up before any unlocking, and the closures below reuse this value
            // after the role tips close.
            GuessDataInfo haveGuess = GameDataManager.Instance.GetMissionGuessInfoByID(chatData.GuessID);
            // With a role the order is roles, then the guess tip if the guess is new, then
            // ChatEndCall2's ask check, then ChatEndCall1. Without a role the ask check is
            // skipped.
            if (!ExtendClass.IsNull(chatData.RoleID))
            {
                UnLockRole(chatData.RoleID, () =>
                {
                    // The guess is added only when the mission lacks it and its ID is non-empty
                    // and longer than two characters, and AddGuess runs before the tip opens.
                    if (haveGuess == null && !ExtendClass.IsNull(chatData.GuessID) && chatData.GuessID.Length > 2)
                    {
                        GameDataManager.Instance.AddGuess(chatData.GuessID, true);
                        Window_UnLockTip guessTip = WindowManager.Instance.OpenWindow<Window_UnLockTip>(WindowName.Window_UnLockTip);
                        guessTip.ShowUnLockGuess(chatData.GuessID, () =>
                            {
                                UIRoot.Instance.ShowGetGuessEffect(chatData.GuessID);
                                ChatEndCall2(cid, chatData, callAction);
                            });
                    }
                    else
                    {
                        ChatEndCall2(cid, chatData, callAction);
                    }
                });
            }
            else if (haveGuess == null && !ExtendClass.IsNull(chatData.GuessID) && chatData.GuessID.Length > 2)
            {
                // This is the same guess unlock as in the role branch, but closing the tip
                // continues straight to ChatEndCall1.
                GameDataManager.Instance.AddGuess(chatData.GuessID, true);
                Window_UnLockTip guessTip = WindowManager.Instance.OpenWindow<Window_UnLockTip>(WindowName.Window_UnLockTip);
                guessTip.ShowUnLockGuess(chatData.GuessID, () =>
                    {
                        UIRoot.Instance.ShowGetGuessEffect(chatData.GuessID);
                        ChatEndCall1(cid, chatData.ClueID, callAction);
                    });
            }
            else
            {
                ChatEndCall1(cid, chatData.ClueID, callAction);
            }
        }
        else if (chatData != null && !ExtendClass.IsNull(chatData.Call))
        {
            Window_Chat chatWindow = Window_Chat.OpenWindow().StartChat(chatData.Call, callAction);
            chatWindow.m_PhoneImage.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.mobilephone_e);
        }
        else if (callAction != null)
        {
            // This branch is reached when cid has no table entry, so the caller still gets its
            // callback with the unmatched ID.
            callAction(cid);
            callAction=null;
        }

    }

    /// <summary>
    /// 解锁猜想
    /// </summary>
    /// <param name="chatID"></param>
    /// <param name="GuessID"></param>
    /// <param name="OnCallBack"></param>
    public static void UnLockGuess(string chatID, string GuessID, System.Action OnCallBack = null)
    {
        // An already-watched chat skips everything, including AddGuess, and only runs OnCallBack.
        if (GameDataManager.GetWatchChatData(chatID))
        {
            if (OnCallBack != null)
            {
                OnCallBack();
            }
        }
        else
        {
            // The existing guess is read before AddGuess so the tip shows only if this call made
            // the guess new. AddGuess itself runs whatever the ID length.
            GuessDataInfo haveGuessInfo = GameDataManager.Instance.GetMissionGuessInfoByID(GuessID);
            GameDataManager.Instance.AddGuess(GuessID, true);

            // The chat opens with saving on, and every guess tip and OnCallBack waits for this
            // chat's finish callback.
            WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat)
                .StartChat(chatID, str =>
                    {
                        //弹出猜想解锁界面
                        if (GuessID.Length > 2)
                        {
                            // A guess that was already owned gets no tip or effect, but OnCallBack
                            // still runs.
                            if (haveGuessInfo == null)
                            {
                                Window_UnLockTip guessTip = WindowManager.Instance.OpenWindow<Window_UnLockTip>(WindowName.Window_UnLockTip);
                                guessTip.ShowUnLockGuess(GuessID, () =>
                                    {
                                        UIRoot.Instance.ShowGetGuessEffect(GuessID);
                                        if (OnCallBack != null)
                                        {
                                            OnCallBack();
                                        }
                                    });
                            }
                            else 
                            {
                                if (OnCallBack != null)
                                {
                                    OnCallBack();
                                }
                            }
                        }
                        else if (OnCallBack != null)
                        {
                            OnCallBack();
                        }
                    }, true);
        }
    }
    
    /// <summary>
    /// 显示搜索竞赛窗口
    /// </summary>
    /// <param name="clue"></param>
    public static void ShowCompeteAnalyze(Clue clue)
    {
        // OpenType(1) is called before the panel is fetched and given the clue.
        Window_Analyze analyzeWindow = WindowManager.Instance.OpenWindow<Window_Analyze>(WindowName.Window_Analyze);
        analyzeWindow.OpenType(1);
        AnalyzePanel analyzePanel = analyzeWindow.m_AnalyzePanel.GetComponent<AnalyzePanel>();
        analyzePanel.ShowCompeteAnalyze(clue);
    }

    /// <summary>
    /// 改变图片Sprite
    /// </summary>
    /// <param name="srcImage"></param>
    /// <param name="AB_SpriteName"></param>
    public static void ChangeImageSprite(Image srcImage, string AB_SpriteName)
    {
        if (srcImage != null)
        {
            // The sprite is loaded from the textures asset bundle under AB_SpriteName; a null
            // image only logs an error and loads nothing.
            srcImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, AB_SpriteName);
        }
        else
        {
            Debug.LogError("srcImage is null");
        }
    }

    /// <summary>
    /// 开始一段对话-简易
    /// </summary>
    /// <param name="ParagraphId"></param>
    /// <param name="FinishedCallBack"></param>
    /// <param name="IsSave"></param>
    public static void StartChat(string ParagraphId, System.Action<string> FinishedCallBack = null, bool IsSave = true)
    {
        // IsSave is passed through unchanged and defaults to true.
        WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat(ParagraphId, FinishedCallBack, IsSave);
    }

    /// <summary>
    ///  根据理由ID判断某开启按钮
    /// </summary>
    public static void UnLockPanelByReasonID(string ReasonID)
    {
        // Only ReasonID "R1114" has an effect. The panel named MainPanel is cast to M1MainPanel,
        // and the cast throws if that panel is of another type.
        if (ReasonID == "R1114")
        {
            PanelBase panelBase = MissionManager.Instance.GetPanelByName("MainPanel");
            M1MainPanel m1MainPanel = (M1MainPanel)panelBase;
            m1MainPanel.ShowStTip(0);
        }
    }

    /// <summary>
    /// 判断用户可否显示对话
    /// </summary>
    /// <param name="chatID"></param>
    public static void CanStartChat(string chatID, System.Action<string> endCall = null)
    {
        // Null, empty or already-watched IDs open nothing and endCall never runs, so a caller
        // waiting on endCall gets no call in those cases.
        if (!string.IsNullOrEmpty(chatID) && !GameDataManager.GetWatchChatData(chatID))
        {
            WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat(chatID, endCall, true);
        }
    }

    /// <summary>
    /// 显示首次购买体力对话框
    /// </summary>
    public static void ShowGuideHP()
    {
        // The guide is a chain: chat S5001, a click prompt, chat S5002, two more click prompts
        // over the store window, then the store is restored, the ShowGuideHP setting saved and
        // chat S5003 shown. Each step starts from the previous step's callback.
        Window_Chat.OpenWindow().StartChat("S5001",
                                          str =>
                                          {
                                              Vector2 anchoredPosition = Vector2.zero;
                                              Window_Analyze analyzeWindow = Window_Analyze.GetWindow();
                                              // The first prompt's position depends on whether the
                                              // analyze window exists and is open. Both vectors
                                              // are anchored positions handed to Guide.InitClick.
                                              if (analyzeWindow != null && analyzeWindow.IsOpen)
                                              {
                                                  anchoredPosition = new Vector2(-356, 283);
                                              }
                                              else
                                              {
                                                  anchoredPosition = new Vector2(-478.2278f, 283.3781f);
                                              }
                                              Guide.Instance.InitClick( anchoredPosition, 60, "S5001",
                                                                       () =>
                                                                       {
                                                                           Window_Chat.OpenWindow().StartChat("S5002",
                                                                                                              cid =>
                                                                                                              {
                                                                                                                  // The store window is fetched here, not opened.
                                                                                                                  // SetGuideBuyFree stays in effect until
                                                                                                                  // BackSetGuideBuyFree runs after the third click.
                                                                                                                  Window_Store.GetWindow().
                                                                                                                      SetGuideBuyFree();
                                                                                                                  Guide.Instance.InitClick
                                                                                                                      (
                                                                                                                       new Vector2(297, -5), 60,
                                                                                                                       "S5002", () =>
                                                                                                                                {
                                                                                                                                    Guide.Instance.InitClick
                                                                                                                                        (
                                                                                                                                         new Vector2(0,-105), 60,
                                                                                                                                         "S5003", () =>
                                                                                                                                                  {
                                                                                                                                                      Window_Store.GetWindow().BackSetGuideBuyFree();
                                                                                                                                                      // The ShowGuideHP setting is written only after the
                                                                                                                                                      // last click, so an interrupted guide leaves it
                                                                                                                                                      // unset.
                                                                                                                                                      GameDataManager.SaveSetting("ShowGuideHP", "1");
                                                                                                                                                      Window_Chat.OpenWindow().
                                                                                                                                                          StartChat("S5003",
                                                                                                                                                                    chid =>
                                                                                                                                                                    {
                                                                                                                                                                    });
                                                                                                                                                  });
                                                                                                                                });
                                                                                                              });
                                                                       });
                                          });
    }

    /// <summary>
    /// 检查能否结案
    /// </summary>
    /// <returns></returns>
    public static bool CanCloseCase()
    {
        // The result is true only when the number of verified guesses matching close-case flows
        // equals the number of flows needed.
        bool result = false;
        List<GuessReasonMapItem> verifyList = GameDataManager.Instance.GetMissionVerifyMapData();
        CloseCaseInfo caseInfo = GameDataManager.Instance.GetCloseCaseData();
        //根据验证正确的猜想，先判断能组成多少个结案流程的猜想
        List<CloseCaseFlows> flowList = caseInfo.Flows;
        int needMaxNum = 0, alreadyHavedCount=0, alreadyHavedCount2 = 0;
        //第1关处理
        if (!GameDataManager.IsCloseCaseOK_1 && MissionManager.Instance.GetNowMissionName() == MissionName.Mission1)
        {
            // In mission 1, before IsCloseCaseOK_1 is set, exactly G1001 and G1002 must be
            // verified, and verifyList and the flows are ignored.
            needMaxNum = 2;
            GuessReasonMapItem reason1001 = GameDataManager.Instance.GetMissionGuessMapDataByID("G1001");
            if (reason1001 != null && reason1001.IsVerify)
            {
                alreadyHavedCount++;
            }
            GuessReasonMapItem reason1002 = GameDataManager.Instance.GetMissionGuessMapDataByID("G1002");
            if (reason1002 != null && reason1002.IsVerify)
            {
                alreadyHavedCount++;
            }
        }
        else
        {
            // isOk stops needMaxNum from growing after the first verified entry whose pass counted
            // at least one flow. needMaxNum is therefore the number of flows other than G1001,
            // G1002 and those whose GuessID contains "Role".
            bool isOk = false;
            for (int j = 0; j < verifyList.Count; j++)
            {
                if (verifyList[j].IsVerify)
                {
                    bool isHaved = false;
                    for (int i = 0; i < flowList.Count; i++)
                    {
                        if (flowList[i].GuessID == "G1001"|| flowList[i].GuessID == "G1002")
                        {
                            continue;
                        }
                        // Flows whose GuessID contains "Role" are neither needed nor matched.
                        if (!flowList[i].GuessID.Contains("Role"))
                        {
                            if (!isOk)
                            {
                                needMaxNum++;
                            }
                            // Take flows G1001, G2001, G2002 and Role1 with G2001 and G2003
                            // verified. This gives needMaxNum 2 and alreadyHavedCount 1 from
                            // G2001, while G2003 matches nothing and adds 3 to alreadyHavedCount2;
                            // since 1 ≠ 2, the result is false.
                            if (flowList[i].GuessID == verifyList[j].GusesID)
                            {
                                alreadyHavedCount++;
                                isHaved = true;
                            }
                        }
                    }
                    if (needMaxNum > 0)
                    {
                        isOk = true;
                    }
                    if (!isHaved)
                    {
                        alreadyHavedCount2 += 3;
                    }
                }
            }
        }
        int process = 0;
        float eachNum = 1.0f / needMaxNum;
        // With nothing verified, needMaxNum stays 0 and the check fails. Two verified entries with
        // the same GusesID each count, so alreadyHavedCount can exceed needMaxNum and fail the
        // equality.
        if (needMaxNum > 0 && needMaxNum == alreadyHavedCount)
        {
            process = 100;
            result = true;
        }
        else
        {
            if (needMaxNum == 0)
            {
                process = 0;
            }
            else
            {
                int pro = (int)(eachNum*100);
                process = pro * alreadyHavedCount;
                process += alreadyHavedCount2;
            }
            result= false;
        }
        return result;
    }

    /// <summary>
    /// M7的斯托利对话
    /// </summary>
    public static void M7ShowChat()
    {
        bool isOk = false;
        // Clues 1718 and 1719 must both be analyzed and viewed, and CanStartChat then skips S8020
        // if it was already watched.
        if (GameDataManager.Instance.IsCluesAnalyzeOk("1718")&& GameDataManager.Instance.IsCluesAnalyzeOk("1719"))
        {
            Clue origClue = GameDataManager.Instance.GetMissionClue("1718");
            Clue origClue2 = GameDataManager.Instance.GetMissionClue("1719");
            if (origClue.IsView && origClue2.IsView)
            {
                isOk = true;
            }
        }
        if (isOk)
        {
            CanStartChat("S8020");
        }
    }


    //更多游戏按钮事件
    public static void OpenLink()
    {
        // AiBei builds open one store page in the browser, and every other IAP type opens a
        // different store listing.
        if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.AiBei)
        {
            Application.OpenURL("https://www.taptap.com/app/143546");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.norvario.dective.gg10");
        }
    }
}
