/*
 * Banners of the close-case window: m_EvidenceImage asks for the evidence, m_FiladImage marks a
 * wrong guess and m_RoleFiladImage a wrong role. Each slides in from the left, stays a moment,
 * fades out, hides and calls finish.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuessShowAnim : MonoBehaviour
{
    public Image m_EvidenceImage;
    public Image m_FiladImage;
    public Image m_RoleFiladImage;

    public void PlayEvidenceAnim(Action finish)
    {
        Play(m_EvidenceImage, finish);
    }

    public void PlayFiladAnim(Action finish)
    {
        Play(m_FiladImage, finish);
    }

    public void PlayRoleFiladAnim(Action finish)
    {
        Play(m_RoleFiladImage, finish);
    }

    void Play(Image img, Action finish)
    {
        gameObject.SetActive(true);
        img.gameObject.SetActive(true);
        img.color = Color.white;
        img.rectTransform.anchoredPosition = new Vector2(-1000, 0);
        DOTween.Sequence()
            .Insert(0, img.rectTransform.DOAnchorPos(Vector2.zero, 0.4f).SetEase(Ease.OutBack))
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
