/*
 * One-shot action stored as `m_Value` "1" once done. `Init` restores the done state by completing
 * the action and showing `m_TvImage`. The first click completes it, closes `m_ClosePanel` and
 * grows the image open from zero height. Later clicks do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class OperationAction : OperationBase, IPointerClickHandler
{
    public PanelBase m_ClosePanel;
    public Image m_TvImage;

    public override void Init()
    {
        if (m_Value == "1")
        {
            Complete();
            m_TvImage.SetActive(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_Value == "1")
        {
            return;
        }
        // The flag is set first, so any click arriving during the animation returns early.
        m_Value = "1";
        Complete();
        m_ClosePanel.Btn_Close();
        m_TvImage.SetActive(true);
        // Width stays at 205 while the height tweens from 0 to 96 over 0.5 s.
        m_TvImage.rectTransform.sizeDelta = new Vector2(205, 0);
        m_TvImage.rectTransform.DOSizeDelta(new Vector2(205, 96), 0.5f);
    }



}
