/*
 * Opening the car scene runs its opening chat if allowed, and the chat's end saves the flag as "1"
 * and completes the room.
 */
using UnityEngine;

public class M2CarPanel : M2PanleBase
{
	public string m_OpenChatID;

	public override void Open ()
	{
		base.Open ();

		GameFactory.CanStartChat (m_OpenChatID, (string chatID) => {
			m_Value = "1";
			Complete ();
		});

	}
}
