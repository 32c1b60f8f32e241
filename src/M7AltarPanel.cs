/*
 * Altar panel that adds nothing to M7PanelBase.
 */
using UnityEngine;

public class M7AltarPanel : M7PanelBase
{
    
}
