/*
 * When the animation ends, chat S6133 plays, and m_AnimEndCall runs at the chat's end if it is
 * set.
 */
using UnityEngine;
using System;

public class M3EndAnim : MonoBehaviour
{
	public Action m_AnimEndCall;

	
	public void AnimEnd()
	{
		GameFactory.StartChat ("S6133", (string s6133) => {
			
			if (m_AnimEndCall != null) {
				m_AnimEndCall ();
			}
		}, true);
	
	}
}
