/*
 * Uses M5PanelBase's behaviour unchanged and adds no members.
 */
using UnityEngine;
using DG.Tweening;

public class M5Role1DiePanel : M5PanelBase
{
}
