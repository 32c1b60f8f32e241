/*
 * Fog popup that reveals the road button once chat S7010 has been seen, either on Init from saved
 * state or from S7010's callback on Open. Closing offers S7028. From that chat's callback it opens
 * the main panel, then after 0.5 it reopens it and shows the road button.
 */
using UnityEngine;

public class M6FogPop : PopBase
{
    public string m_ChatID;
    public GameObject m_RoadGoBtn;
    public override void Init(params string[] paramters)
    {
        base.Init(paramters);
        if (GameDataManager.GetWatchChatData("S7010"))
        {
            m_RoadGoBtn.SetActive(true);
        }
    }
    public override void Open()
    {
        base.Open();
        if (!m_ChatID.IsNull())
        {
            GameFactory.CanStartChat("S7010",delegate (string S7010)
            {
                m_RoadGoBtn.SetActive(true);
            });
        }
    }

    public override void Close()
    {
        base.Close();
        GameFactory.CanStartChat("S7028", delegate (string S7028)
        {
            PanelBase panel = MissionManager.Instance.GetPanelByName("MainPanel");
            MissionManager.Instance.OpenPanelByName("MainPanel");
            CoroutineManager.Instance.DelayStart(0.5f, delegate ()
            { 
                panel.Open();
                m_RoadGoBtn.SetActive(true);
            });
        });
        
    }
}
