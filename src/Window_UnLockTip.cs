/*
 * Shows one popup at a time in a shared tip window: unlocked role, unlocked guess, new clue,
 * verify success or failure, and two help panels. Each Show or Open method activates its panel,
 * sets its scale to zero, tweens it to full size and stores an optional callback. Every close path
 * ends in Btn_CloseTip, which hides all panels, closes the window and only then runs the stored
 * callback. A background click closes only the verify and help panels; the unlock and new-clue
 * panels must be closed with their buttons.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_UnLockTip : WindowBase
{
    public GameObject m_UnLockRole;       //解锁角色UI
    public GameObject m_unLockGuess;     //解锁猜想UI
    public GameObject m_FindNewTip;      //找到新线索
    public GameObject m_VerifyTip;      //验证成功
    public GameObject m_VerifyErrTip;  //验证失败
    public GameObject m_AnalyzeHelpTip;    //分析玩法帮助弹窗
    public GameObject m_GuessHelpTip;    //猜想玩法帮助弹窗

    /// <summary>
    /// Set by the Show methods and run at most once, by Btn_CloseTip; a second Show call before
    /// closing replaces it and the earlier callback never runs.
    /// </summary>
    private Action m_CallBack;
    /// <summary>
    /// When true, a click on the mask behind the popup closes it; every close resets it to false.
    /// </summary>
    private bool IsClickBgClose;

    public Window_UnLockTip()
    {
    }

    public void ShowUnLockRole(string RoleID, Action callBack)
    {
        // Unlock popups ignore background clicks, so the player has to press one of their buttons.
        IsClickBgClose = false;
        m_UnLockRole.SetActive(true);
        m_unLockGuess.SetActive(false);
        m_FindNewTip.SetActive(false);
        m_VerifyTip.SetActive(false);
        RectTransform m_ContentTran = (RectTransform) m_UnLockRole.transform;
        // All three unlock-style panels go back to zero scale on every call, so the one shown next
        // grows from nothing instead of reappearing at its last size.
        m_ContentTran.localScale = new Vector3(0f, 0f, 1f);
        RectTransform m_unLockGuessTran = (RectTransform) m_unLockGuess.transform;
        m_unLockGuessTran.localScale = new Vector3(0f, 0f, 1f);
        RectTransform m_FindNewTipTran = (RectTransform) m_FindNewTip.transform;
        m_FindNewTipTran.localScale = new Vector3(0f, 0f, 1f);
        // OutBack overshoots a little past full size before it settles, which gives a pop-in over
        // 0.5 seconds.
        m_ContentTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        m_CallBack = callBack;
        // The portrait is the child named "Image"; its sprite name is the role ID plus "Head", so
        // role "R1" loads sprite "R1Head".
        Transform HeadTran = m_UnLockRole.transform.Find("Image");
        GameFactory.ChangeImageSprite(HeadTran.gameObject.GetComponent<Image>(), RoleID + "Head");
        SoundManager.Instance.PlayEffect(SoundName.unLock_e);
    }

    public void ShowUnLockGuess(string GuessID, Action callBack)
    {
        IsClickBgClose = false;
        m_UnLockRole.SetActive(false);
        m_unLockGuess.SetActive(true);
        m_FindNewTip.SetActive(false);
        m_VerifyTip.SetActive(false);
        RectTransform m_ContentTran = (RectTransform) m_UnLockRole.transform;
        m_ContentTran.localScale = new Vector3(0f, 0f, 1f);
        RectTransform m_unLockGuessTran = (RectTransform) m_unLockGuess.transform;
        m_unLockGuessTran.localScale = new Vector3(0f, 0f, 1f);
        RectTransform m_FindNewTipTran = (RectTransform) m_FindNewTip.transform;
        m_FindNewTipTran.localScale = new Vector3(0f, 0f, 1f);
        m_unLockGuessTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        m_CallBack = callBack;
        Transform HeadTran = m_unLockGuess.transform.Find("Image");
        // Unlike the role popup, the guess ID is used as the sprite name as it is.
        GameFactory.ChangeImageSprite(HeadTran.gameObject.GetComponent<Image>(), GuessID);
        SoundManager.Instance.PlayEffect(SoundName.unLock_e);
    }

    public void ShowFindNewTip(string clueId, Action callBack)
    {
        IsClickBgClose = false;
        m_UnLockRole.SetActive(false);
        m_unLockGuess.SetActive(false);
        m_FindNewTip.SetActive(true);
        m_VerifyTip.SetActive(false);
        RectTransform m_ContentTran = (RectTransform) m_UnLockRole.transform;
        m_ContentTran.localScale = new Vector3(0f, 0f, 1f);
        RectTransform m_unLockGuessTran = (RectTransform) m_unLockGuess.transform;
        m_unLockGuessTran.localScale = new Vector3(0f, 0f, 1f);
        RectTransform m_FindNewTipTran = (RectTransform) m_FindNewTip.transform;
        m_FindNewTipTran.localScale = new Vector3(0f, 0f, 1f);
        m_FindNewTipTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        m_CallBack = callBack;
        Transform HeadTran = m_FindNewTip.transform.Find("Image");
        // The clue ID itself is the sprite name; this popup plays no unlock sound.
        GameFactory.ChangeImageSprite(HeadTran.gameObject.GetComponent<Image>(), clueId);
    }

    public void ShowVerifyTip(Action callBack = null)   //验证成功
    {
        IsClickBgClose = true;
        m_UnLockRole.SetActive(false);
        m_unLockGuess.SetActive(false);
        m_FindNewTip.SetActive(false);
        m_VerifyTip.SetActive(true);
        RectTransform VerifyTipTran = (RectTransform) m_VerifyTip.transform;
        VerifyTipTran.localScale = new Vector3(0f, 0f, 1f);
        VerifyTipTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        // Passing no callback clears any callback left from an earlier popup.
        m_CallBack = callBack;
    }

    public void ShowVerifyErrTip(Action callBack = null)  //验证失败
    {
        IsClickBgClose = true;
        m_VerifyErrTip.SetActive(true);
        RectTransform VerifyTipTran = (RectTransform)m_VerifyErrTip.transform;
        VerifyTipTran.localScale = new Vector3(0f, 0f, 1f);
        VerifyTipTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        m_CallBack = callBack;
    }

    public void OpenAnalyzeHelpTip()   //分析规则帮助
    {
        IsClickBgClose = true;
        m_AnalyzeHelpTip.SetActive(true);
        RectTransform VerifyTipTran = (RectTransform)m_AnalyzeHelpTip.transform;
        VerifyTipTran.localScale = new Vector3(0f, 0f, 1f);
        VerifyTipTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    public void OpenGuessHelpTip()   //猜想规则帮助
    {
        IsClickBgClose = true;
        m_GuessHelpTip.SetActive(true);
        RectTransform VerifyTipTran = (RectTransform)m_GuessHelpTip.transform;
        VerifyTipTran.localScale = new Vector3(0f, 0f, 1f);
        VerifyTipTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    public void Btn_OpenAnalyzePanel()
    {
        SoundManager.PlayClick();
        // Calls OpenType(1) on the analyze window and then selects the first clue;
        // SetSelAnalyzeItem indexes the panel's clue items, so at least one must exist.
        Window_Analyze.OpenWindow().OpenType(1);
        AnalyzePanel analyzePanel = Window_Analyze.OpenWindow().m_AnalyzePanel.GetComponent<AnalyzePanel>();

        analyzePanel.SetSelAnalyzeItem(0);
        Btn_CloseTip();
    }

    public void Btn_GoScene()
    {
        SoundManager.PlayClick();
        // Closes the analyze window so the player is back in the scene, then closes this tip.
        Window_Analyze.CloseWindow_Analyze();
        Btn_CloseTip();
    }

    public void Btn_MaskClick()
    {
        SoundManager.PlayClick();
        if (IsClickBgClose)
        {
            Btn_CloseTip();
        }
    }

    public void Btn_CloseTip()
    {
        IsClickBgClose = false;
        m_UnLockRole.SetActive(false);
        m_unLockGuess.SetActive(false);
        m_FindNewTip.SetActive(false);
        m_VerifyTip.SetActive(false);
        m_VerifyErrTip.SetActive(false);
        m_AnalyzeHelpTip.SetActive(false);
        m_GuessHelpTip.SetActive(false);
        Btn_CloseWindow();
        // The callback is copied and the field cleared before it runs, so a callback that opens
        // another popup and stores a new callback keeps it, and this one cannot run twice.
        if (m_CallBack != null)
        {
            Action TempCallBack = m_CallBack;
            m_CallBack = null;
            TempCallBack();
        }
    }

    public static Window_UnLockTip OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_UnLockTip>(WindowName.Window_UnLockTip);
    }

}
