/*
 * Main hub for the next chapter. Before the M6StartAnimPanel flag is saved, it only shows the
 * start animation panel with narrative music. Otherwise it offers S8008 after S8007, switches the
 * music and runs M7PanelBase.Open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;
public class M7MainPanel : M7PanelBase
{
    public GameObject m_StartAnimPanel;
    private void Start()
    {
        NotificationCenter.Instance.addObserver(ClueGet, this, NotificationName.RefreshGetClue);
    }
    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    public override void Open()
    { 
        ShowTipRedIcon();
        if (!GameDataManager.GetOperationData("M6StartAnimPanel"))
        {
            IsOpen = true;
            SetActiveTrue();
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            SoundManager.Instance.PlayBGMAsync(SoundName.M1M2Narrative);
            m_StartAnimPanel.gameObject.SetActive(true); 
            // Returning skips base.Open, so no opening chats or completion run while the animation
            // shows.
            return;
        }
        else
        {
            if (!GameDataManager.GetWatchChatData("S8008") && GameDataManager.GetWatchChatData("S8007"))
            {
                GameFactory.CanStartChat("S8008");
            } 
        }
        SoundManager.Instance.PlayBGM(SoundName.dierole_s,true);
        base.Open();
    }
   //检测线索  
    private void ClueGet(object obj)
    {
    }

    public void Btn_Tip()
    {
        // Plays tip chat S6012 on demand.
        GameFactory.StartChat("S6012", null, true);
    }
}
