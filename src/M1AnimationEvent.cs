/*
 * Animation-event handlers for the prologue: the background ignores clicks until a tip appears
 * 0.5s after AnimationFinish1001. A click then marks the narrative watched and calls
 * InitPanel.ShowPanel, which therefore goes straight on to the detective room.
 */
using UnityEngine;
using UnityEngine.UI;

public class M1AnimationEvent : MonoBehaviour 
{
    public Image panelBg;

    void Start()
    {
        panelBg.raycastTarget = false;
    }

	public void AnimationFinish1001()
    {
        Invoke("ShowTextTip",0.5f);
    }

    void ShowTextTip()
    {
        UIRoot.Instance.ShowRightBottomText(string.Empty);
        panelBg.raycastTarget = true;
    }

    public void Btn_PanelClick()
    {
        UIRoot.Instance.HideRightBottomText();

        GameDataManager.IsNarrativeOk = true;
        UIRoot.Instance.m_GameRectMask2D.enabled = false;
        InitPanel.Instance.ShowPanel(() => {

            UIRoot.Instance.SetUIRectMask2DEnabled(false);
            UIRoot.Instance.m_GameRectMask2D.enabled = false;
            UIRoot.Instance.m_AllMaskImage.SetActive(false);


        });

    }

    public void AnimFinish3002()
    {
    }
}
