/*
 * Runs the active mission and its UI: it caches mission prefabs from asset bundles, instantiates
 * and opens one mission at a time, and keeps a stack of open panels and a list of open pops so
 * close calls act on the most recent one. Init must run first to set the mission and pop parents
 * and start preloading prefabs. Panel calls forward to m_MissionNow, so a mission must already be
 * open through OpenMission. UIRoot black fades wrap panel opening and closing when a panel's
 * m_IsDrakOpenClose flags ask for them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    private static MissionManager m_Instance;
    /// <summary>
    /// The instance is created on first read by adding this component to the GameManager's object,
    /// so it needs no placement in a scene.
    /// </summary>
    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }
            return m_Instance;
        }
    }

    public RectTransform m_MissionPanel { get; private set; }

    public RectTransform m_PopPanel { get; private set; }

    public MissionBase m_MissionNow { get; private set; }

    /// <summary>
    /// Bag pops by prefab name, created on demand by OpenBagPop and destroyed by ClearAll or
    /// DestroyBagPop.
    /// </summary>
    private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
    /// <summary>
    /// Pops by GameObject name, registered and parented under the pop panel the first time OpenPop
    /// sees them.
    /// </summary>
    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();

    /// <summary>
    /// Instantiated missions, reused by InitMissionPrefab until a destroying close or ClearAll
    /// removes them.
    /// </summary>
    private Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();
    /// <summary>
    /// Prefab cache keyed by asset name, filled by Init's async loads and by synchronous fallback
    /// loads.
    /// </summary>
    private Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Panels in opening order; ClosePanel closes the last entry.
    /// </summary>
    private List<PanelBase> m_PanelCloseStacks = new List<PanelBase>();
    /// <summary>
    /// Open pops in opening order; ClosePop closes the last entry.
    /// </summary>
    private List<PopBase> m_OpenedPops = new List<PopBase>();

    /// 增加MissonName时候初始化
    public void Init()
    {
        m_MissionPanel = UIRoot.Instance.m_MissionPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;

        // Runs once per finished async load; the ContainsKey check stops a prefab already cached
        // by a synchronous fallback load from being added twice, which would throw.
        LoadFinishCallBack fCallBack = delegate(UnityEngine.Object asset)
        {
            lock (m_MissionPrefabDic)
            {
                if (m_MissionPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_MissionPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        // One async load starts per MissionName entry, using the enum name as the prefab asset
        // name.
        string[] missionNames = Enum.GetNames(typeof(MissionName));
        for (int i = 0; i < missionNames.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, missionNames[i], fCallBack));
        }
    }

    /// 关卡切换的时候执行clear，防止占用内存
    public void ClearAll()
    {
        // Destroys every cached bag pop, mission and pop object and then empties those
        // dictionaries; the prefab cache is kept.
        foreach (var bagpop in m_BagPopDic)
        {
            Destroy(bagpop.Value.gameObject);
        }
        foreach (var mission in m_MissionDic)
        {
            Destroy(mission.Value.gameObject);
        }
        foreach (var pop in m_PopDic)
        {
            Destroy(pop.Value.gameObject);
        }
        m_BagPopDic.Clear();
        m_MissionDic.Clear();
        m_PopDic.Clear();
    }

    public void OpenMission(MissionName Name, Action showCall = null)
    {
        // The mission switch runs in the loading screen's callback; the second callback does
        // nothing.
        GameLoading.Instance.ShowLoading(() =>
        {
            if (Name != MissionName.Mission4)
            {
                InitMissionPrefab(Name);
                if (showCall != null)
                {
                    showCall();
                }
            }
            else if (Name == MissionName.Mission4)
            {
                // When the M4StartAnimPanel flag is set, Mission4 is built behind a black screen
                // showing the SYS1116 text, showCall runs 2.5 s later, and the black screen then
                // fades out over 1 s; otherwise Mission4 opens like any other mission.
                if (GameDataManager.GetOperationData("M4StartAnimPanel"))
                {
                    string str = LanguageManager.GetText("SYS1116");
                    UIRoot.Instance.m_LoadText.text = str;
                    UIRoot.Instance.ShowBlackEx(0.0f, () =>
                    {
                        InitMissionPrefab(Name);
                        CoroutineManager.Instance.DelayStart(2.5f, delegate
                        {
                            if (showCall != null)
                            {
                                showCall();
                            }
                            UIRoot.Instance.HideBlackEx(1f, () =>
                            {
                            });
                        });
                    });
                }
                else
                {
                    InitMissionPrefab(Name);
                    if (showCall != null)
                    {
                        showCall();
                    }
                }

            }
        }, () =>
        {
           
        });

    }
    private void InitMissionPrefab(MissionName Name)
    {
        // Closing the current mission first keeps only one open; if it has m_CloseDestroy set,
        // that close also runs ClearAll and destroys every cached mission.
        if (m_MissionNow != null)
        {
            CloseMissionNow();
        }

        MissionBase mission;

        if (!m_MissionDic.TryGetValue(Name, out mission))
        {
            GameObject Obj;
            lock (m_MissionPrefabDic)
            {
                  
                // Falls back to a synchronous load when Init's async load for this mission has not
                // finished, and caches the result.
                if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out Obj))
                {
                    Obj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_MissionPrefabDic.Add(Name.ToString(), Obj);
                }
            }

            Debug.Log("=====InitMissionPrefab==========1");
            // MissionManagerEx.ClearAll runs before the new mission is instantiated, and
            // MissionManagerEx.OpenMission only after mission.Init(Name).
            MissionManagerEx.Instance.ClearAll();
            mission = Instantiate(Obj).GetComponent<MissionBase>();
            Debug.Log("=====InitMissionPrefab==========2");
            // Passing false keeps the prefab's local layout instead of its world position under
            // the mission panel.
            mission.transform.SetParent(m_MissionPanel, false);
            mission.Init(Name);

            MissionManagerEx.Instance.OpenMission();

            m_MissionDic.Add(Name, mission);
        }

        m_MissionNow = mission;

        // Open runs whether the mission was just created or reused from the dictionary.
        mission.Open();
    }

    public void CloseMissionNow()
    {
        if (m_MissionNow != null)
        {
            m_MissionNow.Close();
            // A mission flagged m_CloseDestroy is removed and destroyed, and the ClearAll that
            // follows also destroys all other cached missions, pops and bag pops.
            if (m_MissionNow.m_CloseDestroy)
            {
                m_MissionDic.Remove(m_MissionNow.m_MissionName);
                Destroy(m_MissionNow.gameObject);
                ClearAll();
            }
        }
        // Reset even when already null, so GetNowMissionName then reports Mission1.
        m_MissionNow = null;
    }

    /// <summary>
    /// Panels taken off the stack by OpenPanelByName wait here and are closed by the next OpenPanel
    /// call, not at once.
    /// </summary>
    private List<PanelBase> closeList = new List<PanelBase>();
    public void OpenPanelByName(string name)
    {
        closeList.Clear();
        PanelBase mainpanel;
        MissionManagerEx.Instance.m_PanelDic.TryGetValue("MainPanel", out mainpanel);
        // Walks the stack from the top down so RemoveAt does not shift entries not yet visited;
        // only the MainPanel found in MissionManagerEx stays, and when none is found every panel
        // is moved to closeList.
        for (int i = m_PanelCloseStacks.Count - 1; i > -1; --i)
        {
            if (mainpanel != m_PanelCloseStacks[i])
            {
                closeList.Add(m_PanelCloseStacks[i]);
                m_PanelCloseStacks.RemoveAt(i);
            }
        }
        m_MissionNow.OpenPanelByName(name);
    }

    public void OpenPanelByNameNoAnim(string name)
    {
        // Like OpenPanelByName, but removed panels close immediately instead of waiting in
        // closeList.
        PanelBase mainpanel;
        MissionManagerEx.Instance.m_PanelDic.TryGetValue("MainPanel", out mainpanel);
        for (int i = m_PanelCloseStacks.Count - 1; i > -1; --i)
        {
            if (mainpanel != m_PanelCloseStacks[i])
            {
                m_PanelCloseStacks[i].Close();
                m_PanelCloseStacks.RemoveAt(i);
            }
        }
        m_MissionNow.OpenPanelByNameNoAnim(name);
    }

    public PanelBase GetPanelByName(string name)
    {
        return m_MissionNow.GetPanelByName(name);
    }

    public void OpenPanel(PanelBase panelBase, Action action=null)
    {
        // A panel already on the stack is not added twice and keeps its old position.
        if (!m_PanelCloseStacks.Contains(panelBase))
        {
            m_PanelCloseStacks.Add(panelBase);
        }
        // m_IsDrakOpenClose[0] asks for a black fade on opening, and MainPanel always gets one;
        // under the black screen the waiting panels close, the panel opens if it is not open yet,
        // the fade-out starts and then action runs.
        if(panelBase.m_IsDrakOpenClose[0] || panelBase.name == "MainPanel")
        {
            UIRoot.Instance.ShowBlack(false,
            () =>
            {
                for (int i = 0; i < closeList.Count; i++)
                {
                    closeList[i].Close();
                }
                closeList.Clear();

                if (!panelBase.IsOpen)
                {
                    panelBase.Open();
                }

                UIRoot.Instance.HideBlack(false,
                () =>
                {

                });

                if (action != null)
                {
                    action();
                }
            });
        }
        else
        {
            // Without a fade, an already-open panel leaves closeList untouched and action is not
            // called.
            if (!panelBase.IsOpen)
            {
                for (int i = 0; i < closeList.Count; i++)
                {
                    closeList[i].Close();
                }
                closeList.Clear();

                panelBase.Open();

                if (action != null)
                {
                    action();
                }
            }
          
        }
     
    }

    public void OpenPanelNoAnim(PanelBase PanelBase, Action action=null)
    {
        if (!m_PanelCloseStacks.Contains(PanelBase))
        {
            m_PanelCloseStacks.Add(PanelBase);
        }
        // Opens at once and hides the black screen without closing panels waiting in closeList.
        PanelBase.Open();
        UIRoot.Instance.HideBlack(false, null);

        if (action != null)
        {
            action();
        }
    }

    public void ClosePanel()
    {
        // An empty stack makes this a no-op.
        if (m_PanelCloseStacks.Count == 0)
        {
            return;
        }
        PanelBase PanelBase = m_PanelCloseStacks[m_PanelCloseStacks.Count - 1];
        m_PanelCloseStacks.RemoveAt(m_PanelCloseStacks.Count - 1);

        // m_IsDrakOpenClose[1] asks for a black fade around closing; the panel closes while the
        // screen is black.
        if (PanelBase.m_IsDrakOpenClose[1])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack(false,null);
            });
        }
        else
        {
            PanelBase.Close();
        }
    }

    public void ClosePanel(PanelBase PanelBase, Action action = null)
    {
        // Removes the panel from anywhere in the stack, not only the top; it is closed even if it
        // was not on the stack.
        for (int i = 0; i < m_PanelCloseStacks.Count; i++)
        {
            if (m_PanelCloseStacks[i] == PanelBase)
            {
                m_PanelCloseStacks.RemoveAt(i);
            }
        }
        if (PanelBase.m_IsDrakOpenClose[1])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack(false, null);
                // In the faded path action runs after the close and the start of the fade-out;
                // otherwise it runs right after Close.
                if (action != null)
                {
                    action();
                }
            });
        }
        else
        {
            PanelBase.Close();
            if (action != null)
            {
                action();
            }
        }
    }

    public void ClosePanelNoAnim(PanelBase PanelBase)
    {
        for (int i = 0; i < m_PanelCloseStacks.Count; i++)
        {
            if (m_PanelCloseStacks[i] == PanelBase)
            {
                m_PanelCloseStacks.RemoveAt(i);
            }
        }
        PanelBase.Close();
    }

    public void CloseAllPanel()
    {
        // Closes every stacked panel from the top down, with no fades.
        for (int i = m_PanelCloseStacks.Count - 1; i > -1; --i)
        {
            m_PanelCloseStacks[i].Close();
            m_PanelCloseStacks.RemoveAt(i);
        }
    }

    /// Pop界面是全局通用的，新增关卡时候不需要重新初始化
    public void OpenPop(PopBase PopBase)
    {
        // The first open registers the pop by name and parents it under the pop panel; later opens
        // reuse it.
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }
        // Remove then Add moves a reopened pop to the end, so it is the next one ClosePop closes.
        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);

        UIRoot.Instance.ShowPops();

        PopBase.Open();
    }

    public void OpenBagPop(string BagPopName)
    {
        BagPopBase bagPop;
        // A bag pop is built on first request from the prefab of the same name, initialized with
        // that name as its only argument, then reused.
        if (!m_BagPopDic.TryGetValue(BagPopName, out bagPop))
        {
            GameObject Obj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            bagPop = Instantiate(Obj).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, bagPop);

            bagPop.Init(new string[1] { BagPopName });
            bagPop.transform.SetParent(m_PopPanel, false);
        }
        m_OpenedPops.Remove(bagPop);
        m_OpenedPops.Add(bagPop);

        UIRoot.Instance.ShowPops();

        bagPop.Open();
    }

    public void ClosePop()
    {
        // Assumes at least one open pop; the pop layer is hidden only once the list is empty.
        m_OpenedPops[m_OpenedPops.Count-1].Close();
        m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
        if (m_OpenedPops.Count <= 0)
        {
            UIRoot.Instance.HidePops();
        }
    }

    public void CloseAllPop()
    {
      
        // Closes pops in opening order, then hides the pop layer.
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            m_OpenedPops[i].Close();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    public void DestroyBagPop(string Name)
    {
        // An unknown name is ignored.
        if (m_BagPopDic.ContainsKey(Name))
        {
            Destroy(m_BagPopDic[Name].gameObject);
            m_BagPopDic.Remove(Name);
        }
    }

    public MissionName GetNowMissionName()
    {
        if (m_MissionNow == null)
        {
            // With no mission open, Mission1 is reported.
            return MissionName.Mission1;
        }
        return m_MissionNow.m_MissionName;
    }
}
