/*
 * Checks the hospital clues. A RefreshGetClue observer is registered in Start and removed in
 * OnDestroy. When all nine clues are held and the completion flag is not yet set, it sets the
 * flag, saves the M5Start guide flag and plays chat S6167. A loading screen then calls
 * InitPanel.ShowPanel with a localized text and turns the UI masks off.
 */
using UnityEngine;
using DG.Tweening;

public class M5HospitalPanel : M5PanelBase
{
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
        base.Open();
        ShowTipRedIcon();
        // m_Value is "1" once the opening chats have ended. Only then does opening the panel
        // re-run the check, so clues gathered while the panel was closed still count.
        if (m_Value == "1")
        {
            ClueGet(null);
        }
    }
    void ClueGet(object obj)
    {
        // The saved flag makes this sequence run once, however often the notification fires.
        if (IsRoomClueGetAll() && !GameDataManager.GetOperationData("M5Role1DiePanelClueGetAll"))
        {
            GameDataManager.SaveOperationData("M5Role1DiePanelClueGetAll", "1");
            GameDataManager.SaveGuideData("M5Start");
            GameFactory.StartChat("S6167", (chatID) =>
            {
                GameLoading.Instance.ShowLoading(() =>
                {
                    InitPanel.Instance.ShowPanel(() =>
                    {
                        UIRoot.Instance.SetUIRectMask2DEnabled(false);
                        UIRoot.Instance.m_GameRectMask2D.enabled = false;
                        ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);
                    }, LanguageManager.GetText("1550"));
                }, null);
            });
        }
    }
    /// <summary>
    /// Returns true only when all nine clues 1501 to 1509 give a non-null result. One missing clue
    /// gives false.
    /// </summary>
    bool IsRoomClueGetAll()
    {
        bool isGetAll = false;
        GameDataManager gameDataManager = GameDataManager.Instance;
        if (gameDataManager.GetMissionClue("1501") != null
            && gameDataManager.GetMissionClue("1502") != null
            && gameDataManager.GetMissionClue("1503") != null
            && gameDataManager.GetMissionClue("1504") != null
            && gameDataManager.GetMissionClue("1505") != null
            && gameDataManager.GetMissionClue("1506") != null
            && gameDataManager.GetMissionClue("1507") != null
            && gameDataManager.GetMissionClue("1508") != null
            && gameDataManager.GetMissionClue("1509") != null)
        {
            isGetAll = true;
        }
        return isGetAll;
    }
}
