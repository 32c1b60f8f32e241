/*
 * Trunk panel whose Open only defers to the base panel's Open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class M6CarTrunkPanel : M6PanelBase
{
   
    public override void Open()
    {
        base.Open();
    }
}
