/*
 * Drives a pop-up that offers to continue in exchange for watching a reward ad or paying gold.
 * ShowVideoPop resets the buttons and stores a callback. A successful ad or payment calls ShowGo,
 * which swaps the offer for a go button. Btn_GoCloseCase reports true and Btn_Close reports false
 * to the stored callback, and each hides the pop-up.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VideoGoPop : MonoBehaviour
{
    public RectTransform m_PopTran;
    public Text m_ContentText;
    public Text m_GoldText;
    public GameObject m_GoGame;
    public GameObject m_VideoBtn;
    public GameObject m_GoldBtn;
    public RectTransform m_GoldBtnRectTran;
    private Action<bool> m_CallBack;
    /// <summary>
    /// This is the gold price of continuing: Start shows it in m_GoldText and Btn_Glod charges it.
    /// </summary>
    private int m_ResurgenceGold=5;

    // Use this for initialization
    void Start()
    {
        m_GoldText.text = "" + m_ResurgenceGold; 
    }

    public void ShowVideoPop(Action<bool> call,bool canShowVideo)
    {
        m_GoGame.SetActive(false);
        m_VideoBtn.SetActive(true);
        m_GoldBtn.SetActive(true);
        gameObject.SetActive(true);
        // Scale starts at zero on x and y, so the tween below grows the panel to full size over
        // half a second with an overshooting OutBack ease.
        m_PopTran.localScale = new Vector3(0, 0, 1);
        m_CallBack = call;
        m_ContentText.SetText("SYS1027");
        if(canShowVideo==false)
        {
            m_VideoBtn.SetActive(false);
            // The gold button's x position depends on whether the video button is visible: x 0
            // when the video button is hidden.
            m_GoldBtnRectTran.anchoredPosition = new Vector2(0, -106.871613f);
        }
        else
        {
            m_VideoBtn.SetActive(true);
            m_GoldBtnRectTran.anchoredPosition = new Vector2(115.614792f, -106.871613f);
        }


        m_PopTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {

        });
    }

    public void Btn_GoCloseCase()
    {
        SoundManager.PlayClick();
        m_CallBack?.Invoke(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示前往继续
    /// </summary>
    private void ShowGo()
    {
        m_ContentText.SetText("SYS1028");
        m_GoGame.SetActive(true);
        m_VideoBtn.SetActive(false);
        m_GoldBtn.SetActive(false);
    }

    public void Btn_WatchVideo()
    {
        SoundManager.PlayClick();
        // Ads count toward a shared limit, and the count rises only when the ad reports success.
        // At the limit, a separate window opens instead.
        if (GameDataManager.AdCount < GameDataManager.AdMaxCount)
        {
            //播放广告
            if (AdManager.Instance.IsRewardAdOk() == false)
            {
                UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("SYS1110"));
                return;
            }
            AdManager.Instance.ShowRewardAd((bool isSucc) =>
            {
                if (isSucc)
                {
                    GameDataManager.AdCount += 1;
                    GameAnalysis.VideoGo();
                    ShowGo();
                }
            }, false);
        }
        else
        {
            //广告已经看完了
            Window_CW.OpenWindow().ShowAdEnough();
        }
    }

    public void Btn_Glod()
    {
        SoundManager.PlayClick();
        // Gold is deducted only when the balance covers the full price. For example, 7 gold minus
        // the price of 5 leaves 2.
        if (GameDataManager.Gold >= m_ResurgenceGold)
        {
            GameDataManager.Gold -= m_ResurgenceGold;
            ShowGo();
            GameAnalysis.OnPurchase("((金币)购买<结案复活>)", 1, m_ResurgenceGold);
        }
        else
        {
            Window_CW.OpenWindow().ShowGoldNotEnough();
        }


    }

    public void Btn_Close()
    {
        SoundManager.PlayClick();
        m_CallBack?.Invoke(false);
        gameObject.SetActive(false);
    }
}
