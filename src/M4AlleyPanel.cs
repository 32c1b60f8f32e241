/*
 * Alley panel that adds the tip red icon to the base open behaviour.
 */
using UnityEngine;

public class M4AlleyPanel : M4PanleBase
{
    public override void Open()
    {
        base.Open();
        ShowTipRedIcon();
    }
}
