/*
 * Opening the study room shows the tip red icon, runs the opening chat that saves and completes
 * the room, plays die-role music and records user level 8.
 */
using UnityEngine;

public class M2StudyRoomPanel : M2PanleBase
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

		SoundManager.Instance.PlayBGMAsync (SoundName.dierole_s, true);

		GameAnalysis.SetUserLevel (8);
	}

	public override void Close ()
	{
		base.Close ();
	}

	public void Btn_Back()
	{
		// The player may leave only after clue 1216 is analyzed; until then a top-of-screen
		// message appears and the panel stays open.
		if (GameDataManager.Instance.IsCluesAnalyzeOk ("1216")) {
			Btn_Close ();
		} else {
			UIRoot.Instance.ShowTopText("我还不能离开这里!");
		}

	}
}
