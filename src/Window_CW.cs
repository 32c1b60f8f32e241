/*
 * General message window shared by many callers. Each Show method fills the title and content,
 * chooses either the single OK button or the yes/cancel pair, and stores the actions the buttons
 * will run. Both layout pickers clear the stored actions, so every Show method must assign its
 * callbacks and any custom button label after picking the layout. The button handlers stop the ad
 * countdown, close the window and only then run the stored action. The static OpenWindow and
 * GetWindow give callers the instance to call a Show method on.
 */
using System;
using DG.Tweening;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class Window_CW : WindowBase
{
    public Text m_CWTitleText;
    public Text m_CWContent;
    public Text m_CWOKText;
    public Text m_CWYesText;
    public Text m_CWNoText;
    public GameObject m_CWYNGo;
    public GameObject m_CWOkGo;
    public RectTransform m_MaskTrans;
    public Image m_Mask;
    public GameObject m_CloseBtn;
    private Action m_YesCallback;
    private Action m_CancelCallback;

    /// <summary>
    /// While true, Update rewrites the content every frame with the remaining ad cooldown;
    /// ShowAdEnough sets it and every close path clears it.
    /// </summary>
    private bool isUpdateTime = false;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Stretches the mask to UIRoot's full screen size once, at Init.
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }

    public override void Open()
    {
        base.Open();
        // Restores what ShowNoNetWork and ShowConntSeverError turn off, so those settings do not
        // carry over into a later opening.
        m_Mask.raycastTarget = true;
        m_CloseBtn.SetActive(true);
    }

    public override void Close()
    {
        base.Close();
        isUpdateTime = false;
    }

    public void Btn_CWYes()
    {
        isUpdateTime = false;
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Closing first means the callback runs after the window has closed; ShowSkipConfirm's
        // callback may open a gold prompt in its place.
        Close();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
    }

    public void Btn_CWCancel()
    {
        isUpdateTime = false;
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        if (m_CancelCallback != null)
        {
            m_CancelCallback();
        }
    }

    private void OpenCWOk()
    {
        m_CWOKText.SetText(TextID.BtnYes);
        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);
        // Clears the callbacks left by the previous Show call, so an OK press with no new
        // assignment only closes the window.
        m_YesCallback = m_CancelCallback = null;
    }

    private void OpenCWYesNo()
    {
        m_CWYesText.SetText(TextID.BtnYes);
        m_CWNoText.SetText(TextID.BtnCancel);
        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);
        m_YesCallback = m_CancelCallback = null;
    }

    ///弹出链接失败
    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
        m_CWContent.SetText(TextID.ConnectionFailedContent);
        UIRoot.Instance.CloseLoading(false);
        OpenCWOk();
    }

    public void ShowCongratulation(Action m_SelectFinishCallBack)
    {
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        m_CWContent.SetText(TextID.CongratulationContent);
        OpenCWYesNo();

        m_YesCallback = () =>
        {
            Application.OpenURL(AppConst.LikeUrl);
        };

        m_CancelCallback = () =>
        {
            GameManager.Instance.BackToStart();
        };
        // The delegates are combined: Cancel runs BackToStart and then the passed callback, and
        // Yes opens AppConst.LikeUrl and then runs the same two steps.
        m_CancelCallback += m_SelectFinishCallBack;
        m_YesCallback += m_CancelCallback;
    }

    #region 引导   

    public void ShowTicketsNotEnough()
    {
        m_CWTitleText.SetText("126");
        m_CWContent.SetText("127");
        OpenCWOk();
        m_YesCallback = () =>
        {
            Window_Store.OpenWindow().OpenType(3);
        };
        // Set after OpenCWOk, which writes the BtnYes label, so this label replaces it; the other
        // not-enough prompts follow the same order.
        m_CWOKText.SetText("SYS1044");
    }

    public void ShowGoldNotEnough()
    {
        m_CWTitleText.SetText("126");
        m_CWContent.SetText("SYS1043");
        OpenCWOk();
        m_YesCallback = () =>
        {
            // Each not-enough prompt opens its own store page: ShowGoldNotEnough page 1,
            // ShowHpNotEnough 0, ShowTipNumNotEnough 2 and ShowTicketsNotEnough 3.
            Window_Store.OpenWindow().OpenType(1);
        };
        m_CWOKText.SetText("SYS1044");
    }

    public void ShowHpNotEnough()
    {
        m_CWTitleText.SetText("126");
        m_CWContent.SetText("SYS1042");
        OpenCWOk();
        m_YesCallback = () =>
        {
            Window_Store.OpenWindow().OpenType(0);
        };
        m_CWOKText.SetText("SYS1044");
    }

    public void ShowTipNumNotEnough()
    {
        m_CWTitleText.SetText("126");
        m_CWContent.SetText("SYS1041");
        OpenCWOk();
        m_YesCallback = () =>
        {
            Window_Store.OpenWindow().OpenType(2);
        };
        m_CWOKText.SetText("SYS1044");
    }

    public void ShowGetTicket(int Num)
    {
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        // The localized text is used as a format string, with Num as its argument.
        m_CWContent.text = string.Format(LanguageManager.GetText("128"), Num);
        OpenCWOk();
    }

    public void ShowRewardGold(int Num)
    {
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        m_CWContent.text = string.Format(LanguageManager.GetText(110), Num);
        OpenCWOk();
    }

    public void ShowGetTip(int Num)
    {
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        // A Num of -1 selects a separate fixed text instead of formatting a count.
        if (Num == -1)
        {
            m_CWContent.SetText("SYS1054");
        }
        else
        {
            m_CWContent.text = string.Format(LanguageManager.GetText("SYS1055"), Num);
        }
        OpenCWOk();
    }

    public void ShowGetHP(int Num)
    {
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        if (Num == -1)
        {
            m_CWContent.SetText("SYS1056");
        }
        else { m_CWContent.text = string.Format(LanguageManager.GetText("SYS1057"), Num); }
        OpenCWOk();
    }

    public void ShowADConfirm(int Num)
    {
        m_CWTitleText.SetText(TextID.TrapedTitle);
        // Here the count is inserted by replacing the [num] token instead of by string.Format.
        m_CWContent.text = LanguageManager.GetText("106").Replace("[num]", Num.ToString());
        OpenCWYesNo();

        m_YesCallback = () =>
        {
            // Gold and the ad count change only when the ad reports success, and the store
            // window's gold label is refreshed directly.
            AdManager.Instance.ShowRewardAd((isSucc) =>
            {
                if (isSucc)
                {
                    GameDataManager.Gold += Num;
                    GameDataManager.AdCount++;
                    WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
                    UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("110").Replace("[num]", Num.ToString()));
                }
            }, false);
        };
    }

    public void ShowAppraiseConfirm(int Num)
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.text = LanguageManager.GetText("118").Replace("[num]", Num.ToString());
        OpenCWYesNo();
        m_YesCallback = () =>
        {
            // The reward is given as soon as the link opens, and IsAppraise is set so
            // Window_Appraise and M3MainPanel stop offering the prompt.
            Application.OpenURL(AppConst.LikeUrl);
            GameDataManager.Gold += Num;
            GameDataManager.IsAppraise = true;
            Window_Store store = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            store.m_GoldCount.text = GameDataManager.Gold.ToString();
            UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("110").Replace("[num]", Num.ToString()));
        };
    }

    public void ShowAdEnough()
    {
        // The content is left for Update to fill, so the countdown text appears from the next
        // frame.
        isUpdateTime = true;
        m_CWTitleText.text = string.Empty;
        OpenCWOk();
    }

    private void Update()
    {
        if (isUpdateTime)
        {
            // The remaining time is the refresh timestamp minus the current one, so 1060 minus
            // 1000 gives 60 seconds to format; at zero or below the text stops changing.
            long remainSecond = GameDataManager.AdRefenshTime - Tools.Timestamp();
            if (remainSecond > 0)
            {
                string timeStr = LanguageManager.GetText("107");
                timeStr = string.Format(timeStr, Tools.FormatTime((int)remainSecond));
                m_CWContent.text = timeStr;
            }
        }
    }

    public void ShowAdNotReady()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.AdNotReady);
        OpenCWOk();
    }

    #endregion
        public void ShowDeleteSave(Window_Start Window)
    {
        m_CWContent.SetText(TextID.DeleteSaveContent);
        m_CWTitleText.text = string.Empty;
        OpenCWYesNo();
        // Yes runs the start window's Btn_ClearData; cancel only closes.
        m_YesCallback = Window.Btn_ClearData;
    }

    public void ShowSkipConfirm(int ConsumeNum, Action YesCallback)
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.text = LanguageManager.GetText("109").Replace("[consume]", ConsumeNum.ToString());
        OpenCWYesNo();
        // Replaces the yes label that OpenCWYesNo has just set.
        m_CWYesText.SetText(TextID.BtnSkip);
        m_YesCallback = () =>
        {
            // Gold is checked when Yes is pressed, not when the prompt opens: with ConsumeNum 4
            // and 3 gold the gold prompt opens and YesCallback is not run, while with 10 gold it
            // runs and 6 remain.
            if (GameDataManager.Gold < ConsumeNum)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
            }
            else
            {
                YesCallback();
                GameDataManager.Gold -= ConsumeNum;
            }
        };
    }

    public void ShowNoNetWork(Action callback)
    {
        // The mask stops receiving raycasts and the close button is hidden; Open restores both.
        m_Mask.raycastTarget = false;
        m_CloseBtn.SetActive(false);
        m_CWTitleText.SetText("126");
        m_CWContent.SetText("SYS1096");
        OpenCWOk();
        m_YesCallback = () =>
        {
            // A null callback is allowed here, and the OK press then only closes the window.
            if (callback != null) callback();
        };
        m_CWOKText.SetText("210");
    }

    public void ShowConntSeverError(Action callback)
    {
        m_Mask.raycastTarget = false;
        m_CloseBtn.SetActive(false);
        m_CWTitleText.SetText("126");
        m_CWContent.SetText("SYS1097");
        OpenCWOk();
        m_YesCallback = () =>
        {
            callback();
        };
        m_CWOKText.SetText("210");
    }

    public void ShowNoCanBuyItem()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText("SYS1130");
        OpenCWOk();
    }

    public static Window_CW OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
    }

    public static Window_CW GetWindow()
    {
        return WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);
    }
}
