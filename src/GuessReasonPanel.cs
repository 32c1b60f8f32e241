/*
 * Shows one guess's reason map with its name, description, icon and verify HP cost, and lets the
 * player spend HP to verify it. Open loads the map prefab named by the guess ID from an asset
 * bundle, reusing the current map when the ID matches, links the map back to this panel and opens
 * it. ShowReasonInfo and the action-button setters let the header and verify state change
 * afterward. A red icon tracks whether any mission guess is still new and is refreshed on
 * RefreshRedIcon broadcasts. Closing hides the panel and then invokes OnCloseCallBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuessReasonPanel : MonoBehaviour
{
    /// <summary>
    /// Null until the first Open; UpdateMap and Btn_Verify dereference it.
    /// </summary>
    [HideInInspector]
    public GuessReasonMap m_GuessReasonMap;
    public ReasonSelPop m_ReasonSelPop;

    public Image m_IconImage;
    public Text m_NameText;
    public Text m_DesText;

    public Text m_BtnText;      //核实按钮内的文本:核实
    public Text m_HPText;       //核实会消耗的HP值

    public GameObject m_ActionBtnObj;   //核实按钮
    public Image m_VerifyScuImage;      //核实成功显示的图片

    public Image m_RedIcon;

    private GuessDataInfo m_GuessInfo;

    private int GuessHp = 5;

    /// <summary>
    /// Invoked after the panel hides, so the listener can show its own panel.
    /// </summary>
    public Action OnCloseCallBack;

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy so no broadcast reaches a destroyed panel.
        NotificationCenter.Instance.addObserver(OnNotify, this, NotificationName.RefreshRedIcon);
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    void Start()
    {
        OnNotify(null);
    }

    /// <summary>
    /// The red icon shows if any mission guess is still flagged new; the scan stops at the first
    /// one.
    /// </summary>
    void OnNotify(object obj)
    {
        bool isShowRed = false;
        List<GuessDataInfo> guessInfos = GameDataManager.Instance.GetMissionGuess();
        foreach (GuessDataInfo temp in guessInfos)
        {
            if (temp.isNew)
            {
                isShowRed = true;
                break;
            }
        }

        if (isShowRed)
        {
            ExtendClass.SetActive(m_RedIcon, true);
        }
        else
        {
            ExtendClass.SetActive(m_RedIcon, false);
        }
    }

    public void Open(GuessDataInfo dataInfo)
    {
        gameObject.SetActive(true);

        m_GuessInfo = dataInfo;

        //===============显示核实值
        GuessDataInfo csginfo = GameDataManager.Instance.GetGuessDataInfo(dataInfo.GuessID);
        // The cost comes from the stored guess data looked up by ID, the same source Btn_Verify
        // parses.
        m_HPText.text = csginfo.VerificationHp;
        //===============显示核实值


        if (m_GuessReasonMap == null)
        {
            // The prefab's asset name is the guess ID; the new map is parented here and shifted
            // 100 units left.
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, dataInfo.GuessID);
            GameObject newobj = UnityEngine.Object.Instantiate(prefab, transform);
            RectTransform newobjRtrans = newobj.transform as RectTransform;
            if (newobjRtrans != null)
            {
                newobjRtrans.anchoredPosition = new Vector2(-100f, 0f);
            }
            m_GuessReasonMap = newobj.GetComponent<GuessReasonMap>();
        }
        else
        {
            // The same guess keeps its map instance; a different guess destroys it and builds a
            // new one.
            if (dataInfo.GuessID != m_GuessReasonMap.m_GuessInfo.GuessID)
            {
                //判断如果前面的猜想和现在的猜想不同,则销毁前猜想,创建新的猜想map
                UnityEngine.Object.Destroy(m_GuessReasonMap.gameObject);

                GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, dataInfo.GuessID);
                GameObject newobj = UnityEngine.Object.Instantiate(prefab, transform);
                RectTransform newobjRtrans = newobj.transform as RectTransform;
                if (newobjRtrans != null)
                {
                    newobjRtrans.anchoredPosition = new Vector2(-100f, 0f);
                }
                m_GuessReasonMap = newobj.GetComponent<GuessReasonMap>();
            }
        }

        // The back-reference is set on every open, including reused maps.
        m_GuessReasonMap.m_GuessReasonPanel = this;
        m_GuessReasonMap.Open(dataInfo, m_ReasonSelPop);

        ShowGuessInfo();
    }
    public void ShowGuessInfo()
    {
        m_NameText.text = LanguageManager.GetText(m_GuessInfo.GuessName);
        m_DesText.text = LanguageManager.GetText(m_GuessInfo.GuessDescription);

        GameFactory.ChangeImageSprite(m_IconImage, m_GuessInfo.GuessID);
    }

    public void ShowReasonInfo(string reasonID)
    {
        Reason temp = GameDataManager.Instance.GetReasonById(reasonID);
        if (temp != null)
        {
            m_NameText.text = LanguageManager.GetText(temp.NameID);
            m_DesText.text = LanguageManager.GetText(temp.DescribeID);

            // The sprite name is the reason ID without its first character, so "X12" loads sprite
            // "12".
            string id = reasonID.Remove(0, 1);
            GameFactory.ChangeImageSprite(m_IconImage, id);
        }
    }

    /// <summary>
    /// Shown button hides the success image; hidden button shows it, optionally shrinking it from
    /// 350x350 to 148x140 over 0.5s.
    /// </summary>
    public void SetActionBtnActive(bool active, bool showAnim)
    {
        m_ActionBtnObj.SetActive(active);
        if (active)
        {
            m_VerifyScuImage.gameObject.SetActive(false);
        }
        else
        {
            m_VerifyScuImage.gameObject.SetActive(true);
            if (showAnim)
            {
                m_VerifyScuImage.rectTransform.sizeDelta = new Vector2(350, 350);
                m_VerifyScuImage.rectTransform.DOSizeDelta(new Vector2(148, 140), 0.5f, false).SetAutoKill(true).SetEase(Ease.InBack);
            }
        }
    }

    //核实按钮是否为可点击状态
    public void SetActionBtnEnabled(bool enabled)
    {
        if (enabled)
        {
            m_ActionBtnObj.GetComponent<Button>().interactable = true;
        }
        else
        {
            m_ActionBtnObj.GetComponent<Button>().interactable = false;
        }

        // The success image is hidden whether the button is enabled or not.
        m_VerifyScuImage.gameObject.SetActive(false);
    }

    public void Btn_Verify()
    {
        SoundManager.PlayClick();

        GuessDataInfo csginfo = GameDataManager.Instance.GetGuessDataInfo(m_GuessInfo.GuessID);
        // HP is deducted before Verify runs; with too little HP nothing is spent and the map is
        // untouched.
        int csgHp = int.Parse(csginfo.VerificationHp);
        if (GameDataManager.HP < csgHp)
        {
            Window_CW.OpenWindow().ShowHpNotEnough();
            return;
        }
        else
        {
            GameDataManager.HP -= csgHp;
        }
        GameAnalysis.StartVerify(m_GuessInfo.GuessID);

        m_GuessReasonMap.Verify();
    }

    public void UpdateMap()
    {
        m_GuessReasonMap.UpdateMap();
    }

    public void Btn_Help()
    {
        SoundManager.PlayClick();

        Window_UnLockTip.OpenWindow().ShowVerifyTip();
    }

    public void Btn_Close()
    {
        SoundManager.PlayClick();

        // Hidden before the callback so the callback can re-show the guess panel.
        gameObject.SetActive(false);

        if (OnCloseCallBack != null)
        {
            OnCloseCallBack();
        }
    }
}
