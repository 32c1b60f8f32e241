/*
 * The mission's main panel, whose Open chooses one of three states from saved flags. If the intro
 * has not been seen, it hides the common window and shows the start-animation panel. If the
 * hospital clues are not complete, it opens the hospital panel. Otherwise it plays its opening
 * chats or completes at once. A RefreshGetClue observer plays chat S6176 the first time all six
 * left-room clues are held.
 */
using UnityEngine;
using DG.Tweening;

public class M5MainPanel : M5PanelBase
{
    public M5HospitalPanel m_M5HospitalPanel;
    public M5StartAnimPanel m_StartAnimPanel;

    void Start()
    {
        NotificationCenter.Instance.addObserver(ClueGet, this, NotificationName.RefreshGetClue);
    }
    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }
    public override void Open()
    {
        ShowTipRedIcon();
        IsOpen = true;
        gameObject.SetActive(true);

        // The flag is saved by M5StartAnim.AnimEnd, so after the intro has played once, Open skips
        // this branch.
        if (!GameDataManager.GetOperationData("M5StartAnimPanel"))
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            SoundManager.Instance.PlayBGMAsync(SoundName.M1M2Narrative, false);
            m_StartAnimPanel.gameObject.SetActive(true);
        }
        else if (!GameDataManager.GetOperationData("M5Role1DiePanelClueGetAll"))
        {
            Window_Common.OpenWindow();
            m_M5HospitalPanel.Open();
            SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
        }
        else
        {
            // Only the last chat ID is checked. When it is unwatched, the whole chain is played
            // after a delay of 0.8, and ChatEnd runs when the chain finishes.
            if (m_OpenChatID.Length > 0 && !GameDataManager.GetWatchChatData(m_OpenChatID[m_OpenChatID.Length - 1]))
            {
                CoroutineManager.Instance.DelayStart(0.8f, () =>
                {
                    OpenStartChat();
                });
            }
            else
            {
                ChatEnd();

                // Checked here only when no chats are pending. On the chat path, the check waits
                // for the next clue notification.
                ClueGet(null);
            }


            Window_Common.OpenWindow();
            SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
        }
    }

    void ClueGet(object obj)
    {
        // The saved flag limits chat S6176 to one play.
        if (IsRoomClueGetAll() && !GameDataManager.GetOperationData("M5LeftRoomClueGetAll"))
        {
            GameDataManager.SaveOperationData("M5LeftRoomClueGetAll", "1");
            GameFactory.StartChat("S6176", (chatID) =>
            {
            });
        }
    }

    /// <summary>
    /// True only when all six clues, 1519 to 1524, are present.
    /// </summary>
    bool IsRoomClueGetAll()
    {
        bool isGetAll = false;
        GameDataManager gameDataManager = GameDataManager.Instance;
        if (gameDataManager.GetMissionClue("1524") != null
           && gameDataManager.GetMissionClue("1523") != null
           && gameDataManager.GetMissionClue("1520") != null
           && gameDataManager.GetMissionClue("1519") != null
           && gameDataManager.GetMissionClue("1522") != null
           && gameDataManager.GetMissionClue("1521") != null)
        {
            isGetAll = true;
        }
        return isGetAll;
    }
}
