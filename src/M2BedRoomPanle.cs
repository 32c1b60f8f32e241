/*
 * Opening the bedroom shows its tip red icon; if the opening chat can start, its end saves the
 * flag as "1" and completes the room.
 */
using UnityEngine;

public class M2BedRoomPanle : M2PanleBase
{
	public string m_OpenChatID;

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
