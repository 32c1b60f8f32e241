/*
 * Drives one clue's analysis slot in the analyze panel. SetClueItem binds a clue and restores its
 * shown state, and the action button spends HP to start a timed analysis. FixedUpdate turns the
 * clue's stored finish time into a progress bar, an mm:ss countdown and a gold price for finishing
 * early. The analysis can be finished early with gold through SpeedUpAnalyze, or shortened once
 * per clue by a reward video. When the timer no longer runs, CompleteAnalyze runs once, refreshes
 * the panel and either opens a chat pointing to a role to ask or reports the clue as analyzed to
 * the current mission.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AnalyzeItem : MonoBehaviour
{
    /// <summary>
    /// Owning panel; StartAnalyze and CompleteAnalyze both use it, so it must be set before an
    /// analysis starts or ends.
    /// </summary>
    [HideInInspector]
    public AnalyzePanel m_AnalyzePanel;
    public ProgressBar m_ProgressBar;
    public Text m_TimeText;
    public GameObject m_ActionBtn;
    public Text m_HPText;
    public Text m_BtnText;
    public Image m_ImageGoldIcon;
    public Text m_GoldText;
    public Text m_FreeText;
    public GameObject m_SpeedAnalyzeBtn;
    public Image m_SpeedVideoAnalyzeBgImage;
    public Image m_VideoImage;
    public Transform m_AskBtn;
    public QuickAnalyPop m_QuickAnalyPop;
    /// <summary>
    /// True while the countdown runs; FixedUpdate does nothing when it is false, and the start
    /// button ignores clicks when it is true.
    /// </summary>
    [HideInInspector]
    public bool m_Analyzeing;
    /// <summary>
    /// Guard that lets CompleteAnalyze run its side effects only once per analysis; StartAnalyze
    /// and SetClueItem reset it.
    /// </summary>
    [HideInInspector]
    public bool m_IsCompleteAnalyze;
    ClueItem m_ClueItem;
    Clue m_ClueInfo;
    int analyzeHp = 2;
    /// <summary>
    /// Set by the guide's pause notification; while true, FixedUpdate freezes the bar, timer and
    /// price.
    /// </summary>
    bool isPause = false;
    /// <summary>
    /// Gold price for finishing now, recomputed every FixedUpdate and zero in the last minute.
    /// </summary>
    int speedUpAnalyzeGold;
    private void Awake()
    {
        // Observers are registered in Awake so pause and resume work before Start; OnDestroy
        // removes them.
        NotificationCenter.Instance.addObserver(ResumeProgrees, this, NotificationName.ResumeAnalyze);
        NotificationCenter.Instance.addObserver(PauseProgrees, this, NotificationName.PauseAnalyze);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    //暂停正在分析的线索进度条移动用于引导
    void PauseProgrees(object obj)
    {
        // The flag only flips half a second after the notification, so the bar keeps moving
        // briefly first.
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            isPause = true;
        });
    }

    //继续正在分析的线索进度条移动用于引导
    void ResumeProgrees(object obj)
    {
        isPause = false;
    }

    void Start()
    {
        // An item laid out with no clue gets the empty look; if SetClueItem ran before Start, this
        // is skipped.
        if (m_ClueItem == null)
        {
            Clear();
        }
    }

    /// <summary>
    /// Restores the view from the saved clue data, so a clue already being analyzed comes back with
    /// its countdown and speed-up button, while any other clue shows the start button.
    /// </summary>
    public void SetClueItem(ClueItem clueItem)
    {
        m_ClueItem = clueItem;
        m_ClueInfo = clueItem.m_Info;
        m_HPText.text = m_ClueInfo.AnalyzeHp;
        m_ProgressBar.Value = 0;
        if (m_ClueInfo.IsAnalyze)
        {
            // 正在分析
            m_BtnText.SetText("SYS1039");
            m_ProgressBar.gameObject.SetActive(true);
            m_TimeText.SetActive(true);

            m_Analyzeing = true;

            // 切换状态
            m_ActionBtn.SetActive(false);
            m_SpeedAnalyzeBtn.SetActive(true);
            m_ImageGoldIcon.SetActive(false);
            m_GoldText.SetActive(false);
            m_FreeText.SetActive(true);
            m_ImageGoldIcon.SetActive(true);
            m_GoldText.SetActive(true);
            m_FreeText.SetActive(false);

            m_IsCompleteAnalyze = false;
            // The video speed-up can be used once per clue, so a clue that already used it shows
            // grayed video art.
            if (m_ClueInfo.IsLookVideo)
            {
                GameFactory.ChangeImageSprite(m_SpeedVideoAnalyzeBgImage, "BtnEmpty3_Gray");
                GameFactory.ChangeImageSprite(m_VideoImage, "VideoImg_Gray");
            }
            else
            {
                GameFactory.ChangeImageSprite(m_SpeedVideoAnalyzeBgImage, "BtnEmpty3");
                GameFactory.ChangeImageSprite(m_VideoImage, "VideoImg");
            }
        }
        else
        {
            m_TimeText.SetActive(false);
            m_ProgressBar.gameObject.SetActive(false);
            // 未进行分析
            m_BtnText.SetText("SYS1005");
            m_Analyzeing = false;
            //切换状态
            m_ActionBtn.SetActive(true);
            m_SpeedAnalyzeBtn.SetActive(false);
            m_ImageGoldIcon.SetActive(false);
            m_GoldText.SetActive(false);
            m_FreeText.SetActive(true);
        }
    }

    /// <summary>
    /// Charges the clue's HP cost, records the finish time and adds the clue to the analyzing
    /// queue; nothing changes if HP is short.
    /// </summary>
    void StartAnalyze()
    {
        m_IsCompleteAnalyze = false;

        int hp = 0;
        // A non-numeric AnalyzeHp leaves hp at 0, so the analysis starts for free.
        int.TryParse(m_ClueInfo.AnalyzeHp, out hp);
        if (GameDataManager.HP < hp)
        {
            Window_CW.OpenWindow().ShowHpNotEnough();
            return;
        }
        GameDataManager.HP -= hp;

        m_GoldText.text = string.Empty;


        m_GoldText.SetActive(true);
        m_ImageGoldIcon.SetActive(true);
        m_FreeText.SetActive(false);

        m_ActionBtn.gameObject.SetActive(false);


        m_SpeedAnalyzeBtn.gameObject.SetActive(true);
        // 倒计时时间
        m_TimeText.gameObject.SetActive(true);

        GameFactory.ChangeImageSprite(m_SpeedVideoAnalyzeBgImage, "BtnEmpty3");
        GameFactory.ChangeImageSprite(m_VideoImage, "VideoImg");

        Extension.SetText(m_AnalyzePanel.m_DesText2, "SYS1040");
        // 分析中
        m_Analyzeing = true;

        // Stored on the same clock that FixedUpdate reads back (server time plus seconds since
        // startup), e.g. an AnalyzeTime of 300 puts the finish 300 seconds after this moment.
        m_ClueInfo.ReasoningFinishTime = GameDataManager.ServerTime + (long)Time.realtimeSinceStartup + m_ClueInfo.AnalyzeTime;
        m_ClueInfo.IsAnalyze = true;

        Extension.SetText(m_BtnText, "SYS1039");

        // Saved at once so the running analysis and its finish time are kept.
        GameDataManager.Instance.SaveMissionClues();
        m_ProgressBar.gameObject.SetActive(true);
        GameDataManager.Instance.AddAnalyzeingClue(m_ClueInfo.ID);
    }

    public void Btn_BtnClick()
    {
        SoundManager.PlayClick();
        // In mission 5, analysis stays blocked behind a chat until that operation flag is set.
        if (GameDataManager.IsNowMission5 && !GameDataManager.GetOperationData("M5Role1DiePanelClueGetAll"))
        {
            GameFactory.StartChat("S6168", null, true);
            return;
        }
        if (m_Analyzeing)
        {
            return;
        }
        // With the queue full, the popup offers to finish the analysis that ends soonest, and this
        // one starts only through the callback after that.
        if (GameDataManager.Instance.GetAnalyzeingCount() >= GameDataManager.MaxAnalyzeQueue)
        {
            m_QuickAnalyPop.ShowSelPop(() =>
            {
                StartAnalyze();
            });
        }
        else
        {
            StartAnalyze();
        }
    }

    public void Btn_LookVideoClick()
    {
        // The reward-video speed-up is allowed only while this clue is analyzing and has not used
        // it yet.
        if (m_Analyzeing && !m_ClueInfo.IsLookVideo)
        {
            SoundManager.PlayClick();
            // In debug test mode the ad is skipped but still counted in AdCount.
            if (GameDataManager.IsDebugTest)
            {
                if (GameDataManager.AdCount > GameDataManager.AdMaxCount)
                {
                    Window_CW.OpenWindow().ShowAdEnough();
                }
                else
                {
                    GameDataManager.AdCount++;
                    float leftSecond = m_ClueInfo.ReasoningFinishTime - GameDataManager.ServerTime - Time.realtimeSinceStartup;
                    int leftSecondInt = Mathf.CeilToInt(leftSecond);
                    // With at most a minute left the finish is set to -1 so the analysis ends;
                    // otherwise half the remaining whole seconds come off, e.g. 301 seconds left
                    // moves the finish 150 seconds earlier.
                    if (leftSecondInt <= 60)
                    {
                        m_ClueInfo.ReasoningFinishTime = -1;
                    }
                    else
                    {
                        m_ClueInfo.ReasoningFinishTime -= leftSecondInt / 2;
                    }
                    m_ClueInfo.IsLookVideo = true;
                    GameFactory.ChangeImageSprite(m_SpeedVideoAnalyzeBgImage, "BtnEmpty3_Gray");
                    GameFactory.ChangeImageSprite(m_VideoImage, "VideoImg_Gray");

                    GameDataManager.Instance.SaveMissionClues();
                }
            }
            else if (GameDataManager.AdCount < GameDataManager.AdMaxCount)
            {
                if (!AdManager.Instance.IsRewardAdOk())
                {
                    UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("SYS1110"));
                    return;
                }
                AdManager.Instance.ShowRewardAd((bool isSucc) =>
                {
                    if (isSucc)
                    {
                        GameDataManager.AdCount++;
                        float leftSecond = m_ClueInfo.ReasoningFinishTime - GameDataManager.ServerTime - Time.realtimeSinceStartup;
                        int leftSecondInt = Mathf.CeilToInt(leftSecond);
                        if (leftSecondInt <= 60)
                        {
                            m_ClueInfo.ReasoningFinishTime = -1;
                        }
                        else
                        {
                            m_ClueInfo.ReasoningFinishTime -= leftSecondInt / 2;
                        }
                        m_ClueInfo.IsLookVideo = true;
                        GameFactory.ChangeImageSprite(m_SpeedVideoAnalyzeBgImage, "BtnEmpty3_Gray");
                        GameFactory.ChangeImageSprite(m_VideoImage, "VideoImg_Gray");

                        GameDataManager.Instance.SaveMissionClues();

                        GameAnalysis.VideoSpeedUpAnalyze(m_ClueInfo.ID);
                    }
                    else
                    {
                        // On a failed ad the time scale is set back to 1 before the error window
                        // shows.
                        Time.timeScale = 1;
                        Window_CW.OpenWindow().ShowAdNotReady();
                    }
                }, false);
            }
            else
            {
                Window_CW.OpenWindow().ShowAdEnough();
            }
        }
        else
        {
            UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("SYS1071"));
        }
    }

    /// <summary>
    /// Gold speed-up button; ignored unless a countdown is running.
    /// </summary>
    public void Btn_SpeedClick()
    {
        if (m_Analyzeing)
        {
            SoundManager.PlayClick();
            SpeedUpAnalyze();
        }
    }

    /// <summary>
    /// Pays the current price and finishes at once; the price is whatever FixedUpdate last
    /// computed, so it is 0 during the final minute.
    /// </summary>
    void SpeedUpAnalyze()
    {
        if (GameDataManager.Gold < speedUpAnalyzeGold)
        {
            Window_CW.OpenWindow().ShowGoldNotEnough();
            return;
        }
        GameDataManager.Gold -= speedUpAnalyzeGold;

        m_ClueInfo.ReasoningFinishTime = -1;
        m_ClueInfo.StateAnalyze = 1;
        // Clearing m_Analyzeing stops FixedUpdate from processing this clue again.
        m_Analyzeing = false;

        CompleteAnalyze();

        if (speedUpAnalyzeGold > 0)
        {
            GameAnalysis.OnPurchase("加速分析_" + m_ClueInfo.ID, 1, speedUpAnalyzeGold);
        }
    }

    public void FixedUpdate()
    {
        if (!m_Analyzeing)
        {
            return;
        }
        // 引导暂停进度
        if (isPause)
        {
            return;
        }
        if (m_ClueInfo.IsAnalyze)
        {
            // Seconds left is the finish time minus the clock used in StartAnalyze, clamped at 0
            // so the bar stops at full.
            float leftSecond = m_ClueInfo.ReasoningFinishTime - GameDataManager.ServerTime - Time.realtimeSinceStartup;
            if (leftSecond < 0)
                leftSecond = 0;
            m_ProgressBar.Value = 1 - leftSecond / m_ClueInfo.AnalyzeTime;
            int leftSecondInt = Mathf.CeilToInt(leftSecond);
            System.TimeSpan openTimeSpan = new System.TimeSpan(0, 0, 0, leftSecondInt);
            // Formats hh:mm:ss and cuts the first three characters, leaving mm:ss, e.g. 125
            // seconds gives "00:02:05", then "02:05".
            string timeStr = string.Format(@"{0:hh\:mm\:ss}", openTimeSpan);
            timeStr = timeStr.Substring(3);
            m_TimeText.text = timeStr;

            // The price is one gold per started two minutes beyond the first free minute: 301
            // seconds leaves 241, and 241/120 = 2, plus 1 for the remainder, so 3 gold.
            int temp = leftSecondInt - 60;
            int gold = temp / (60 * 2);
            if (temp % (60 * 2) > 0)
            {
                gold++;
            }


            if (leftSecondInt <= 60)
            {
                speedUpAnalyzeGold = 0;
                m_ImageGoldIcon.SetActive(false);
                m_GoldText.SetActive(false);
                m_FreeText.SetActive(true);
            }
            else
            {
                // Between one and two minutes left, the price is fixed at 1.
                if (leftSecondInt >= 60 && leftSecondInt <= 60 * 2)
                {
                    gold = 1;
                }
                m_GoldText.text = string.Empty + gold;
                speedUpAnalyzeGold = gold;
            }
            // The clue data is saved on every step while counting.
            GameDataManager.Instance.SaveMissionClues();
        }
        else
        {
            // Once the clue is no longer flagged as analyzing, the analysis is treated as done.
            CompleteAnalyze();
        }
    }

    /// <summary>
    /// Stops the countdown, refreshes the panel, then hands off according to the clue's
    /// AnalyzeOrAsk value.
    /// </summary>
    void CompleteAnalyze()
    {
        if (m_IsCompleteAnalyze)
        {
            return;
        }
        GameDataManager.Instance.SaveMissionClues();
        m_Analyzeing = false;
        m_TimeText.text = string.Empty;
        m_ProgressBar.gameObject.SetActive(false);
        m_IsCompleteAnalyze = true;
        m_AnalyzePanel.RefState();

        // A value of 2 prompts the player through a chat to ask a role, instead of reporting to
        // the mission.
        if (m_ClueInfo.AnalyzeOrAsk == 2)
        {
            SoundManager.Instance.PlayEffect(SoundName.needAsk_e);
            RoleInfo roleInfo = GameDataManager.Instance.GetMissionRoleByID(m_ClueInfo.RoleID);
            if (roleInfo == null)
            {
                // The clue's role is not in the current mission, so a fixed chat is shown.
                Window_Chat.OpenWindow().StartChat("SS1231", (ss1231) => { }, true);
            }
            else
            {
                string[] askIDs = { "SA1068", "SA1069", "SA1070" };
                // One of the three prompt lines is picked at random, and its placeholders are
                // filled with the clue and role names.
                int num = Random.Range(0, 3);
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("<%clue>", LanguageManager.GetText(m_ClueInfo.NameID));
                dic.Add("<%role>", LanguageManager.GetText(GameDataManager.Instance.GetRoleNameByID(m_ClueInfo.RoleID)));
                Window_Chat.OpenWindow().StartChat(dic, askIDs[num], (cid) =>
                {
                    // The ask-button guide starts only while the "AskButton" guide flag is unset.
                    if (!GameDataManager.GetGuideData("AskButton"))
                    {
                        Guide.Instance.InitClick(m_AskBtn, "AskButton");
                    }
                });
            }
        }
        else
        {
            // Clue "1307" also reports "13071" to the mission before its own ID.
            if (m_ClueInfo.ID == "1307")
            {
                MissionManager.Instance.m_MissionNow.AnalyzeOk("13071");
            }
            MissionManager.Instance.m_MissionNow.AnalyzeOk(m_ClueInfo.ID);
        }
    }

    /// <summary>
    /// Resets to the empty state with no bound clue.
    /// </summary>
    void Clear()
    {
        m_ClueItem = null;
        m_ClueInfo = null;
        m_Analyzeing = false;
        m_IsCompleteAnalyze = false;

        m_TimeText.text = string.Empty;
        m_ProgressBar.gameObject.SetActive(false);
        m_ActionBtn.gameObject.SetActive(false);
    }
}
