/*
 * Uses M5PanelBase's behaviour unchanged and adds no members.
 */
using UnityEngine;

public class M5StartAnimPanel : M5PanelBase
{
}
