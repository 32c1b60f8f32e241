/*
 * Declares a mission type with no members of its own. All behaviour comes from MissionBase.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mission5 : MissionBase
{
}
