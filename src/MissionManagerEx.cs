/*
 * Lazily created registry that panels, pops and operations add themselves to from their
 * constructors. OpenMission initializes every panel and indexes each by GameObject name, then
 * initializes every pop, then every operation. ClearAll empties all four collections.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManagerEx  {

	public static MissionManagerEx Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new MissionManagerEx();
            }

            return m_Instance;
        }
    }
    private static MissionManagerEx m_Instance;

    public  List<PanelBase> m_Panels = new List<PanelBase>();
    public List<PopBase> m_Pops = new List<PopBase>();
    public List<OperationBase> m_Operations = new List<OperationBase>();
    public Dictionary<string, PanelBase> m_PanelDic = new Dictionary<string, PanelBase>();

    public void ClearAll()
    {
        m_Panels.Clear();
        m_Pops.Clear();
        m_Operations.Clear();
        m_PanelDic.Clear();

    }

    public void OpenMission()
    {
        for (int i = 0; i < m_Panels.Count; i++)
        {
            m_Panels[i].Init();
            // Panels sharing a name overwrite each other, so the last one registered stays in the
            // dictionary.
            m_PanelDic[m_Panels[i].name] = m_Panels[i];
        }
        for (int i = 0; i < m_Pops.Count; i++)
        {
            // Called with no arguments, so each pop receives an empty parameter array.
            m_Pops[i].Init();
        }
        for (int i = 0; i < m_Operations.Count; i++)
        {
            m_Operations[i].Init();
        }

    }

}
