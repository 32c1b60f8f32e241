/*
 * The chosen guess thrown at the suspect. PlayAnim grows the picture at m_StartPos, moves it to
 * m_TargetPos and calls onArrive; a right guess (type 2) then swells and fades there, a wrong
 * one (type 1) falls back and fades. onFaded is called when it has faded out.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelGuessItem : MonoBehaviour
{
    public Image m_Image;
    public Vector2 m_StartPos = new Vector2(0, -300);
    public Vector2 m_TargetPos = new Vector2(0, 0);

    public void SetGuessID(string guessID)
    {
        GameFactory.ChangeImageSprite(m_Image, guessID);
    }

    public void PlayAnim(int type, Action onArrive, Action onFaded)
    {
        RectTransform rt = m_Image.rectTransform;
        gameObject.SetActive(true);
        rt.anchoredPosition = m_StartPos;
        rt.localScale = Vector3.zero;
        m_Image.color = Color.white;
        rt.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            rt.DOAnchorPos(m_TargetPos, 0.3f).SetEase(Ease.InExpo).OnComplete(() =>
            {
                if (onArrive != null)
                {
                    onArrive();
                }
                if (type == 2)
                {
                    rt.DOScale(new Vector3(1.3f, 1.3f, 1), 0.5f);
                }
                else
                {
                    rt.DOAnchorPos(m_StartPos, 0.5f);
                }
                m_Image.DOFade(0, 0.5f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    if (onFaded != null)
                    {
                        onFaded();
                    }
                });
            });
        });
    }
}
