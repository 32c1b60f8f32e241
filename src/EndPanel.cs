/*
 * End-of-game panel. The back button closes the mission and turns off the masks behind a loading
 * screen, then hands control to InitPanel; the other button requests a rewarded ad.
 */
using UnityEngine;

public class EndPanel : PanelBase {

    public void Btn_BackClick() {
        GameLoading.Instance.ShowLoading(()=> { 
        MissionManager.Instance.CloseMissionNow();
        UIRoot.Instance.SetUIRectMask2DEnabled(false);
        UIRoot.Instance.m_GameRectMask2D.enabled = false;
        UIRoot.Instance.m_AllMaskImage.SetActive(false);
        InitPanel.Instance.GoNext(null);
        },null);
    }

    public void Btn_LockVideo() {
        AdManager.Instance.ShowRewardAd2(false);
    }
}
