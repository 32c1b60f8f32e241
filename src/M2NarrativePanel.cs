/*
 * The narrative screen ignores touches from Start until AnimEnd clears the bottom-right text and
 * enables raycasts. A touch then hides that text and runs OnEndCall if one is set.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class M2NarrativePanel : MonoBehaviour
{
	public Image m_BtnObj;
	public PlayFrameBySprites m_frameSpr;
	public Action OnEndCall = null;
	void Start ()
	{
		m_BtnObj.raycastTarget = false;
	}

	public void AnimEnd()
	{
		UIRoot.Instance.ShowRightBottomText (string.Empty);
		m_BtnObj.raycastTarget = true;
	}

	public void StopButterfly()
	{
		m_frameSpr.Stop();
	}

	public void Btn_Touch()
	{
		UIRoot.Instance.HideRightBottomText();

		if (OnEndCall != null) {
			OnEndCall ();
		}
	}
}
