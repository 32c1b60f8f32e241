/*
 * Bedroom panel; Init defers to the base, and Btn_CloseClick only wraps Btn_Close.
 */
using UnityEngine;

public class M7BedRoomPanel : M7PanelBase
{

    public override void Init()
    { 
        base.Init();
    }

    public void Btn_CloseClick()
    {
        Btn_Close();
    }
}
