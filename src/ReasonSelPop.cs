/*
 * A pop-up for choosing the reason that fills one need of a guess. ShowSelPop clears and rewires
 * every choice item, fills one item per ChoiceReasonIDS entry and marks known wrong choices. It
 * then preselects the current reason, sets the button and info panels from the map data's verify
 * state, scales the pop in and starts the first unfinished guide step. ItemSelect keeps a single
 * item selected and updates the texts and button for it. Every exit goes through Btn_ClosePop,
 * which does nothing until the opening tween has finished.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReasonSelPop : MonoBehaviour
{
    public RectTransform m_PopTran;

    public Text m_TitleName;
    public Text m_DesText;
    public Text m_BtnNameText;

    public ReasonPopSelItem[] m_PopSelItems;

    public Transform m_BtnTran;
    public Text m_ErrText;
    public GameObject m_InfoObj;
    public GameObject m_ErrInfoObj;
    public Text m_TipText;
    #region attribute
    /// <summary>
    /// This state is captured by ShowSelPop and read later by ItemSelect.
    /// </summary>
    ReasonPopSelItem m_SelectItem;
    Action<ReasonPopSelItem> OnSelAction;
    bool m_IsVerify;
    bool m_IsAlreadyVerify;
    string m_ErrReasonID;
    GuessNeedReasons m_needReason;
    #endregion
    /// <summary>
    /// Set true only when the opening tween completes, and set false on close.
    /// </summary>
    bool isShow;
    /// <summary>
    /// ChoiceReasonIDS must not be longer than m_PopSelItems, because choice j uses item j
    /// directly.
    /// </summary>
    public void ShowSelPop(GuessNeedReasons needReason, string reasonID, string errReasonID,GuessReasonMapItem mapData, Action<ReasonPopSelItem> onSelAction)
    {
        m_IsVerify = mapData.IsVerify;
        m_IsAlreadyVerify = mapData.IsAlreadyVerify;
        m_ErrReasonID = errReasonID;
        m_needReason = needReason;
        m_TitleName.text = string.Empty;
        m_DesText.SetText("SYS1102");
        m_ErrText.SetActive(false);
        bool hasItem = false;
        // Every item is cleared and rewired first, so items left over from an earlier, longer
        // choice list stay hidden.
        for (int i = 0; i < m_PopSelItems.Length; i++)
        {
            m_PopSelItems[i].Clear();
            m_PopSelItems[i].OnSelAction = ItemSelect;
        }
        for (int j = 0; j < needReason.ChoiceReasonIDS.Length; j++)
        {
            // A choice with no mission reason record still shows its slot, but with the
            // placeholder icon and a null m_ReasonID.
            Reason r = GameDataManager.Instance.GetMissionReasonByID(needReason.ChoiceReasonIDS[j]);
            if (r != null)
            {
                hasItem = true;
              
                m_PopSelItems[j].SetItemInfo(needReason.ChoiceReasonIDS[j]);
                if (needReason.ChoiceReasonIDS[j] == errReasonID)
                {
                    m_PopSelItems[j].ShowErrIcon();
                    // The wrong choice is stored in the need's error IDs and saved. On later
                    // openings IsInErrIds catches it, even when it is no longer passed as
                    // errReasonID.
                    needReason.AddErrIDs(errReasonID);     
                    GameDataManager.Instance.SaveMissionGuessData();
                }
                else if (needReason.IsInErrIds(needReason.ChoiceReasonIDS[j]))
                {
                    m_PopSelItems[j].ShowErrIcon();
                }
                else
                {
                    m_PopSelItems[j].HideErrIcon();
                }
                // Preselection runs ItemSelect, which sets the texts, the error text and the
                // button; the block below may then change the button and panels.
                if (reasonID == needReason.ChoiceReasonIDS[j])
                {
                    ItemSelect(m_PopSelItems[j]);
                }

                // The debug mark goes only on the choice equal to the need's ReasonID, and it
                // appears only when debug mode is on.
                if(needReason.ChoiceReasonIDS[j] == needReason.ReasonID)
                {
                    m_PopSelItems[j].ShowDebugImage();
                }
            }
            else
            {
                m_PopSelItems[j].gameObject.SetActive(true);
                if (needReason.ChoiceReasonIDS[j] == needReason.ReasonID)
                {
                    m_PopSelItems[j].ShowDebugImage();
                }
            }
        }
        OnSelAction = onSelAction;
        // If the map is verified, the button is hidden. If it was already verified, the button
        // shows only when the current reason is the correct one; otherwise the SYS1103 tip panel
        // shows. If neither, the button is hidden when nothing is chosen, shown for a choice not
        // known to be wrong, and otherwise left as ItemSelect set it.
        if (m_IsVerify)
        {
            m_BtnTran.gameObject.SetActive(false);
            m_InfoObj.SetActive(true);
            m_ErrInfoObj.SetActive(false);
        }
        else if (mapData.IsAlreadyVerify)
        {           
            if(reasonID == needReason.ReasonID)
            {
                m_BtnTran.gameObject.SetActive(true);
                m_ErrInfoObj.SetActive(false);
                m_InfoObj.SetActive(true);
            }
            else
            {
                m_ErrInfoObj.SetActive(true);
                m_TipText.SetText("SYS1103");
                m_InfoObj.SetActive(false);
            }
        }
        else
        {
            if (reasonID.IsNull())
            {
                m_BtnTran.gameObject.SetActive(false);
            }
            else if (reasonID != errReasonID && !needReason.IsInErrIds(reasonID))
            {
                m_BtnTran.gameObject.SetActive(true);
            }
            m_ErrInfoObj.SetActive(false);
            m_InfoObj.SetActive(true);
        }

        // When no choice resolved to a reason, the SYS1004 tip panel overrides all of the above.
        if (!hasItem)
        {
            m_ErrInfoObj.SetActive(true);
            m_InfoObj.SetActive(false);
            m_TipText.SetText("SYS1004"); 
        }
        gameObject.SetActive(true);

        m_PopTran.localScale = new Vector3(0, 0, 1);
        // Over 0.5 seconds the pop grows from zero scale; until this completes, Btn_ClosePop and
        // every button that closes through it are ignored.
        m_PopTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(()=> {
            isShow = true;
            // Guide steps are checked in order and only the first unfinished one runs. Each points
            // at the first item, then a chat, then the confirm button; guide8_1 instead shows a
            // chat and a mask click.
            if (!GameDataManager.GetGuideData("guide6_1"))
            {
                Guide.Instance.InitClick(m_PopSelItems[0].transform, 60, "guide6_1",()=> {
                    GameFactory.StartChat("S6109", (str) => {
                        Guide.Instance.InitClick(m_BtnTran, 60, "guide6_2");
                    });
                });
            }
            else if (!GameDataManager.GetGuideData("guide7_1"))
            {
                Guide.Instance.InitClick(m_PopSelItems[0].transform, "guide7_1", () => {
                    GameFactory.StartChat("S6110", (str) => {
                        Guide.Instance.InitClick(m_BtnTran, "guide7_2");
                    });
                });
            }
            else if(!GameDataManager.GetGuideData("guide8_1"))
            {
                // This step is marked done before its chat starts, so it runs only once even if
                // the chat is interrupted.
                GameDataManager.SaveGuideData("guide8_1");
                GameFactory.StartChat("S6111",str=> {
                    Guide.Instance.InitClick(new Vector2(376.8552f, 0), 60, "ReasonSelPopMask", null);
                });
            }
            else if (!GameDataManager.GetGuideData("guide8_2"))
            {
                Guide.Instance.InitClick(m_PopSelItems[0].transform, 60, "guide8_2",()=> {
                    Guide.Instance.InitClick(m_BtnTran, 60, "guide8_3");
                });
            }
        });


    }

    /// <summary>
    /// The previous item is unselected first, so only one ring spins at a time.
    /// </summary>
    void ItemSelect(ReasonPopSelItem item)
    {
        if (m_SelectItem != null)
        {
            m_SelectItem.UnSelect();
        }
        if (item != null)
        {
            Reason reasonData = GameDataManager.Instance.GetMissionReasonByID(item.m_ReasonID);
            if (reasonData != null)
            {
                m_TitleName.text = LanguageManager.GetText(reasonData.NameID);
                m_DesText.text = LanguageManager.GetText(reasonData.DescribeID);
            }
            m_SelectItem = item;
            m_SelectItem.Select();
        }

        // A slot whose ID was cleared, because its reason had no record, shows the SYS1004 tip
        // instead of details.
        if (item.m_ReasonID== null)
        {
            m_ErrInfoObj.SetActive(true);
            m_InfoObj.SetActive(false);
            m_TipText.SetText("SYS1004");
        }
        else
        {
            // A choice that is the current wrong one, or that was stored as wrong before, hides
            // the button and shows the error text.
            if (m_ErrReasonID == item.m_ReasonID)
            {
                m_BtnTran.gameObject.SetActive(false);
                m_ErrText.SetActive(true);
            }
            else if (m_needReason.IsInErrIds(item.m_ReasonID))
            {
                m_BtnTran.gameObject.SetActive(false);
                m_ErrText.SetActive(true);
            }
            else
            {
                // For a choice not known to be wrong, the button shows only while the map is not
                // yet verified.
                if (!m_IsVerify)
                {
                    m_BtnTran.gameObject.SetActive(true);
                }
                else
                {
                    m_BtnTran.gameObject.SetActive(false);
                }
                m_ErrText.SetActive(false);
            }
            m_ErrInfoObj.SetActive(false);
            m_InfoObj.SetActive(true);
        }
    }
    /// <summary>
    /// The selected item, if any, is passed to the callback before closing; closing then drops the
    /// callback.
    /// </summary>
    public void Btn_SelAction()
    {
        if (OnSelAction != null)
        {
            if (m_SelectItem != null)
            {
                OnSelAction(m_SelectItem);
            }
        }
        Btn_ClosePop();
    }

    /// <summary>
    /// The analyze window opens on type 1 with its first item selected only while some mission clue
    /// is still unanalyzed. The pop closes in every case.
    /// </summary>
    public void Btn_OpenAnalyzePanel()
    {
        if (!GameDataManager.Instance.IsMissionClueAnalyzeAll())
        {
            Window_Analyze window_Analyze = Window_Analyze.OpenWindow();
            window_Analyze.OpenType(1);
            AnalyzePanel analyzePanel = Window_Analyze.OpenWindow().m_AnalyzePanel.GetComponent<AnalyzePanel>();
            analyzePanel.SetSelAnalyzeItem(0);
        }
        Btn_ClosePop();
    }

    public void Btn_GoScene()
    {
        Window_Analyze.CloseWindow_Analyze();
        Btn_ClosePop();
    }

    /// <summary>
    /// All state is reset here: the callback, the selection and the description. A later ShowSelPop
    /// starts fresh.
    /// </summary>
    public void Btn_ClosePop()
    {
        if (!isShow) return;
        SoundManager.PlayClick();
        isShow = false;
        OnSelAction = null;
        if (m_SelectItem != null)
        {
            m_SelectItem.UnSelect();
        }
        else if (!GameDataManager.GetGuideData("分析窗口关闭"))
        {
            Window_Analyze window_Analyze = WindowManager.Instance.GetWindow<Window_Analyze>(WindowName.Window_Analyze);
            Transform closeTransform = window_Analyze.transform.Find("Btn_Close");
            Guide.Instance.InitClick(closeTransform, 60, "分析窗口关闭");
        }
        m_SelectItem = null;
        gameObject.SetActive(false);
        m_DesText.text = string.Empty;
    }
}
