/*
 * Base for screen panels. Each registers itself with MissionManagerEx when constructed, the button
 * handlers route open and close through MissionManager, and Open and Close set IsOpen and the
 * GameObject's active state.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class PanelBase : MonoBehaviour {

    [HideInInspector]
    public bool IsOpen;
    public bool[] m_IsDrakOpenClose = new bool[2];
    public PanelBase()
    {
        MissionManagerEx.Instance.m_Panels.Add(this);
    }

    public virtual void Btn_Open(Action action = null)
    {
        SoundManager.PlayClick();
        MissionManager.Instance.OpenPanel(this, action);
    }
    /// <summary>
    /// Unlike the parameterless Btn_Close, this overload plays no click sound.
    /// </summary>
    public virtual void Btn_Close(Action action = null)
    {
        MissionManager.Instance.ClosePanel(this, action);
    }


    public virtual void Btn_Open()
    {
        SoundManager.PlayClick();
        MissionManager.Instance.OpenPanel(this, null);
    }
    public virtual void Btn_Close()
    {
        SoundManager.PlayClick();
        MissionManager.Instance.ClosePanel(this, null);
    }
    
    public virtual void Init()
    {
       
    }
    public virtual void SetActiveTrue()
    {
        gameObject.SetActive(true);
    }
    public virtual void Open()
    {
        IsOpen = true;
        gameObject.SetActive(true);
    }
   public void ShowTipRedIcon()
    {
        // Keyed by GameObject name, so the red tip icon shows only the first time for each name.
        // The flag is saved before the window opens.
        if(GameDataManager.GetOperationData(gameObject.name)==false)
        {
            GameDataManager.SaveOperationData(gameObject.name, "1");
            Window_Common.OpenWindow().ShowTipRedIcon();
        }
    }
    public virtual void Close()
    {
        IsOpen = false;
        gameObject.SetActive(false);
    }
  
}
