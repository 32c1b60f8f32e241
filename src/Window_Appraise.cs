/*
 * Rating prompt window. It pops its group in with a half-second scale and a full spin, and opens
 * the rating link through GameFactory when the player has not rated yet.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Window_Appraise : WindowBase
{
    public RectTransform m_GroupTran;
    public Text m_ContentText;

    public override void Open()
    {
        base.Open();

        // Chinese and Japanese text gets 1.6 line spacing; all other languages get 1.1.
        if (GameDataManager.Language == GameLanguageType.CN || GameDataManager.Language == GameLanguageType.JP)
        {
            m_ContentText.lineSpacing = 1.6f;
        }
        else
        {
            m_ContentText.lineSpacing = 1.1f;
        }

        m_GroupTran.localScale = Vector3.zero;
        m_GroupTran.DOScale(new Vector3(1, 1, 1), 0.5f);
        m_GroupTran.DORotate(new Vector3(0, 0, 360f), 0.5f, RotateMode.FastBeyond360);
    }

    public void Btn_Appraise()
    {
        if (!GameDataManager.IsAppraise)
        {
            // IsAppraise is not set here; only the isAppraiseing flag on GameManager is set before
            // the link opens.
            GameManager.Instance.isAppraiseing = true;
            GameFactory.OpenLink();
        }
    }

    public static Window_Appraise OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Appraise>(WindowName.Window_Appraise);
    }
}
