/*
 * Serializable holder of inspector-set arrays of images and game objects plus a clue id string
 * that defaults to empty; it has no behavior of its own.
 */
using DG.Tweening;
using Doozy.Engine.UI;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class AnalyzeOkItem
{
    public Image[] m_RayCastFalseImages;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;
    public GameObject[] m_ObjActiveTrue;
    public GameObject[] m_ObjActiveFalse;
    public string m_ClueID = string.Empty;
} 
