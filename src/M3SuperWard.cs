/*
 * Super ward panel that listens for clue-refresh notifications and, once all six listed clues are
 * held, shows the two way-on objects. The first time this happens it saves SuperWardClueAll, plays
 * chat S6125, and then closes every panel in m_Panels behind a black fade. Later loads only show
 * the objects again, through Init.
 */
using UnityEngine;

public class M3SuperWard : M3PanleBase
{
    public GameObject m_GoRoomA_Obj;
    public GameObject m_Back_Obj;
    public PanelBase[] m_Panels;

    private void Start()
    {
        // Registered here and removed in OnDestroy, so the notification centre stops calling this
        // panel once it is destroyed.
        NotificationCenter.Instance.addObserver(SuperWardRoomClueGetAll, this, NotificationName.RefreshGetClue);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    public override void Init()
    {
        base.Init();
        if (IsSuperWardClueGetAll())
        {
            m_GoRoomA_Obj.SetActive(true);
            m_Back_Obj.SetActive(true);
        }
    }

    public override void Open()
    {
        base.Open();
        ShowTipRedIcon();
        GameDataManager.SaveOperationData("M3SuperWard", "1");
        GameAnalysis.SetUserLevel(13);
    }

    private void SuperWardRoomClueGetAll(object obj)
    {
        // The flag is saved before the chat starts, so further clue notifications while the chat
        // runs do not start it again.
        if (IsSuperWardClueGetAll() && !GameDataManager.GetOperationData("SuperWardClueAll"))
        {
            GameDataManager.SaveOperationData("SuperWardClueAll", "1");
            GameFactory.StartChat("S6125", delegate (string chatID)
            {
                m_GoRoomA_Obj.SetActive(true);
                m_Back_Obj.SetActive(true);
                UIRoot.Instance.ShowBlack(false, () =>
                {
                    foreach (var panel in m_Panels)
                    {
                        MissionManager.Instance.ClosePanelNoAnim(panel);
                    }
                    UIRoot.Instance.HideBlack(false, null);
                });
            }, true);
        }
    }

    private bool IsSuperWardClueGetAll()
    {
        bool isCan = false;
        GameDataManager gameDataManager = GameDataManager.Instance;
        // True only when every one of clues 1301, 1302, 1305, 1306, 1321 and 1324 is found.
        if(gameDataManager.GetMissionClue("1301") != null && gameDataManager.GetMissionClue("1302") != null
            && gameDataManager.GetMissionClue("1305") != null && gameDataManager.GetMissionClue("1306") != null
            && gameDataManager.GetMissionClue("1321") != null && gameDataManager.GetMissionClue("1324") != null)
        {
            isCan = true;
        }
        return isCan;
    }
}
