/*
 * Opening the dining room shows its tip red icon; the opening chat, if allowed, saves the flag as
 * "1" and completes the room.
 */
using UnityEngine;
using UnityEngine.UI;

public class M2DiningRoom : M2PanleBase
{
	public string m_OpenChatID;

	public Image m_Get1209;

	public override void Open ()
	{
		base.Open ();

		ShowTipRedIcon ();

		GameFactory.CanStartChat (m_OpenChatID, (string chatID) => {
			m_Value = "1";
			Complete ();
		});
	}
}
