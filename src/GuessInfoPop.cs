/*
 * Pop-up with a guess's picture, name and description. Btn_Verify hides it and hands the guess ID
 * to the callback given to ShowPop; Btn_Close only hides it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuessInfoPop : MonoBehaviour
{
    public Image m_IconImage;
    public Text m_NameText;
    public Text m_DesText;
    public RectTransform m_PopTran;

    private string m_GuessID;
    private Action<string> m_OnVerify;

    public void ShowPop(string guessID, Action<string> onVerify)
    {
        m_GuessID = guessID;
        m_OnVerify = onVerify;
        GuessDataInfo info = GameDataManager.Instance.GetGuessDataInfo(guessID);
        m_NameText.text = LanguageManager.GetText(info.GuessName);
        m_DesText.text = LanguageManager.GetText(info.GuessDescription);
        GameFactory.ChangeImageSprite(m_IconImage, guessID);
        gameObject.SetActive(true);
        m_PopTran.localScale = new Vector3(0, 0, 1);
        m_PopTran.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }

    public void Btn_Verify()
    {
        SoundManager.PlayClick();
        gameObject.SetActive(false);
        if (m_OnVerify != null)
        {
            m_OnVerify(m_GuessID);
        }
    }

    public void Btn_Close()
    {
        SoundManager.PlayClick();
        gameObject.SetActive(false);
    }
}
