/*
 * Car panel with no behaviour beyond M7PanelBase.
 */
using UnityEngine;

public class M7CarPanel : M7PanelBase
{
}
