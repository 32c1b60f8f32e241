/*
 * Keeps the narrative screen's tap target disabled until AnimEnd enables it, then passes the
 * player's tap to OnEndCall, which M3MainPanel sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class M3NarrativePanel : MonoBehaviour
{
    public Image m_BtnObj;

    public Action OnEndCall;

    private void Start()
    {
        m_BtnObj.raycastTarget = false;
    }

    public void AnimEnd()
    {
        UIRoot.Instance.ShowRightBottomText(string.Empty);
        m_BtnObj.raycastTarget = true;
    }

    public void Btn_Touch()
    {
        UIRoot.Instance.HideRightBottomText();
        if (OnEndCall != null)
        {
            OnEndCall();
        }
    }
}
