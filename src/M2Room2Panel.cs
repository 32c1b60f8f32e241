/*
 * Shows the mission room panel that hands out a set of fourteen clues and leads the player into
 * the first guided steps once those clues are collected. Each open shows the tip red icon and
 * turns on the back button after chat S60140. It also plays the die-role music after chat S6011
 * and records user level 4. A clue-refresh notification runs Check1114ClueGuide, which plays a
 * chat and then the Guide_2st click sequence. If the analysis window is open, its close button is
 * highlighted first and Guide_2st runs only after that click.
 */
using UnityEngine;

public class M2Room2Panel : PanelOpenChatBase
{
	public GameObject m_BackBtn;
	void Start ()
	{
		// Registered in Start and removed in OnDestroy, so a destroyed panel never receives
		// RefreshGetClue.
		NotificationCenter.Instance.addObserver (RoomClueGetAll,this, NotificationName.RefreshGetClue);
	}

	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveObserver (this);
	}

	public override void Open ()
	{
		base.Open ();

		ShowTipRedIcon ();

		// This only ever turns the button on; until the chat is watched the button keeps whatever
		// state the scene gave it.
		if (GameDataManager.GetWatchChatData ("S60140")) {
			
			m_BackBtn.SetActive (true);
		}

		if (GameDataManager.GetWatchChatData ("S6011")) {
			SoundManager.Instance.PlayBGMAsync (SoundName.dierole_s, true);
		}
		GameAnalysis.SetUserLevel (4);

		Clue _c = GameDataManager.Instance.GetMissionClue ("1118");


		if (IsM1Room2PanleClueGetAll () && _c != null && _c.StateAnalyze > 0) {
		}


	}

	public override void Close ()
	{
		base.Close ();
	}

	public void OpenDoor()
	{
		SoundManager.Instance.PlayBGMAsync (SoundName.dierole_s, true);
	}

	void RoomClueGetAll(object obj)
	{
		Check1114ClueGuide ();
	}


	/// <summary>
	/// Static so that it works whether or not this panel is open. All four conditions must hold:
	/// guide Guide_1st not yet saved, chat S6020 not watched, clue 1114 held with StateAsk above 0,
	/// and every room clue held.
	/// </summary>
	public static void Check1114ClueGuide()
	{
		Clue _c = GameDataManager.Instance.GetMissionClue ("1114");

		if (GameDataManager.GetGuideData("Guide_1st") == false &&
			GameDataManager.GetWatchChatData("S6020") == false &&
			_c != null && _c.StateAsk > 0 
			&& IsM1Room2PanleClueGetAll ()
		) {
			GameFactory.StartChat ("S6153", (string chatID) => {

				Window_Analyze win = Window_Analyze.GetWindow();
				// The analysis window would cover the guide targets, so when it is open Guide_2st
				// is passed as the callback of the close-button click instead of running at once.
				if(win != null && win.IsOpen)
				{
					Window_Analyze.GuideCloseWindow(Guide_2st);
				}
				else
				{
					Guide_2st();
				}

			},true);
		}
	}

	/// <summary>
	/// The casts assume the named panels really are M1MainPanel and M2Room2Panel; a panel of
	/// another type throws InvalidCastException.
	/// </summary>
	static void Guide_2st()
	{
		M1MainPanel m1panel = (M1MainPanel)MissionManager.Instance.GetPanelByName ("MainPanel");
		M2Room2Panel m = (M2Room2Panel)MissionManager.Instance.GetPanelByName ("RoomPanel_2st");


		// If the room is still showing, the player is guided to its back button and then to the
		// first main-panel item. Otherwise the main panel opens directly and only that item is
		// guided.
		if (m.gameObject.activeInHierarchy) {
			MissionManager.Instance.CloseAllPop ();
			MissionManager.Instance.OpenPanelByNameNoAnim ("RoomPanel_2st");


			m.m_BackBtn.SetActive (true);
			Guide.Instance.InitClick (m.transform.Find ("Btn_Back"), 60f, "M1Room2Panel_2st_Btn_Back", () => {
				GameDataManager.SaveGuideData("Guide_1st");

				// The next highlight waits 0.5 seconds through the coroutine manager, after the
				// back-button click has been handled.
				CoroutineManager.Instance.DelayStart(0.5f,()=>{

					GameDataManager.SaveGuideData("Guide_1st");
					Guide.Instance.InitClick(m1panel.m_StObj[0].transform, 60f, "Guide_1st",()=>{

					});
				});
			});
		} else {
			MissionManager.Instance.CloseAllPop ();

			MissionManager.Instance.OpenPanelByNameNoAnim("MainPanel");
			GameDataManager.SaveGuideData("Guide_1st");
			CoroutineManager.Instance.DelayStart(0.5f,()=>{

				GameDataManager.SaveGuideData("Guide_1st");
				Guide.Instance.InitClick(m1panel.m_StObj[0].transform, 60f, "Guide_1st",()=>{
					// The guide flag is cleared only while the ShowGuideHP setting is false, with
					// false as the default when the setting is absent.
					if(GameDataManager.GetSetttingData ("ShowGuideHP", false)==false)
					{
						GameDataManager.Instance.guideing = false;
					}

				});
			});
		}
	}

	/// <summary>
	/// 判断线索是不否都获得
	/// </summary>
	/// <returns><c>true</c>, if panle clue get all was ised, <c>false</c> otherwise.</returns>
	public static bool IsM1Room2PanleClueGetAll()
	{
		
		// Stays false unless all fourteen clue lookups return non-null; one missing clue makes the
		// whole check fail.
		bool result = false;

		GameDataManager gd = GameDataManager.Instance;

		if (gd.GetMissionClue ("1119") != null &&
			gd.GetMissionClue ("1123") != null &&
			gd.GetMissionClue ("1124") != null &&
			gd.GetMissionClue ("1109") != null &&
			gd.GetMissionClue ("1111") != null &&
			gd.GetMissionClue ("1120") != null &&
			gd.GetMissionClue ("1121") != null &&
			gd.GetMissionClue ("1122") != null &&
			gd.GetMissionClue ("1110") != null &&
			gd.GetMissionClue ("1126") != null &&
			gd.GetMissionClue ("1114") != null &&
			gd.GetMissionClue ("1113") != null &&
			gd.GetMissionClue ("1118") != null &&
			gd.GetMissionClue ("1112") != null
		) {
			result = true;
		}

		return result;
	}
}
