/*
 * Roof panel: opening it saves the M3Roof flag, starts the second music track and sets user level
 * 16, and closing it stops that track.
 */
using UnityEngine;

public class M3Roof : M3PanleBase
{
    public override void Open()
    {
        base.Open();
        ShowTipRedIcon();
        GameDataManager.SaveOperationData("M3Roof", "1");
        SoundManager.Instance.PlayBGM2Async(SoundName.M3UpLou);
        GameAnalysis.SetUserLevel(16);
    }

    public override void Btn_Close()
    {
        base.Close();
        SoundManager.Instance.StopBGM2();
    }
}
