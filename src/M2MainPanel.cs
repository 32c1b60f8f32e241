/*
 * Mission 2 main panel that keeps its own saved "1"/"0" flag like the room base, but turns objects
 * on only. The first open, until the M2NarrativePanel operation flag is saved, plays the narrative
 * with its music while the common window is closed. Touching the finished narrative fades to
 * black, saves that flag, restores the common window and fades back in. Later opens go straight to
 * InitOpenChat.
 */
using UnityEngine;

public class M2MainPanel : PanelBase
{
	public string m_OperationName;
	public GameObject[] m_ObjActiveTrue;

	public M2NarrativePanel m_NarrativePanel;

	#region 相关事件状态
	public string m_Value

	{
		get { 

			return GameDataManager.GetData(m_OperationName,"0");
		}

		set { 

			GameDataManager.SaveData(m_OperationName,value.ToString());
		}
	}
	#endregion

	public override void Init ()
	{
		base.Init ();
		if (m_Value == "1") {
			this.Complete ();
		}
	}

	public virtual void Complete()
	{
		for (int i = 0; i < m_ObjActiveTrue.Length; i++) {
			m_ObjActiveTrue [i].SetActive (true);
		}
	}

	public override void Open ()
	{
		base.Open ();

		if (GameDataManager.GetOperationData ("M2NarrativePanel") == false) {

			WindowManager.Instance.CloseWindow (WindowName.Window_Common);

			SoundManager.Instance.PlayBGMAsync (SoundName.M1M2Narrative, true);
			m_NarrativePanel.gameObject.SetActive (true);
			// The narrative calls this only on touch, and touch is enabled only after its
			// animation ends.
			m_NarrativePanel.OnEndCall = () => {
				
				// Timing: blackout over 1.5 s, a 0.1 s wait after the common window reopens, then
				// a 2 s fade out before the opening chat.
				UIRoot.Instance.ShowBlackEx(1.5f, ()=>{
					m_NarrativePanel.gameObject.SetActive (false);
					// Saved only inside the blackout callback, so quitting during the narrative
					// replays it on the next open.
					GameDataManager.SaveOperationData("M2NarrativePanel", "1");

					WindowManager.Instance.OpenWindow<Window_Common> (WindowName.Window_Common);
					CoroutineManager.Instance.DelayStart(0.1f, ()=> 
						{
							UIRoot.Instance.HideBlackEx(2f,()=>
								{
									InitOpenChat();
								});
						});
				});
			};
		} else {
			m_NarrativePanel.gameObject.SetActive (false);
			InitOpenChat();
		}
	}

	void InitOpenChat()
	{
		GameFactory.CanStartChat ("S6051", (string chatID) => {
			m_Value = "1";
			Complete ();
		});

		// Die-role music plays when M2Chat6054Ok is saved and the Mission2Finish setting is false,
		// with false as the default; any other combination plays the start music.
		if (GameDataManager.GetOperationData ("M2Chat6054Ok") && GameDataManager.GetSetttingData ("Mission2Finish", false) == false) {
			SoundManager.Instance.PlayBGMAsync (SoundName.dierole_s, true);
		} else {
			SoundManager.Instance.PlayBGMAsync (SoundName.start_s, true);
		}
	}
}
