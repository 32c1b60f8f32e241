/*
 * Holds three tabbed panels: suspects (index 0), clue analysis (1) and case closing (2).
 * Toggle_Sel activates exactly one of them and highlights its button. Red icons are recomputed
 * from the isNew flags at Start and on every RefreshRedIcon notification. Closing the window
 * starts a follow-up chat chosen by the current mission. In the first mission, OpenGuide resumes
 * the tutorial at the first guide flag not yet saved. The static helpers reach the single window
 * instance through WindowManager by its window name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class Window_Analyze : WindowBase {

	public GameObject m_AnalyzePanel;
	public GameObject m_AskPanel;
	public GameObject m_CloseCasePanel;
	/// <summary>
	/// Button order must match the tab indices 0, 1, 2 used by Toggle_Sel, and each button needs an
	/// Image for its highlight.
	/// </summary>
	public Button[] m_Toggle;
	/// <summary>
	/// Index 0 marks new roles, 1 new clues, and 2 new guesses or a case that can be closed.
	/// </summary>
	public Image[] m_RedIcons;
	public VerifyAnimation m_VerifyAin;

	/// <summary>
	/// -1 means no tab selected, so the next Toggle_Sel call always opens its panel.
	/// </summary>
	int toggleIndex = -1;

	void Awake()
	{
		// Registered in Awake so the observer exists before Start runs the first refresh.
		NotificationCenter.Instance.addObserver (OnNotify,this,NotificationName.RefreshRedIcon);
	}

	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveObserver (this);
	}

	void Start()
	{
		m_VerifyAin.Init ();

		// Passing null runs the same refresh a notification would, so the icons are correct on
		// first display.
		OnNotify (null);
	}

	public override void Open ()
	{
		base.Open ();

		MissionManager.Instance.CloseAllPop ();
	}

	public override void Close ()
	{
		base.Close ();

		// Every branch also requires the game to be started. Within a mission, only the first
		// unwatched chat in order starts.
		if (GameDataManager.IsNowMission (MissionName.Mission1)  && GameManager.Instance.IsGameStart) {
			if (GameDataManager.GetWatchChatData("S6004")==false)
			{
				// In mission 1, after S6004 the main panel shows tip 2 and highlights item 2 under
				// guide key guide12.
				Window_Chat win = WindowManager.Instance.OpenWindow<Window_Chat> (WindowName.Window_Chat);
				win.StartChat ("S6004",(string chatID)=>{ 
					PanelBase pb = MissionManager.Instance.GetPanelByName ("MainPanel");
					M1MainPanel m = (M1MainPanel)pb;
					m.ShowStTip (2);
					Guide.Instance.InitClick(m.m_StObj[2].transform,60, "guide12");
				},true);
			}
			else if (GameDataManager.GetWatchChatData("S6116")==false)
			{
				GameFactory.StartChat("S6116", (string chid) =>
					{
						Window_Common.OpenWindow().ShowGuide();
					},true);
			}


		} else if (GameDataManager.IsNowMission (MissionName.Mission2)  && GameManager.Instance.IsGameStart) {
			// AnalyzeOk("1216") is reported right away here, not in a chat callback as in mission
			// 3.
			if (GameDataManager.Instance.IsCluesAnalyzeOk ("1216") && GameDataManager.GetWatchChatData ("S6057") == false) {
				
				GameFactory.CanStartChat ("S6057", null);
				MissionManager.Instance.m_MissionNow.AnalyzeOk ("1216");
			} else if(GameDataManager.GetWatchChatData ("S6073") == false &&
				GameDataManager.Instance.GetMissionGuessMapDataByID("G2005")!=null &&
				GameDataManager.Instance.GetMissionGuessMapDataByID("G2005").IsVerify)
				{
					GameFactory.CanStartChat ("S6073", null);
				}
		}else if (GameDataManager.IsNowMission (MissionName.Mission3)  && GameManager.Instance.IsGameStart){

			// In mission 3 the analysis of clue 1303 is reported only when the S6105 chat callback
			// runs.
			if(GameDataManager.Instance.IsCluesAnalyzeOk("1303") && GameDataManager.GetWatchChatData("S6105")==false)
			{
				GameFactory.CanStartChat("S6105", (string cid) => {
					MissionManager.Instance.m_MissionNow.AnalyzeOk("1303");
				});
			}
		}
		else if (GameDataManager.IsNowMission (MissionName.Mission4)  && GameManager.Instance.IsGameStart){
			if(GameDataManager.Instance.IsCluesAnalyzeOk("1414") && GameDataManager.GetWatchChatData("S6148")==false)
			{
				GameFactory.CanStartChat("S6148");
			}
		}
		else if (GameDataManager.IsNowMission (MissionName.Mission5)  && GameManager.Instance.IsGameStart){
			if(GameDataManager.Instance.IsCluesAnalyzeOk("1512") && GameDataManager.GetWatchChatData("S6173")==false)
			{
				GameFactory.CanStartChat("S6173");
			}
		}
		else if (GameDataManager.IsNowMission (MissionName.Mission7)  && GameManager.Instance.IsGameStart){
			if (GameDataManager.GetWatchChatData ("S8020") == false) {
				GameFactory.M7ShowChat ();
			}
		}
	}

	public void OpenGuide()
	{
		

		// The tutorial exists only in mission 1. The steps run in order, and the first unsaved
		// guide flag decides which step plays.
		if (GameDataManager.LastMission != (int)MissionName.Mission1) {
			return;
		}
		if (GameDataManager.GetGuideData ("BtnToggle3_1") == false) {
			GameFactory.StartChat ("S6107", (string cid) => {
				Transform t = m_Toggle [2].transform;
				Guide.Instance.InitClick (t, 60f, "BtnToggle3_1");
			},true);
		}else if (GameDataManager.GetGuideData ("ClueItem") == false) {

			AnalyzePanel analyzePanel = m_AnalyzePanel.GetComponent<AnalyzePanel> ();
			Transform t = analyzePanel.m_AnalyzeItemOne.transform;
			// The clue item is targeted by a fixed screen position; moving that item in the layout
			// would leave the highlight in the wrong place.
			Guide.Instance.InitClick(new Vector2(-170.3f, 157.5f),60,"ClueItem",()=>{
				Transform t2 = analyzePanel.transform.Find("AnalyzeingObj/AnalyzeBtn");
				Guide.Instance.InitClick(t2,60,"AnalyzeBtn",()=>{
					// Analysis is paused while chat S6113 plays and resumed only after the next
					// highlighted click.
					NotificationCenter.Instance.DoNotificationCenter (NotificationName.PauseAnalyze,null);
					GameFactory.StartChat("S6113",(String id)=>{
						Guide.Instance.InitClick(new Vector2(356.4734f, -286.1865f),60,"AnalyzeBtn",()=>{
							NotificationCenter.Instance.DoNotificationCenter (NotificationName.ResumeAnalyze,null);
						},0);
					},true);
				});
			},0);
		}else if (GameDataManager.GetGuideData ("BtnToggle3_2") == false) {
			Transform t = m_Toggle [2].transform;

			Guide.Instance.InitClick (t, 60f, "BtnToggle3_2",()=>{

			});
		}
	}

	public void OpenType(int index = 0)
	{
		// Resetting to -1 forces the chosen panel to reopen even if its tab was already selected;
		// Btn_Toggle_Sel skips this reset, so clicking the current tab does not reopen it.
		toggleIndex = -1;
		Toggle_Sel (index);
		OpenGuide ();
	}

	public void OpenTypeShowGuide(int index, int GuideType)
	{
		
		toggleIndex = -1;
		Toggle_Sel (index, GuideType);
		OpenGuide ();
	}

	public void Btn_Toggle_Sel(int index)
	{
		Toggle_Sel (index);
	}


	/// <summary>
	/// An index outside 0 to 2 opens no panel, but it is still stored and all buttons are
	/// unhighlighted. GuideType reaches only the analysis and case-closing panels.
	/// </summary>
	void Toggle_Sel(int index, int GuideType = 0)
	{
		SoundManager.PlayClick ();

		if (index == 0 && toggleIndex != index) {
			RolePanel askPanel = m_AskPanel.GetComponent<RolePanel>();
			// The panel's Open runs before the tab objects are switched. For example, selecting
			// index 1 while toggleIndex is 0 opens AnalyzePanel, then shows it and hides the other
			// two.
			askPanel.Open();

			m_AskPanel.SetActive(true);
			m_AnalyzePanel.SetActive(false);
			m_CloseCasePanel.SetActive(false);
		}else if (index == 1 && toggleIndex != index) {
			AnalyzePanel analyzePanel = m_AnalyzePanel.GetComponent<AnalyzePanel>();
			analyzePanel.Open(GuideType);

			m_AnalyzePanel.SetActive(true);
			m_AskPanel.SetActive(false);
			m_CloseCasePanel.SetActive(false);
		}else if (index == 2 && toggleIndex != index) {
			CloseCasePanel closeCasePanel = m_CloseCasePanel.GetComponent<CloseCasePanel>();
			closeCasePanel.Open(GuideType);

			m_AskPanel.SetActive(false);
			m_AnalyzePanel.SetActive(false);
			m_CloseCasePanel.SetActive(true);
		}

		toggleIndex = index;

		for(int i = 0; i < m_Toggle.Length; i++)
		{
			if (i == index) {
				m_Toggle[i].gameObject.GetComponent<Image>().Visiable();
			} else {
				m_Toggle[i].gameObject.GetComponent<Image>().InVisiable();
			}
		}
	}

	public static Window_Analyze OpenWindow()
	{
		return WindowManager.Instance.OpenWindow<Window_Analyze> (WindowName.Window_Analyze);
	}

	public static Window_Analyze GetWindow()
	{
		return WindowManager.Instance.GetWindow<Window_Analyze> (WindowName.Window_Analyze);
	}

	public static void CloseWindow_Analyze()
	{
		WindowManager.Instance.CloseWindow (WindowName.Window_Analyze);
	}

	public static void GuideCloseWindow(Action call = null)
	{
		// This assumes the window exists; if GetWindow returns null, the Find call throws.
		Window_Analyze win = WindowManager.Instance.GetWindow<Window_Analyze> (WindowName.Window_Analyze);
		Transform closeBtn = win.transform.Find ("Btn_Close");
		Guide.Instance.InitClick (closeBtn, 60f, "分析窗口关闭", call);
	}

	void OnNotify(object obj)
	{
		// Each icon is lit when any item in its list has isNew set; each loop stops at the first
		// such item.
		bool hasnew = false;
		List<Clue>  _clues = GameDataManager.Instance.GetMissionClues();
		foreach (var item in _clues) {
			if (item.isNew) {
				hasnew = true;
				break;
			}
		}
		if (hasnew) {
			m_RedIcons[1].SetActive(true);
		} else {
			m_RedIcons[1].SetActive(false);
		}

		bool hasnewRole = false;
		List<RoleInfo>  _cRole = GameDataManager.Instance.GetMissionRole();
		foreach (var item in _cRole) {
			if (item.isNew) {
				hasnewRole = true;
				break;
			}
		}
		if (hasnewRole) {
			m_RedIcons[0].SetActive(true);
		} else {
			m_RedIcons[0].SetActive(false);
		}



		bool hasnewGuess = false;
		List<GuessDataInfo>  _cGuess = GameDataManager.Instance.GetMissionGuess();
		foreach (var item in _cGuess) {
			if (item.isNew) {
				hasnewGuess= true;
				break;
			}
		}
		if (hasnewGuess) {
			m_RedIcons[2].SetActive(true);
		} else {
			m_RedIcons[2].SetActive(false);
		}

		/// 提示推理界面红点
		if (GameFactory.CanCloseCase ()) {
			
			// This runs after the guess check, so a closable case lights icon 2 even when no guess
			// is new.
			m_RedIcons [2].SetActive (true);
		}
	}
}
