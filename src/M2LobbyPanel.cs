/*
 * Opening the lobby tries chat S6052; its end saves the flag as "1" and completes the room.
 */
using UnityEngine;

public class M2LobbyPanel : M2PanleBase {

	public override void Open ()
	{
		base.Open ();

		GameFactory.CanStartChat ("S6052", (string chatID) => {
			m_Value = "1";
			Complete ();
		});
	}
}
