/*
 * Opening the corridor first checks clue 1307. If that clue is analyzed, progress moves on through
 * 13071. Otherwise, verifying either guess G3005 or G3001 plays chat SS2014 once. The back button
 * works only after the ChatS6123Ok operation flag; without it, chat S6122 plays.
 */
using UnityEngine;
using DG.Tweening;

public class M3Corridor : M3PanleBase
{
	public GameObject m_Rain;

	public override void Open ()
	{
		base.Open ();

		ShowTipRedIcon ();

		if (GameDataManager.Instance.IsCluesAnalyzeOk ("1307")) {
			/// 答对13071直接神进度
			MissionManager.Instance.m_MissionNow.AnalyzeOk ("13071");
		} else {

			/// 是否验证13011或者13051
			bool verify = false;
			/// 是否验证答案
			GuessReasonMapItem g = GameDataManager.Instance.GetMissionGuessMapDataByID ("G3005");
			// A missing guess item counts as not verified. The OR means a verified G3005 alone is
			// enough, even when G3001 is null.
			if (g != null)
				verify = g.IsVerify;


			GuessReasonMapItem g2 = GameDataManager.Instance.GetMissionGuessMapDataByID ("G3001");
			if (g2 != null)
				verify = verify || g2.IsVerify;

			if (verify && GameDataManager.GetWatchChatData ("SS2014") == false) {
				
				GameFactory.StartChat ("SS2014", (string c) => {

				},true);
			}
		}
	}

	public void Btn_Back()
	{
		if (GameDataManager.GetOperationData ("ChatS6123Ok")) {

			// The close callback reopens the main panel, starts the M3DownLow track on the second
			// BGM channel and shows the rain.
			Btn_Close (() => 
			{
				MissionManager.Instance.OpenPanelByNameNoAnim ("MainPanel");
				SoundManager.Instance.PlayBGM2Async(SoundName.M3DownLow);
				m_Rain.SetActive(true);
			});



		} else {
			GameFactory.StartChat ("S6122",null,true);
		}
	}
}
