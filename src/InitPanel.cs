/*
 * Takes the player from start-up into the detective room. When no mission has been played and the
 * narrative is not yet marked watched, it shows the prologue animation first. ShowPanel stores the
 * loading text and picks between the prologue and GoNext. GoNext hides the prologue object and
 * hands off to GoDetectivePanel, which fades to black, closes the windows and the current mission,
 * opens the detective panel and fades back in. Instance is set in Awake, so callers such as the
 * prologue's click handler work only after this object has woken.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class InitPanel : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; stays null until an InitPanel has woken, and a later one replaces it.
    /// </summary>
    public static InitPanel Instance;

    public DetectiveRoomPanel m_DetectivePanel;
    public GameObject m_StartM1Panel;                           // 序章动画
    private Action m_Call;
    /// <summary>
    /// Written by ShowPanel and read later by GoDetectivePanel; a non-empty value lengthens both
    /// fades and is shown on the loading page.
    /// </summary>
    private string m_StrText = string.Empty;                    // 侦探室日期显示

    void Awake()
    {
        Instance = this;
    }

	public void ShowPanel(Action call=null,string strText="")
	{
        m_StrText = strText;

        if (GameDataManager.LastMission == 0) {   
            // 开始有序章动画 走引导（序章动画之后，单独处理）
            if (GameDataManager.IsNarrativeOk) {
                // M1AnimationEvent.Btn_PanelClick sets IsNarrativeOk before it calls back in here,
                // so that second call skips the prologue.
                GoNext(call);
            } else {
                GameAnalysis.SetUserLevel(2);
                // Runs once the screen is black: windows close, the prologue music starts, the
                // prologue shows and the 0.5s fade out begins; call is invoked right after that
                // fade is started.
                UIRoot.Instance.ShowBlackEx(1f, () => {

                    WindowManager.Instance.CloseAllWindow();

                    SoundManager.Instance.PlayBGMAsync(SoundName.M1M2Narrative, false);
                    m_StartM1Panel.SetActive(true);

                    UIRoot.Instance.HideBlackEx(0.5f,null);

                    if (call != null) {
                        call();
                    }
                });
            }
        } else {
            // 显示对应的内容
            GoNext(call);
        }
	}

    public void GoNext(Action call=null)
    {
        if (GameDataManager.LastMission == 0) {   
            // For mission 0 the prologue is hidden only inside the callback, so it stays on screen
            // until the fade has reached black.
            GoDetectivePanel(() => {
                m_StartM1Panel.SetActive(false);

                if (call != null) {
                    call();
                }
            });
        } else if (GameDataManager.LastMission == 1) {   // 密室1
            m_StartM1Panel.SetActive(false);
            GoDetectivePanel(call);
        } else if (GameDataManager.LastMission == 2) {   // 密室2
            m_StartM1Panel.SetActive(false);
            GoDetectivePanel(call);
        }  else if (GameDataManager.LastMission == 4) {   // 密室4
            m_StartM1Panel.SetActive(false);
            GoDetectivePanel(call);
        } else if (GameDataManager.LastMission == 5) {   // 密室5
            m_StartM1Panel.SetActive(false);
            GoDetectivePanel(call);
        } else {  // 默认进入侦探室
            m_StartM1Panel.SetActive(false);
            GoDetectivePanel(call);
        }
    }

    void GoDetectivePanel(Action call = null)
    {
        var showTime = 0.5f;
        // With loading text both fades take 1.5s instead of 0.5s.
        if (ExtendClass.IsNull(m_StrText) == false) {
            showTime = 1.5f;

            UIRoot.Instance.m_LoadText.text = m_StrText;  //设置加载页面文字
            UIRoot.Instance.ShowBlack(false);    //显示加载页面

        }

        // While black, the loading page is hidden and the windows and mission are closed; the
        // panel opens 0.1s later, and GoProcess runs only after the fade out ends.
        UIRoot.Instance.ShowBlackEx(showTime, () => {

            UIRoot.Instance.HideBlack(false);


            WindowManager.Instance.CloseAllWindow();
            MissionManager.Instance.CloseMissionNow();

            CoroutineManager.Instance.DelayStart(0.1f, () => {

                m_DetectivePanel.Open();

                UIRoot.Instance.HideBlackEx(showTime, () => {
                    m_DetectivePanel.GoProcess();
                });
            });

            // Runs as soon as the 0.1s delay is scheduled, so it fires before the detective panel
            // opens.
            if (call != null) {
                call();
            }
        });

			
    }
    

}
