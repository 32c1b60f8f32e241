/*
 * Kitchen panel whose Open just runs the base panel's Open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class M6KitchenPanel : M6PanelBase
{
    public CanvasGroup m_CanvasGroup;
    public Text m_BackText;
  
    public override void Open()
    {
        base.Open();
    }
}
