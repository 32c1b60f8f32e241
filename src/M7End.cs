/*
 * Handles the end screen buttons. Btn_end shows the loading screen and, from its callback, turns
 * off the UI masks, advances InitPanel and closes the current mission. Two buttons open fixed
 * external pages, and Btn_Link delegates to GameFactory.OpenLink.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;
using Stores;

public class M7End : MonoBehaviour
{
    public Image m_ImageName;
    public void Btn_end()
    {
         GameLoading.Instance.ShowLoading(() =>
         {
            UIRoot.Instance.SetUIRectMask2DEnabled(false);
            UIRoot.Instance.m_GameRectMask2D.enabled = false;
            UIRoot.Instance.m_AllMaskImage.SetActive(false);
            InitPanel.Instance.GoNext();
            MissionManager.Instance.CloseMissionNow(); 
        });
    }

    public  void Open()
    {
        // Opening the end screen only closes the common window.
        Window_Common.CloseWindow(); 
    }
    public void Btn_Taptap() 
    {
        Application.OpenURL("https://developer.example/studio");
    }
    
    public void Btn_Weibo()
    {
        Application.OpenURL("https://social.example/studio/");
    }
    
    public void Btn_Link()
    { 
        GameFactory.OpenLink();
    }
}
