/*
 * Ends the chapter's intro animation. AnimEnd saves the M6StartAnimPanel flag that both main
 * panels check, and reveals the click target. Btn_Click fades to black, opens the main panel,
 * hides the animation panel and fades back.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
///播放动画,启动时为M6主页
/// </summary>
public class M6StartAnim : MonoBehaviour
{
    public GameObject m_ClickObj;
    public GameObject m_StartAnimPanel;
    public void AnimEnd()
    {
        UIRoot.Instance.ShowRightBottomText(string.Empty);
        GameDataManager.SaveOperationData("M6StartAnimPanel", "1");
        m_ClickObj.SetActive(true);
    }

    public void Btn_Click()
    {
        UIRoot.Instance.HideRightBottomText();
        UIRoot.Instance.ShowBlack(false, delegate ()
        {
            PanelBase panel = MissionManager.Instance.GetPanelByName("MainPanel");
            panel.Open();
            m_StartAnimPanel.SetActive(false);
            UIRoot.Instance.HideBlack(false, null);
            Window_Common.OpenWindow();
        });
    }
}
