/*
 * Ends the start animation. AnimEnd shows the click button. A click fades to black over 2, opens
 * StagePanel, then clears the load text, saves the operation flag, starts the comedy music and
 * fades back in over 1.
 */
using UnityEngine;
using DG.Tweening;

public class M4StartAnim : MonoBehaviour
{
    public GameObject m_ClickBtn;
    public void AnimEnd()
    {
        m_ClickBtn.SetActive(true);
        UIRoot.Instance.ShowRightBottomText(string.Empty);
    }

    public void Btn_ClickGo()
    {
        UIRoot.Instance.HideRightBottomText();
        UIRoot.Instance.m_LoadText.text = LanguageManager.GetText("SYS1116");
        UIRoot.Instance.ShowBlackEx(2f, () =>
         {
             PanelBase StagePanel = MissionManager.Instance.GetPanelByName("StagePanel");
             MissionManager.Instance.OpenPanel(StagePanel, () =>
              {
                  UIRoot.Instance.m_LoadText.text = string.Empty;
                  // The flag is saved only after StagePanel has opened.
                  GameDataManager.SaveOperationData("M4StartAnimPanel", "1");
                  SoundManager.Instance.PlayBGMAsync(SoundName.comedy, true);
                  UIRoot.Instance.HideBlackEx(1f, null);
              });
         });
    }
}
