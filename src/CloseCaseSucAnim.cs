/*
 * The case-closed finale: the backdrop fades in, the stamp drops onto it, and finish is called
 * when the stamp has landed. Both stay shown while the window closes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CloseCaseSucAnim : MonoBehaviour
{
    public Image m_BgImage;
    public Image m_StampImage;

    public void PlaySucAnim(Action finish)
    {
        gameObject.SetActive(true);
        m_BgImage.color = new Color(1, 1, 1, 0);
        m_StampImage.color = new Color(1, 1, 1, 0);
        m_StampImage.rectTransform.localScale = new Vector3(3, 3, 1);
        DOTween.Sequence()
            .Insert(0, m_BgImage.DOFade(1, 0.5f))
            .Insert(0.5f, m_StampImage.DOFade(1, 0.3f))
            .Insert(0.5f, m_StampImage.rectTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack))
            .OnComplete(() =>
            {
                if (finish != null)
                {
                    finish();
                }
            });
    }
}
