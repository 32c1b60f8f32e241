/*
 * Basement panel relying entirely on M7PanelBase behaviour.
 */
using UnityEngine; 

public class M7BasementPanel : M7PanelBase
{
}
