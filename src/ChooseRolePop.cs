/*
 * Confirmation pop-up for the chosen role. Btn_Sure hides it and calls the callback given to
 * OpenPop; Btn_Close only hides it, so the player can choose again.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ChooseRolePop : MonoBehaviour
{
    public RectTransform m_PopTran;

    private Action m_OnSure;

    public void OpenPop(Action onSure)
    {
        m_OnSure = onSure;
        gameObject.SetActive(true);
        m_PopTran.localScale = new Vector3(0, 0, 1);
        m_PopTran.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }

    public void Btn_Sure()
    {
        SoundManager.PlayClick();
        gameObject.SetActive(false);
        if (m_OnSure != null)
        {
            m_OnSure();
        }
    }

    public void Btn_Close()
    {
        SoundManager.PlayClick();
        gameObject.SetActive(false);
    }
}
