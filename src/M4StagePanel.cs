/*
 * The close button of the stage panel. It saves one operation flag and two guide flags, and shuts
 * the start-animation panel without animation. After this panel's own close, it opens MainPanel
 * and the common window.
 */
using UnityEngine;
using DG.Tweening;

public class M4StagePanel : M4PanleBase
{
    public void Btn_CloseSelfe()
    {
        GameDataManager.SaveOperationData("M4StagePanel", "1");
        GameDataManager.SaveGuideData("M4Start");
        GameDataManager.SaveGuideData("GuideOK");
		
        PanelBase M4StartAminPanel = MissionManager.Instance.GetPanelByName("M4StartAminPanel");//close M4StartAminPanel
        MissionManager.Instance.ClosePanelNoAnim(M4StartAminPanel);
        // The callback runs after Btn_Close finishes, so MainPanel opens only once this panel is
        // gone.
        Btn_Close(() =>
         {
             PanelBase MainPanel = MissionManager.Instance.GetPanelByName("MainPanel");
             MainPanel.Open();
             Window_Common.OpenWindow();
        });
    }
}
