/*
 * Popup shown when the analysis queue is full. It picks the clue that finishes soonest and shows
 * its icon, name, countdown and the gold price to finish it now. On confirm it charges the gold,
 * ends that clue's timer and runs the caller's action a moment later. Price and time follow the
 * same rules as the analyze item's countdown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuickAnalyPop : MonoBehaviour
{
    public RectTransform m_PopTran;
    public Image m_IconImage;
    public Text m_NameText;
    public Text m_TimeText;
    public Text m_NeedGoldText;
    public Image m_ImageGoldIcon;
    public Text m_FreeText;

    System.Action m_Action;
    Clue m_ClueInfo;
    int speedUpAnalyzeGold;
    /// <summary>
    /// The scale-in tween starts before the clue check, so with no analyzing clue the popup just
    /// hides again.
    /// </summary>
    public void ShowSelPop(System.Action action = null)
    {
        m_ImageGoldIcon.SetActive(true);
        m_NeedGoldText.SetActive(true);
        m_FreeText.SetActive(false);

        m_Action = action;
        gameObject.SetActive(true);
        m_PopTran.localScale = new Vector3(0f, 0f, 1f);
        m_PopTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(null);

        Clue cc = GameDataManager.Instance.GetAnalyzeingLeastFinishTime();
        m_ClueInfo = cc;
        if (m_ClueInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        GameFactory.ChangeImageSprite(m_IconImage, cc.ID);
        Extension.SetText(m_NameText, cc.NameID);
    }

    /// <summary>
    /// Unity calls this only while the popup is active.
    /// </summary>
    public void FixedUpdate()
    {
        if (m_ClueInfo != null && m_ClueInfo.IsAnalyze)
        {
            // Price: one gold per started two minutes past the first free minute, e.g. 301 seconds
            // costs 3, one to two minutes costs 1, and the last minute is free.
            float leftSecond = m_ClueInfo.ReasoningFinishTime - GameDataManager.ServerTime - Time.realtimeSinceStartup;
            if (leftSecond < 0)
                leftSecond = 0;

            int leftSecondInt = Mathf.CeilToInt(leftSecond);
            System.TimeSpan openTimeSpan = new System.TimeSpan(0, 0, 0, leftSecondInt);
            string timeStr = string.Format(@"{0:hh\:mm\:ss}", openTimeSpan);
            // Drops the hours and leaves mm:ss.
            timeStr = timeStr.Substring(3);
            m_TimeText.text = timeStr;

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
                m_NeedGoldText.SetActive(false);
                m_FreeText.SetActive(true);
            }
            else
            {
                if (leftSecondInt >= 60 && leftSecondInt <= 60 * 2)
                {
                    gold = 1;
                }
                m_NeedGoldText.text = string.Empty + gold;
                speedUpAnalyzeGold = gold;
            }
        }
        else
        {
            // If the chosen clue stops analyzing while the popup is open, the confirm path runs on
            // its own at the last computed price, so the queued action still fires.
            Btn_QuickcComplete();
        }
    }

    public void Btn_QuickcComplete()
    {
        SoundManager.PlayClick();
        if (m_ClueInfo != null)
        {
            if (GameDataManager.Gold < speedUpAnalyzeGold)
            {
                Window_CW.OpenWindow().ShowGoldNotEnough();
                return;
            }
            GameDataManager.Gold -= speedUpAnalyzeGold;
            // A finish time of -1 makes the remaining time negative, so the clue's countdown reads
            // as done.
            m_ClueInfo.ReasoningFinishTime = -1;
            Btn_ClosePop();
            // The action, such as starting the waiting analysis, runs 0.1 seconds after the popup
            // closes.
            CoroutineManager.Instance.DelayStart(0.1f, () =>
             {
                 if (m_Action != null)
                     m_Action();
            });
            if (speedUpAnalyzeGold > 0)
            {
                GameAnalysis.OnPurchase("加速分析_" + m_ClueInfo.ID, 1, speedUpAnalyzeGold);
            }
        }
    }

    public void Btn_ClosePop()
    {
        SoundManager.PlayClick();
        gameObject.SetActive(false);
    }
}
