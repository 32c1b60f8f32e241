/*
 * Runs the mission-three main panel. On first entry it shows a narrative screen, fades through
 * black into the rainy scene, and then starts the opening chat. When that chat ends, a start
 * animation plays and the panel switches to its completed layout. Completion lives in m_Value and
 * in saved operation flags, so Init can rebuild the finished layout on later loads. OpenChat picks
 * the looping music from those flags each time it runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class M3MainPanel : M3PanleBase
{
    public M3StartAnim m_StartAnim;
    public GameObject m_ShowGoDieGirl;
    public GameObject m_ShowGoRoom;
    public M3NarrativePanel m_NarrativePanel;
    public GameObject m_Rain;
    public override void Init()
    {
        // Rebuilds the finished layout when the stored value is "1", which OpenChat saves once the
        // start animation ends.
        if (m_Value == "1")
        {
            Complete();
        }
    }

    public virtual void Complete()
    {
        for (int index = 0; index < m_ObjActiveTrue.Length; index++)
        {
            m_ObjActiveTrue[index].SetActive(true);
        }

        for (int index = 0; index < m_ObjActiveFalse.Length; index++)
        {
            m_ObjActiveFalse[index].SetActive(false);
        }

        // M3StartAnim saves this flag before it calls back, so the Complete call made from
        // OpenChat already sees it set.
        if (GameDataManager.GetOperationData("M3ShowGoDieGirl"))
        {
            m_ShowGoDieGirl.SetActive(true);
        }

        if (GameDataManager.GetOperationData("M3ShowGoRoom"))
        {
            m_ShowGoRoom.SetActive(true);
        }
    }

    public override void Open()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        ShowTipRedIcon();
        // The narrative flag is saved only inside the fade callback, so leaving before the player
        // taps through shows the narrative again on the next Open.
        if (!GameDataManager.GetOperationData("M3NarrativePanel"))
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            SoundManager.Instance.PlayBGMAsync(SoundName.M3Narrative_s, false);
            m_NarrativePanel.gameObject.SetActive(true);
            m_NarrativePanel.OnEndCall = delegate
            {
                UIRoot.Instance.ShowBlackEx(1.5f, delegate
                {
                    m_NarrativePanel.gameObject.SetActive(false);
                    GameDataManager.SaveOperationData("M3NarrativePanel", "1");
                    WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);

                    // Rain is switched on while the screen is still black, and the 2 second fade
                    // then reveals it before the chat opens.
                    CoroutineManager.Instance.DelayStart(0.1f, () =>
                    {
                        m_Rain.SetActive(true);
                        UIRoot.Instance.HideBlackEx(2f, () =>
                        {
                            OpenChat();
                        });
                    });
                });
            };
        }
        else
        {
            m_NarrativePanel.gameObject.SetActive(false);
            OpenChat();
        }
    }

    private void OpenChat()
    {
        if (!string.IsNullOrEmpty(m_OpenChatID) && !GameDataManager.GetWatchChatData(m_OpenChatID))
        {
            // The chat is marked watched only at the end of the animation callback, so the chat
            // and animation run again if that chain does not finish.
            WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat(m_OpenChatID, delegate (string chatID)
            {
                m_StartAnim.Playnim(delegate
                {
                    m_Value = "1";
                    Complete();
                    GameDataManager.SaveWatchChatData(m_OpenChatID);
                    if (!GameDataManager.IsAppraise)
                    {
                        Window_Appraise.OpenWindow();
                    }
                });
            }, false);
        }

        // Rain, the second track and the main track are set whether or not a chat was started
        // above.
        m_Rain.SetActive(true);
        SoundManager.Instance.PlayBGM2Async(SoundName.M3DownLow);
        // dierole_s plays only when M3ShowGoDieGirl is saved and the Mission3Finish setting is
        // still false; otherwise start_s plays.
        if (GameDataManager.GetOperationData("M3ShowGoDieGirl") && !GameDataManager.GetSetttingData("Mission3Finish", false))
        {
            SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
        }
        else
        {
            SoundManager.Instance.PlayBGMAsync(SoundName.start_s, true);
        }
    }
}
