/*
 * Success stamps of the close-case window: m_SucImage for a right guess, m_RoleSucImage for a
 * right role. Each fades and shrinks in, stays a moment, fades out, hides and calls finish.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelGuessSucAnim : MonoBehaviour
{
    public Image m_SucImage;
    public Image m_RoleSucImage;

    public void PlaySucAnim(Action finish)
    {
        Play(m_SucImage, finish);
    }

    public void PlayRoleSucAnim(Action finish)
    {
        Play(m_RoleSucImage, finish);
    }

    void Play(Image img, Action finish)
    {
        gameObject.SetActive(true);
        img.gameObject.SetActive(true);
        img.color = new Color(1, 1, 1, 0);
        img.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1);
        DOTween.Sequence()
            .Insert(0, img.DOFade(1, 0.3f))
            .Insert(0, img.rectTransform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
            .Insert(1, img.DOFade(0, 0.3f))
            .OnComplete(() =>
            {
                img.gameObject.SetActive(false);
                if (finish != null)
                {
                    finish();
                }
            });
    }
}
