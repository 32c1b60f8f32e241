/*
 * Dialogue window. StartChat looks up a paragraph's line IDs, and each later call to
 * SetContentText shows the next line with a typewriter tween, picking the speaker name, screen
 * side and portrait. Btn_ContentClick either finishes the typing or advances to the next line.
 * After the last line, CloseChat saves the watched flag, resets the fields, closes the window and
 * hands the finished callbacks to GameFactory.ChatEndCall. An optional first-line prefix and a
 * replacement map persist across lines until CloseChat clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Chat : WindowBase
{
    public Image m_MaskImage;
    public Text[] m_ChNameTexts;
    public Text m_ContentText;
    public RectTransform m_CursorTrans;
    public RectTransform[] m_ChNameBgTrans;
    public ChatRole m_LeftChatRole;
    public ChatRole m_RightChatRole;
    public GameObject m_PhoneImage;

    private Sprite m_DefaultMaskSprite;

    private string m_ParagraphId;
    private string[] m_TextsId;

    private bool m_IsTypeWord;
    private bool m_IsBegin;
    private bool m_IsSave;
    private bool m_IsFirst = true;

    private int m_NowIndex;

    private float m_PerWordSpeed = 0.05f;

    private Action<string> m_FinishedCallBack;
    private string m_FirstAddStr;
    private Dictionary<string, string> m_ReplaceDic;


    /// <summary>
    /// Paragraphs whose speaker is forced to Role1002 when role 2 is the main character.
    /// </summary>
    List<string> specialChatID;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // Built once and paused. SetAutoKill(false) keeps the tween reusable, and CloseChat pauses
        // it again.
        m_CursorTrans.DOSizeDelta(new Vector2(24, 20), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();

        m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;

        specialChatID = new List<string>();
        specialChatID.Add("SA1068");
        specialChatID.Add("SA1069");
        specialChatID.Add("SA1070");
        specialChatID.Add("SS1231");
        specialChatID.Add("S6070");
        specialChatID.Add("S6069");
        specialChatID.Add("S6071");
        specialChatID.Add("S6072");
        specialChatID.Add("S6062");
        specialChatID.Add("S6063");
        specialChatID.Add("S6064");
        specialChatID.Add("SA1065");
        specialChatID.Add("SA1066");
        specialChatID.Add("SA1067");
        specialChatID.Add("S6067");
        specialChatID.Add("S60001");
        specialChatID.Add("S6099");
        specialChatID.Add("S6012");
    }

    public override void Open()
    {
        base.Open();
    }

    public Window_Chat StartChat(string ParagraphId, Action<string> FinishedCallBack = null, bool IsSave = true)
    {
        UIRoot.Instance.HideWeakGuide();

        m_IsFirst = true;
        m_PhoneImage.SetActive(false);
        // Callbacks from an earlier chat are dropped here before the new one is attached.
        m_FinishedCallBack = null;
        Debug.Log("--------=====对话ID=====---------------:" + ParagraphId);
        m_TextsId = null;
        ChatIdData chatIdData;
        if (GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out chatIdData))
        {
            m_TextsId = chatIdData.ChatID;
        }
        // With no lines, the callback fires at once, the paragraph is saved as watched when IsSave
        // is set, the window closes and null is returned. Callers chaining on the result must
        // handle null.
        if (m_TextsId == null || m_TextsId.Length <= 0)
        {
            Debug.LogError("=====没有对话ID=====:" + ParagraphId);
            if (FinishedCallBack != null)
            {
                FinishedCallBack(ParagraphId);
            }
            if (IsSave)
            {
                GameDataManager.SaveWatchChatData(ParagraphId);
            }
            Close();
            return null;
        }
        SetFinishCallBack(FinishedCallBack);
        m_ParagraphId = ParagraphId;
        m_IsSave = IsSave;
        m_NowIndex = 0;

        //开始播放第一个对话
        DelayStart();

        return this;
    }

    public void StartChat(string addStr, string ParagraphId, Action<string> FinishedCallBack = null)
    {
        // The prefix is shown in front of the first line only.
        m_FirstAddStr = addStr;
        StartChat(ParagraphId, FinishedCallBack);
    }

    public void StartChat(Dictionary<string, string> replaceDic, string ChatID, Action<string> FinishedCallBack = null)
    {
        m_ReplaceDic = replaceDic;
        StartChat(ChatID, FinishedCallBack);
    }

    public Window_Chat SetFinishCallBack(Action<string> FinishedCallBack)
    {
        if (m_FinishedCallBack == null)
        {
            m_FinishedCallBack = FinishedCallBack;
        }
        else
        {
            // Delegate combination, so every attached callback runs at the end.
            m_FinishedCallBack += FinishedCallBack;
        }

        return this;
    }

    /// <summary>
    ///  播放文字 等
    /// </summary>
    private void SetContentText()
    {
        string SonChatId = m_TextsId[m_NowIndex];
        Debug.Log("=====对话子ID=====:" + SonChatId);

        string speakId;
        // A line with no speaker entry gets an empty speaker ID.
        if (!GameDataManager.m_ChatManDic.TryGetValue(SonChatId, out speakId)) speakId = string.Empty;
        if (GameDataManager.Instance.IsRole2Main)
        {
            //特殊处理 当犯人2为主角时 特定对话都是由1002说的
            if (specialChatID.Contains(m_ParagraphId) && !ExtendClass.IsNull(speakId))
            {
                speakId = "Role1002";
            }
        }

        string chName = string.Empty;
        // A name is shown only when the speaker ID is not "0" and is longer than two characters.
        if (speakId != null && !speakId.Equals("0") && speakId.Length > 2)
        {
            string chIndex = GameDataManager.Instance.GetRoleNameByID(speakId);
            chName = LanguageManager.GetText(chIndex);
        }

        string content = LanguageManager.GetText(SonChatId);

        if (m_FirstAddStr != null && m_NowIndex == 0)
        {
            content = m_FirstAddStr + content;
        }
        if (m_ReplaceDic != null)
        {
            foreach (var item in m_ReplaceDic)
            {
                // Each key is replaced across the whole line in dictionary enumeration order.
                content = content.Replace(item.Key, item.Value);
            }
        }

        string chatFace = LanguageManager.Instance.GetChatRoleFaceType(SonChatId);

        string chatShake = LanguageManager.Instance.GetChatShakeType(SonChatId);
        if (!string.IsNullOrEmpty(chatShake))
        {
            UIRoot.Instance.DoShake();
        }

        // showIndex 1 is the right side and 0 is the left side. The right side holds Role1002 when
        // role 2 is main and Role1001 otherwise.
        int showIndex = 0;
        if (GameDataManager.Instance.IsRole2Main)
        {
            if (speakId.Equals("Role1002"))
            {
                //左侧
                showIndex = 1;
                if (GameDataManager.IsNowMission(MissionName.Mission4))
                {
                    if (specialChatID.Contains(m_ParagraphId))
                    {
                        // Only the portrait changes here; chName was already resolved from the
                        // earlier speaker ID.
                        speakId = "Role1031";
                    }
                }
                m_RightChatRole.ShowRole(speakId, chatFace);
                m_LeftChatRole.GreyRole();

                m_IsFirst = false;
            }
            else
            {
                showIndex = 0;
                m_LeftChatRole.ShowRole(speakId, chatFace);
                m_RightChatRole.GreyRole();
                // m_IsFirst lets the right portrait be cleared once per chat when the left side
                // speaks first.
                if (m_IsFirst)
                {
                    m_RightChatRole.ClearObj();
                    m_IsFirst = false;
                }
            }
        }
        else
        {
            if (speakId.Equals("Role1001"))
            {
                showIndex = 1;
                m_RightChatRole.ShowRole(speakId, chatFace);
                m_LeftChatRole.GreyRole();

                m_IsFirst = false;
            }
            else
            {
                showIndex = 0;
                if(speakId.Equals("Role1002"))
                {
                    m_LeftChatRole.ShowRole(speakId, chatFace, true);
                }
                else
                {
                    m_LeftChatRole.ShowRole(speakId, chatFace);
                }
                m_RightChatRole.GreyRole();
                if (m_IsFirst)
                {
                    m_RightChatRole.ClearObj();
                    m_IsFirst = false;
                }
            }
        }

        // The name is updated only when it changes. An empty name collapses its background, and
        // otherwise the background tweens to the text width plus 60, so a width of 100 becomes 160
        // by 50.
        if (m_ChNameTexts[showIndex].text != chName)
        {
            if (chName.Length == 0 || speakId.Length == 0)
            {
                m_ChNameTexts[showIndex].text = string.Empty;
                m_ChNameBgTrans[showIndex].sizeDelta = new Vector2(0, 0);
            }
            else
            {
                m_ChNameTexts[showIndex].text = chName;
                m_ChNameBgTrans[showIndex].DOSizeDelta(new Vector2(m_ChNameTexts[showIndex].preferredWidth + 60, 50), 0.25f);
            }

        }

        // The inactive side is dimmed to 0.2 grey, and the speaking side goes white.
        float grayNum = 0.2f;
        Color grayColor = new Color(grayNum, grayNum, grayNum, 1);
        if (showIndex == 0)
        {
            m_ChNameTexts[0].color = Color.white;
            m_ChNameBgTrans[0].gameObject.GetComponent<Image>().color = Color.white;

            m_ChNameTexts[1].color = grayColor;
            m_ChNameBgTrans[1].gameObject.GetComponent<Image>().color = grayColor;
        }
        else if (showIndex == 1)
        {
            m_ChNameTexts[1].color = Color.white;
            m_ChNameBgTrans[1].gameObject.GetComponent<Image>().color = Color.white;

            m_ChNameTexts[0].color = grayColor;
            m_ChNameBgTrans[0].gameObject.GetComponent<Image>().color = grayColor;
        }

        m_ContentText.text = string.Empty;
        // Duration is 0.05 seconds per character, so a 40-character line types in 2 seconds.
        // OnComplete clears m_IsTypeWord.
        m_ContentText.DOText(content, m_PerWordSpeed * content.Length, true).OnComplete(()=> {
            m_IsTypeWord = false;
        });

        m_IsTypeWord = true;

        // Advanced after display, so m_NowIndex equals the number of lines shown, which is the
        // value Btn_ContentClick compares with the line count.
        m_NowIndex++;
    }

    public override void Close()
    {
        base.Close();
    }


    private void CloseChat()
    {
        if (m_IsSave)
        {
            GameDataManager.SaveWatchChatData(m_ParagraphId);
        }

        m_FirstAddStr = null;
        m_ReplaceDic = null;

        // Clicks are ignored until the next chat's first line has been shown.
        m_IsBegin = false;

        m_CursorTrans.DOPause();

        m_LeftChatRole.ClearObj();

        m_ContentText.text = m_ChNameTexts[0].text = m_ChNameTexts[1].text = string.Empty;
        m_ChNameBgTrans[1].sizeDelta = m_ChNameBgTrans[0].sizeDelta = new Vector2(0, m_ChNameBgTrans[1].sizeDelta.y);

        for (int i = 0; i < m_ChNameBgTrans.Length; i++)
        {
            m_ChNameBgTrans[i].DOKill();
        }


        m_PhoneImage.SetActive(false);
        //关闭窗口
        Close();

        // Called after Close, with the paragraph ID and the combined callbacks.
        GameFactory.ChatEndCall(m_ParagraphId, m_FinishedCallBack);
    }


    public void Btn_ContentClick()
    {
        if (!m_IsBegin)
        {
            return;
        }

        if (m_IsTypeWord)
        {
            // The first click during typing completes the text instead of advancing.
            m_ContentText.DOComplete();
        }
        else
        {
            SoundManager.PlayClick();
            // Once every line has been shown, the click ends the chat.
            if (m_NowIndex >= m_TextsId.Length)
            {
                CloseChat();
            }
            else
            {
                SetContentText();
            }
        }
    }

    private void DelayStart()
    {
        SetContentText();

        // Set after the first line is shown, so clicks before that point return early.
        m_IsBegin = true;
    }

    public static Window_Chat GetWindow()
    {
        return WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
    }

    public static Window_Chat OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
    }
}
