/*
 * Until chat S6056 is watched, every open replays this panel's chat and closes the panel at the
 * chat's end. It then tries S6056, whose end saves the flag as "1" and completes the room.
 */
using UnityEngine;

public class M2EarlDiePanle : M2PanleBase
{
	public string m_OpenChatID;

	public override void Open ()
	{
		base.Open ();

		if (GameDataManager.GetWatchChatData ("S6056") == false) {
			GameFactory.StartChat (m_OpenChatID, (string cid) =>
				{
					Btn_Close();
					GameFactory.CanStartChat("S6056",(string chatID)=>
						{
							m_Value = "1";
							Complete ();
						});
				}, false);

		}
	}

	public override void Close ()
	{
		base.Close ();
	}
}
