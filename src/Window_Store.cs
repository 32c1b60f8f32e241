/*
 * Store window whose tabs switch between the stamina, gold, hint and ticket panels. Opening the
 * window shows the rating entry only while IsAppraise is false and LastMission is above 1.
 * Btn_ToggleClick and OpenType both go through Toggle_Sel, which opens the chosen panel, hides the
 * other three and highlights the matching tab button. The guide methods act on the stamina panel's
 * free item.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Store : WindowBase
{
    public UnityEngine.UI.Text m_TitleText;
    public UnityEngine.UI.Text m_GoldCount;

    public RectTransform m_MaskTrans;
    public GameObject m_BuyHPPanel;
    public GameObject m_BuyGoldPanel;

    public GameObject m_BuyTipPanel;

    public GameObject m_BuyTicketPanel;

    public Button[] m_Toggle;
    public GameObject m_AppraiseObj;
    int m_NowLanguage;

    string[] m_ProductIDs;

    float m_TimeLeft;

    /// <summary>
    /// Index of the tab shown last, or -1 when none; Toggle_Sel does not reopen a panel whose index
    /// matches it.
    /// </summary>
    private int toggleIndex = -1;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
    }

    public override void Open()
    {
        base.Open();
        if (!GameDataManager.IsAppraise && GameDataManager.LastMission > 1)
        {
            m_AppraiseObj.SetActive(true);
        }
        else
        {
            m_AppraiseObj.SetActive(false);
        }
    }

    public void Btn_ToggleClick(int index)
    {
        SoundManager.PlayClick();
        OpenType(index);
    }

    public void OpenType(int index = 0)
    {
        // Reset to -1 so the requested tab always reopens and refreshes, even when it is already
        // shown; tab clicks come through here too.
        toggleIndex = -1;
        Toggle_Sel(index);
    }

    public void Toggle_Sel(int index)
    {
        // An index outside 0 to 3 changes no panel, but it is still stored and hides every tab
        // highlight except a button with that index.
        if (index == 0 && toggleIndex != index)
        {
            var temPanel = m_BuyHPPanel.GetComponent<StoreHpPanel>();
            temPanel.Open();
            m_BuyHPPanel.SetActive(true);
            m_BuyGoldPanel.SetActive(false);
            m_BuyTicketPanel.SetActive(false);
            m_BuyTipPanel.SetActive(false);
        }
        else if (index == 1 && toggleIndex != index)
        {
            var temPanel = m_BuyGoldPanel.GetComponent<StoreGoldPanel>();
            temPanel.Open();
            m_BuyHPPanel.SetActive(false);
            m_BuyGoldPanel.SetActive(true);
            m_BuyTicketPanel.SetActive(false);
            m_BuyTipPanel.SetActive(false);
        }
        else if (index == 2 && toggleIndex != index)
        {
            var temPanel = m_BuyTipPanel.GetComponent<StoreTipPanel>();
            temPanel.Open();
            m_BuyHPPanel.SetActive(false);
            m_BuyGoldPanel.SetActive(false);
            m_BuyTicketPanel.SetActive(false);
            m_BuyTipPanel.SetActive(true);
        }
        else if (index == 3 && toggleIndex != index)
        {
            var temPanel = m_BuyTicketPanel.GetComponent<StoreTicketsPanel>();
            temPanel.Open();
            m_BuyHPPanel.SetActive(false);
            m_BuyGoldPanel.SetActive(false);
            m_BuyTipPanel.SetActive(false);
            m_BuyTicketPanel.SetActive(true);
        }
        toggleIndex = index;

        // Only the button at the chosen index shows its image and the rest are hidden, which marks
        // the active tab.
        for (var i = 0; i < m_Toggle.Length; i++)
        {
            if (i == index)
            {
                m_Toggle[i].gameObject.GetComponent<UnityEngine.UI.Image>().Visiable();
            }
            else
            {
                m_Toggle[i].gameObject.GetComponent<UnityEngine.UI.Image>().InVisiable();
            }
        }
    }
    
    /// <summary>
    /// Both guide calls act on the stamina panel's guide item whether or not that tab is shown.
    /// </summary>
    public void SetGuideBuyFree()
    {
        var temPanel = m_BuyHPPanel.GetComponent<StoreHpPanel>();
        temPanel.m_GuideFreeItem.SetGuideBuyFree();
    }
    public void BackSetGuideBuyFree()
    {
        var temPanel = m_BuyHPPanel.GetComponent<StoreHpPanel>();
        temPanel.m_GuideFreeItem.BackSetGuideBuyFree();
    }

    public void Btn_OpenAppraise()
    {
        Window_Appraise.OpenWindow();
    }

    public static Window_Store OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    public static Window_Store GetWindow()
    {
        return WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
    }
}
