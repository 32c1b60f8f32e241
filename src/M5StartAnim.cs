/*
 * Ends the mission intro. AnimEnd clears the bottom-right text, saves the intro flag and shows the
 * click object. A click fades to black, opens MainPanel, hides the start panel and fades back in.
 */
using UnityEngine;
using DG.Tweening;

public class M5StartAnim : MonoBehaviour
{
    public GameObject m_ClickObj;
    public GameObject m_StartAnimPanel;
    public void AnimEnd()
    {
        UIRoot.Instance.ShowRightBottomText(string.Empty);
        // Saving here makes M5MainPanel.Open skip the intro branch from now on.
        GameDataManager.SaveOperationData("M5StartAnimPanel", "1");
        m_ClickObj.SetActive(true);
    }

    public void Btn_Click()
    {
        UIRoot.Instance.HideRightBottomText();
        UIRoot.Instance.ShowBlack(false, () =>
         {
             PanelBase MainPanel = MissionManager.Instance.GetPanelByName("MainPanel");
             MainPanel.Open();
             m_StartAnimPanel.SetActive(false);
             UIRoot.Instance.HideBlack(false, null);
         });
        // Runs right away, without waiting for the fade.
        SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, false);
    }
}
