/*
 * Empty subclass that takes all of its behaviour from M6PanelBase.
 */
using UnityEngine;
public class M6StartAnimPanel : M6PanelBase
{ 
}
