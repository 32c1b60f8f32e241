/*
 * Entry panel of mission four that picks one scene from saved progress flags, in this order: start
 * animation, stage, closing port game, alley, or the main room with its opening chat. In the main
 * room, either a clue-refresh notification or the end of the chat path checks whether all nine
 * listed clues are held. If they are, it plays chat S6144 once and then runs InitPanel.ShowPanel.
 * Open does not call the base Open, so OpenChat here takes the place of the base CanStartChat
 * step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class M4MainPanel : M4PanleBase
{
    public GameObject m_StartAnimObj;
    public GameObject m_M4StageObj;
    public M4AlleyPanel m_M4AlleyObjl;

    private void Start()
    {
        NotificationCenter.Instance.addObserver(ClueGet, this, NotificationName.RefreshGetClue);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    public override void Open()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        GameDataManager.Instance.IsRole2Main = true;
        // The first branch whose condition holds wins: with M4StartAnimPanel saved but
        // M4StagePanel not, the stage object is shown and nothing below runs.
        if (!GameDataManager.GetOperationData("M4StartAnimPanel"))
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            SoundManager.Instance.PlayBGMAsync(SoundName.M1M2Narrative, false);
            m_StartAnimObj.SetActive(true);
        }
        else if (!GameDataManager.GetOperationData("M4StagePanel"))
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            SoundManager.Instance.PlayBGMAsync(SoundName.comedy, true);
            m_M4StageObj.SetActive(true);
        }
        else if (GameDataManager.GetOperationData("Mission4CloseCaseOk"))
        {
            SoundManager.Instance.PlayBGMAsync(SoundName.closecase_s, true);
            // Once the case is closed, the port panel is shown and its game started directly,
            // skipping the main room.
            M4PortPanel m4PortPanel = (M4PortPanel)MissionManager.Instance.GetPanelByName("M4PortPanel");
            m4PortPanel.gameObject.SetActive(true);
            m4PortPanel.StartGame();
        }
        else if (GameDataManager.GetWatchChatData("S6145"))
        {
            m_M4AlleyObjl.Open();
            SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
        }
        else
        {
            GameDataManager.SaveGuideData("M4Start");
            GameDataManager.SaveGuideData("GuideOK");
            m_M4StageObj.SetActive(false);

            OpenChat();
            SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
            ShowTipRedIcon();
        }
        GameDataManager.Instance.IsRole2Main = true;
    }

    private void OpenChat()
    {
        // Only an unwatched opening chat starts here, and its end marks the panel complete;
        // otherwise the clue check runs straight away, so clues already held are checked on entry.
        if (!string.IsNullOrEmpty(m_OpenChatID) && !GameDataManager.GetWatchChatData(m_OpenChatID))
        {
            GameFactory.StartChat(m_OpenChatID, delegate (string chatID)
            {
                m_Value = "1";
                Complete();
            }, true);
        }
        else
        {
            ClueGet(null);
        }
    }

    private void ClueGet(object obj)
    {
        if (IsRoomClueGetAll() && !GameDataManager.GetOperationData("M4BacksStageClueGetAll"))
        {
            // Saved before the chat, so repeated notifications play S6144 only once.
            GameDataManager.SaveOperationData("M4BacksStageClueGetAll", "1");
            GameFactory.StartChat("S6144", delegate (string chatID)
            {
                InitPanel.Instance.ShowPanel(() =>
                {
                    // Inside the ShowPanel callback the UI masks are switched off: both RectMask2D
                    // settings and the full mask image.
                    UIRoot.Instance.SetUIRectMask2DEnabled(false);
                    UIRoot.Instance.m_GameRectMask2D.enabled = false;
                    UIRoot.Instance.m_AllMaskImage.SetActive(false);
                }, string.Empty);
            }, true);
        }
    }

    private bool IsRoomClueGetAll()
    {
        bool isCan = false;
        GameDataManager gameDataManager = GameDataManager.Instance;
        // Requires all nine of clues 1401, 1402, 1403, 1406, 1407, 1408, 1409, 1410 and 1411.
        if(gameDataManager.GetMissionClue("1401") != null && gameDataManager.GetMissionClue("1402") != null 
            && gameDataManager.GetMissionClue("1403") != null && gameDataManager.GetMissionClue("1407") != null
            && gameDataManager.GetMissionClue("1409") != null && gameDataManager.GetMissionClue("1408") != null
            && gameDataManager.GetMissionClue("1410") != null && gameDataManager.GetMissionClue("1411") != null 
            && gameDataManager.GetMissionClue("1406") != null)
        {
            isCan = true;
        }
        return isCan;
    }
}
