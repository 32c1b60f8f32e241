/*
 * One verified guess in the close-case window's list: its picture and name. Btn_Click hands the
 * guess ID to OnItemClick; Clear hides an unused slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WindowCloseCaseItem : MonoBehaviour
{
    public Image m_Image;
    public Text m_NameText;

    public Action<string> OnItemClick;
    private string m_GuessID;

    public void SetGuessID(string guessID)
    {
        m_GuessID = guessID;
        gameObject.SetActive(true);
        GameFactory.ChangeImageSprite(m_Image, guessID);
        m_NameText.text = LanguageManager.GetText(GameDataManager.Instance.GetGuessDataInfo(guessID).GuessName);
    }

    public void Clear()
    {
        OnItemClick = null;
        m_GuessID = null;
        gameObject.SetActive(false);
    }

    public void Btn_Click()
    {
        SoundManager.PlayClick();
        if (OnItemClick != null)
        {
            OnItemClick(m_GuessID);
        }
    }
}
