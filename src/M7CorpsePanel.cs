/*
 * Corpse panel whose closing persists a flag and reveals objects on this panel and on the bedroom
 * panel. Init reads the same flag to restore that state on later loads.
 */
using UnityEngine;

public class M7CorpsePanel : M7PanelBase
{
    public GameObject[] m_OutMoveShowObjs;
    public M7BedRoomPanel m_BedRoomPanel; 
    public override void Init()
    {
        base.Init();

        if (GameDataManager.GetOperationData("M7BedRoomPanelOut"))
        { 
            for (int i = 0; i < m_OutMoveShowObjs.Length; i++)
            {
                m_OutMoveShowObjs[i].SetActive(true);
            }

            // Uses the bedroom panel's inherited activation list and skips null entries.
            for (int i = 0; i < m_BedRoomPanel.m_ObjActiveTrue.Length; i++)
            {
                if (m_BedRoomPanel.m_ObjActiveTrue[i] != null)
                {
                    m_BedRoomPanel.m_ObjActiveTrue[i].SetActive(true);
                }
            }
        }
         
    }

    public void Btn_CloseClick()
    {
        Btn_Close();
        if (!GameDataManager.GetWatchChatData("S8007"))
        {
            // S8007 is offered 0.5 after closing if it hasn't been seen.
            CoroutineManager.Instance.DelayStart(0.5f, delegate() {

                GameFactory.CanStartChat("S8007");
            });
           
        }
        
        GameDataManager.SaveOperationData("M7BedRoomPanelOut", "1");
        // The outside objects appear 0.4 after closing, while the bedroom objects below switch on
        // immediately.
        CoroutineManager.Instance.DelayStart(0.4f, delegate() {
            for (int i = 0; i < m_OutMoveShowObjs.Length; i++)
            {
                m_OutMoveShowObjs[i].SetActive(true);
            }
        });
       
        for (int i = 0; i < m_BedRoomPanel.m_ObjActiveTrue.Length; i++)
        {
            if (m_BedRoomPanel.m_ObjActiveTrue[i] != null)
            {
                m_BedRoomPanel.m_ObjActiveTrue[i].SetActive(true);
            }
        }
    }
}
