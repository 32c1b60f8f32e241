/*
 * Shows the current mission's bought hint pictures one at a time and sells the next hint for hint
 * points. Open works out the mission's block of tip IDs. ShowTyep then turns on one of three
 * panels: the picture pager when any tip in the block is unlocked, a first-purchase panel when one
 * can be bought, or a nothing-to-buy panel. EnterTip fills nowMisAreadyBuyTipIDs with the bought
 * IDs and picks the starting picture, and OnBtnPreTouch and OnBtnNextTouch move nowIndex through
 * that list. Stepping past the end buys the tip CheckBuy returns and appends it, and Close clears
 * the list and index so each opening rebuilds them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Window_AlreadyBuyTip : WindowBase
{
    public Image m_TipImage;

    public Image m_BtnPreImage;

    public Image m_BtnNextImage;

    public Text m_PicName;

    public Image m_MaskImage;

    /// <summary>
    /// Badge shown while a further tip can be bought; m_NextTipGold shows that tip's cost.
    /// </summary>
    public GameObject m_NextBuyImage;
    public Text m_NextTipGold;


    public Text m_TotalGoldText;
    private GameObject tipPanel;
    private GameObject firstBuyPanel;
    private GameObject m_NoCanBuyPanel;

    public Text firstCcontentText;

    public Text m_firstBuyBtnText;

    public RectTransform m_TipImageConent;

    private AspectRatioFitter m_AspectRatioFitter;

    /// <summary>
    /// Position in nowMisAreadyBuyTipIDs of the picture on screen; inside OnBtnNextTouch it can
    /// briefly equal Count, which marks the buy path.
    /// </summary>
    private int nowIndex;



    private int infoCount;


    private Vector2 initPos;


    /// <summary>
    /// Set in Open to (mission enum value + 1) * 1000; the mission's tips have IDs strictly between
    /// this and this + 1000.
    /// </summary>
    private int m_MissionId;

    /// <summary>
    /// Bought tip IDs for this mission, kept as strings in the order
    /// GameDataManager.gameTips.TipIDs lists them.
    /// </summary>
    private List<string> nowMisAreadyBuyTipIDs = new List<string>();

    void Awake()
    {
        RectTransform rectTrans = transform as RectTransform;
        initPos = rectTrans.anchoredPosition;
        initPos.y += 50;

        // Panels are found by child name, so renaming them in the prefab makes Find return null
        // and this line throw.
        tipPanel = transform.Find("TipsPanel").gameObject;
        firstBuyPanel = transform.Find("FirstBuyPanel").gameObject;
        m_NoCanBuyPanel = transform.Find("NoCanBuyPanel").gameObject;

        // All three start hidden; ShowTyep switches exactly one on each time the window opens.
        tipPanel.SetActive(false);
        firstBuyPanel.SetActive(false);
        m_NoCanBuyPanel.SetActive(false);

        // ShowImage writes this fitter's ratio, so m_TipImage must carry an AspectRatioFitter.
        m_AspectRatioFitter = m_TipImage.gameObject.GetComponent<AspectRatioFitter>();


    }



    public override void Init(WindowName Name)
    {
        base.Init(Name);

    }

    public override void Close()
    {
        base.Close();

        // Resetting here means the next Open rebuilds index and list from saved data rather than
        // from the previous session.
        nowIndex = 0;

        infoCount = 0;



        nowMisAreadyBuyTipIDs.Clear();
    }


    /// <summary>
    /// 本关是否购买过内容
    /// </summary>
    /// <returns></returns>
    private bool IsNowMissionAreadyBuyTip()
    {

        bool hasBoughtTip = false;

        List<TipsInfo> tipsTypes = GameDataManager.tipData.TipConsume;

        for (int i = 0; i < tipsTypes.Count; i++)
        {
            // Block test used throughout: with m_MissionId 3000, IDs 3001 to 3999 belong to the
            // mission, while 3000 and 4000 do not.
            float tempMissionId = tipsTypes[i].ID - m_MissionId;

            if (tempMissionId > 0 && tempMissionId < 1000)
            {
                // Stops at the first unlocked tip in the block; one is enough to show the picture
                // pager.
                if (GameDataManager.IsTipUnLock(tipsTypes[i].ID))
                {
                    hasBoughtTip = true;

                    break;
                }
            }

        }

        return hasBoughtTip;

    }

    private void ShowTyep()
    {
        // Each branch leaves exactly one of the three panels active.
        if (IsNowMissionAreadyBuyTip())
        {
            tipPanel.SetActive(true);
            firstBuyPanel.SetActive(false);
            m_NoCanBuyPanel.SetActive(false);

            EnterTip();

        }
        else
        {
            // EnterFisrtTip returns the first buyable tip in the block, or null when none can be
            // bought, which picks the nothing-to-buy panel.
            TipsInfo tipInfo = EnterFisrtTip();

            if (tipInfo == null)
            {
                m_NoCanBuyPanel.SetActive(true);
                tipPanel.SetActive(false);
                firstBuyPanel.SetActive(false);
            }
            else
            {
                m_NoCanBuyPanel.SetActive(false);
                tipPanel.SetActive(false);
                firstBuyPanel.SetActive(true);
            }
        }

    }

    private void EnterTip()
    {

        // Hidden first; each branch below turns it back on only when CheckBuy finds a tip.
        m_NextBuyImage.SetActive(false);



        infoCount = 0;
        nowMisAreadyBuyTipIDs.Clear();
        List<TipsInfo> tipsTypes = GameDataManager.tipData.TipConsume;

        // Collects every saved tip ID in this mission's block, keeping saved order, so list index
        // matches paging order.
        foreach (int id in GameDataManager.gameTips.TipIDs)
		{
            float tempMissionId = id - m_MissionId;
            if (tempMissionId > 0 && tempMissionId < 1000)
            {
                nowMisAreadyBuyTipIDs.Add(id.ToString());
            }
		}



        // With nothing bought there is nothing to page through, so the window closes.
        if (nowMisAreadyBuyTipIDs.Count > 0)
        {
            // With one bought picture it is shown, and the buy badge appears when CheckBuy finds
            // another tip.
            if (nowMisAreadyBuyTipIDs.Count == 1)
            {
                //最后一个
                m_BtnPreImage.gameObject.SetActive(false);
                m_BtnNextImage.gameObject.SetActive(true);

                ShowLastImage();

                // When the single tip's check passes and nothing more can be bought, the
                // nothing-to-buy panel is raised over the picture.
                if (IsCheckOk(nowMisAreadyBuyTipIDs[0]))
                {
                    //当前条件都满足
                    TipsInfo buyTip = CheckBuy();
                    if (buyTip != null)
                    {
                        m_NextBuyImage.SetActive(true);

                        m_NextTipGold.text = buyTip.useGold.ToString();
                    }
                    else
                    {
                        //隐藏下一张按钮，显示payBtn，payBtn和可购买金额

                        m_BtnPreImage.gameObject.SetActive(true);
                        m_BtnNextImage.gameObject.SetActive(false);
                        m_NoCanBuyPanel.SetActive(true);
                        firstBuyPanel.SetActive(false);
                    }


                }
                else
                {

                    TipsInfo buyTip = CheckBuy();
                    if (buyTip != null)
                    {
                        m_NextBuyImage.SetActive(true);

                        m_NextTipGold.text = buyTip.useGold.ToString();
                    }

                }
            }
            else
            {
                // With several pictures the pager opens on the first bought tip whose IsCheckOk is
                // false, rather than on the newest.
                m_BtnPreImage.gameObject.SetActive(false);  

                int index = -1;
                for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
                {
                    int tempId = -1;
                    // A failed parse leaves tempId at 0, which the tempId > 0 test below then
                    // skips.
                    int.TryParse(nowMisAreadyBuyTipIDs[i], out tempId);

                    if (IsCheckOk(tempId)==false)
                    {

                        if (tempId>0)
                        {
                            ShowImageById(tempId);

                            index = i;

                            break;
                        }

                    }

                }
                    
                // Example: IDs [3001, 3002, 3003] with only 3002 failing IsCheckOk gives index 1,
                // which turns on both arrows and leaves the badge hidden.
                if (index > -1)
                {

                    // The chosen tip is the newest one, so this is where buying the next tip is
                    // offered.
                    if ((index + 1) == nowMisAreadyBuyTipIDs.Count)
                    {
                        m_NextBuyImage.SetActive(false);
                        //提示到最后一张时，判断是否购买
                        TipsInfo buyTip = CheckBuy();
                        if (buyTip != null)
                        {
                            m_NextBuyImage.SetActive(true);

                            m_NextTipGold.text = buyTip.useGold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
                        }

                        //判断是否是仅有一组图片
                        if (nowMisAreadyBuyTipIDs.Count == 1)
                        {
                            //最后一个
                            m_BtnPreImage.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_BtnPreImage.gameObject.SetActive(true);

                        }

                        ShowLastImage();
                    }
                    else
                    {
                        if (index==0)
                        {
                            m_BtnPreImage.gameObject.SetActive(false);
                        
                            if ((index + 1) == nowMisAreadyBuyTipIDs.Count)
                            {
                                //提示到最后一张时，判断是否购买
                                TipsInfo buyTip = CheckBuy();
                                if (buyTip != null)
                                {
                                    m_NextBuyImage.SetActive(true);

                                    m_NextTipGold.text = buyTip.useGold.ToString();
                                    
                                    m_BtnNextImage.gameObject.SetActive(true);

                                }
                                else
                                {
                                    //隐藏下一张按钮，显示payBtn，payBtn和可购买金额
                                    m_BtnNextImage.gameObject.SetActive(false);
                                    m_NoCanBuyPanel.SetActive(true);
                                    firstBuyPanel.SetActive(false);

                                }
                            }
                        }
                        else
                        {
                            m_BtnPreImage.gameObject.SetActive(true);

                        }
                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                }
                else
                {

                    // No bought tip fails IsCheckOk, so the newest picture is shown and either the
                    // buy badge or the nothing-to-buy panel follows.
                    ShowLastImage();
                    m_BtnPreImage.gameObject.SetActive(true);
                    //提示到最后一张时，判断是否购买
                    TipsInfo buyTip = CheckBuy();
                    m_BtnNextImage.gameObject.SetActive(true);
                    if (buyTip != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = buyTip.useGold.ToString();

                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        //隐藏下一张按钮，显示payBtn，payBtn和可购买金额
                        m_BtnNextImage.gameObject.SetActive(false);
                        m_NoCanBuyPanel.SetActive(true);
                        firstBuyPanel.SetActive(false);

                    }
     
                    
                }
            }

            RefreshToalGold();
        }
        else
        {
            Close();
        }




    }

    /// <summary>
    /// True when index points at the newest bought picture.
    /// </summary>
    private bool isShowLast(int index)
    {
        if ((index + 1) == nowMisAreadyBuyTipIDs.Count)
        {
            return true;
        }
        return false;
    }

    public override void Open()
    {
        base.Open();
        // Same block formula as EnterFisrtTip; m_MissionId must be set before ShowTyep, because
        // every block test reads it.
        int missionName = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        m_MissionId = missionName * 1000;

        ShowTyep();

    }

    /// <summary>
    /// 展示最后一张图
    /// </summary>
    public void ShowLastImage()
    {
        // On an empty list this gives -1, which ShowImage ignores.
        nowIndex = nowMisAreadyBuyTipIDs.Count - 1;

        ShowImage(nowIndex);

        Color mColor = m_MaskImage.color;
        // Sets the mask to about 39% opacity (100 of 255), leaving RGB unchanged.
        mColor.a = 100f / 255f;
        m_MaskImage.color = mColor;
    }

    /// <summary>
    /// 展示刚解锁的图
    /// </summary>
    /// <param name="ID">I.</param>
    public void NowUnlockImage(int ID)
    {
        // Called from OnBtnNextTouch after nowIndex has moved past the end, so Insert appends.
        // Example: two pictures with nowIndex at 2 puts the new ID at index 2 and shows it.
        nowMisAreadyBuyTipIDs.Insert(nowIndex, ID.ToString());


        ShowImage(nowIndex);

        if (nowMisAreadyBuyTipIDs.Count > 0)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// 展示图片
    /// </summary>
    /// <param name="index">Index.</param>
    private void ShowImage(int index)
    {
        // Out-of-range or empty-list calls change nothing on screen.
        if (nowMisAreadyBuyTipIDs.Count > 0 && index > -1 && index < nowMisAreadyBuyTipIDs.Count)
        {
            string id = nowMisAreadyBuyTipIDs[index];

            // int.Parse throws on a non-numeric entry; entries come from int.ToString, so they
            // parse.
            TipsInfo tipInfo = GameDataManager.tipData.GetTipInfoByID(int.Parse(id));

            Sprite tip = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, tipInfo.picName);
            m_TipImage.sprite = tip;

            // Keeps the picture's proportions, e.g. an 800x600 texture rect gives 1.333.
            m_AspectRatioFitter.aspectRatio = tip.textureRect.width / tip.textureRect.height;
            
            // Puts the picture content back at its origin so each new picture starts unshifted.
            m_TipImageConent.anchoredPosition = Vector2.zero;


            // Debug builds label the picture with its tip ID; otherwise the label is cleared.
            if (GameDataManager.IsDebugTest)
            {
                m_PicName.text = id;
            }
            else
            {
                m_PicName.text = string.Empty;
            }
            
        }

    }

    private void ShowImageById(int id)
    {

        // Matches on the ID's string form and also moves nowIndex; when nothing matches, both
        // picture and index stay as they were.
        for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
        {
            if (nowMisAreadyBuyTipIDs[i].Equals(id.ToString()))
            {
                ShowImage(i);
                nowIndex = i;

                break;
            }
        }

    }


    public void OnBtnPreTouch()
    {
        SoundManager.PlayClick();

        // While the nothing-to-buy panel is up, the first press only hides it and keeps the
        // current picture.
        if (m_NoCanBuyPanel.activeInHierarchy)
        {
            if (nowIndex <= 0)
            {
                m_BtnPreImage.gameObject.SetActive(false);
                m_BtnNextImage.gameObject.SetActive(true);
            }


            m_NoCanBuyPanel.SetActive(false);


        }
        else
        {
            // Steps back one picture; reaching index 0 hides the Previous arrow, and the badge
            // goes off because the newest picture is no longer shown.
            nowIndex--;

            if (nowIndex >= 0)
            {
                m_BtnNextImage.gameObject.SetActive(true);

                ShowImage(nowIndex);

                if (nowIndex == 0)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                }

                m_NextBuyImage.SetActive(false);
            }

            m_NoCanBuyPanel.SetActive(false);
        }



    }

    public void OnBtnNextTouch()
    {
        SoundManager.PlayClick();

        // The index moves first; if it lands past the end, the else branch treats the press as a
        // purchase.
        nowIndex++;

        if (nowMisAreadyBuyTipIDs.Count>1)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }


        bool gotoNext = false;
        if (nowIndex < nowMisAreadyBuyTipIDs.Count)
        {
            ShowImage(nowIndex);

            gotoNext = true;
        }


        if (gotoNext)
        {
            // Arriving on the newest picture shows the cost of the next buyable tip, if any.
            if ((nowIndex + 1) >= nowMisAreadyBuyTipIDs.Count)
            {
                //提示到最后一张时，判断是否购买
                TipsInfo buyTip = CheckBuy();
                if (buyTip != null)
                {
                    m_NextBuyImage.SetActive(true);

                    m_NextTipGold.text = buyTip.useGold.ToString();

                    m_BtnNextImage.gameObject.SetActive(true);

                }
                else
                {
                    m_NextBuyImage.SetActive(false);

                }
            }
            else
            {
                Debug.Log("===========OnBtnNextTouch===========1");
            }
        }
        else
        {
            // Past the end: buy the next tip if one exists, otherwise fall back to the
            // nothing-to-buy panel.
            TipsInfo buyTip = CheckBuy();
            if (buyTip != null)
            {

                // The cost (useGold) is compared against TipNum, the hint-point balance, so too
                // few points opens Window_CW and closes this window.
                if (GameDataManager.TipNum < buyTip.useGold)
                {
                    Window_CW.OpenWindow().ShowTipNumNotEnough();
                    Close();
                }
                else
                {
                    // Points are deducted before the unlock is saved and the picture appended.
                    int consume_num = buyTip.useGold;
                    int oldTipNum = GameDataManager.TipNum;
                    GameDataManager.TipNum = oldTipNum - consume_num;
                    GameAnalysis.OnUse("查看提示_" + buyTip.ID, consume_num);

                    //解锁一组sprite
                    buyTip.unlock = true;

                    //保存解锁信息
                    SaveTipData(buyTip.ID);

                    //展示刚解锁的图
                    NowUnlockImage(buyTip.ID);

                    RefreshToalGold();


                    // Checked again after the purchase so the badge shows the following tip's
                    // cost, or is cleared when none remain.
                    TipsInfo nextTipInfo = CheckBuy();

                    if (nextTipInfo != null)
                    {
                        m_NextBuyImage.SetActive(true);

                        m_NextTipGold.text = nextTipInfo.useGold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);

                    }
                    else
                    {
                        m_NextBuyImage.SetActive(false);
                        m_NextTipGold.text = string.Empty;
                    }
                }
           }
            else
            {
                // Undoes the increment so nowIndex points back at the newest picture.
                nowIndex--;
                //没有可购买的，打开支付界面
                m_BtnNextImage.gameObject.SetActive(false);
                m_NoCanBuyPanel.SetActive(true);
                firstBuyPanel.SetActive(false);

                m_BtnPreImage.gameObject.SetActive(true);

            }

        }


    }
    /// <summary>
    /// 检查是否可以购买,不可购买就返回null
    /// </summary>
    /// <returns>The buy.</returns>
    private TipsInfo CheckBuy()
    {
        // Returns the first tip in TipConsume order that is in this mission's block, passes
        // IsCanBuy and is not unlocked yet. Returns null when there is none or the list is null.
        TipsInfo buyTips=null;
        List<TipsInfo> tipsTypes = GameDataManager.tipData.TipConsume;

        if (tipsTypes != null)
        {
            for (int i = 0; i < tipsTypes.Count; i++)
            {
                float tempMissionId = tipsTypes[i].ID - m_MissionId;

                if (tempMissionId > 0 && tempMissionId < 1000)
                {
                    if (IsCanBuy(tipsTypes[i].ID))
                    {
                        if (!GameDataManager.IsTipUnLock(tipsTypes[i].ID))
                        {
                            buyTips = tipsTypes[i];

                            break;
                        }
                    }
                }


            }
        }

        return buyTips;

    }

    private bool IsCheckOk(int id)
    {
        // Returns true when every comma-separated condition key reports true from
        // GetOperationData, and also whenever the inScene key reports false. So false means the
        // scene key is met and some condition is still open, the same state IsCanBuy requires.
        TipsInfo checkInfo = GameDataManager.tipData.GetTipInfoByID(id);

        string condition = checkInfo.condition;

        string[] dealType = condition.Split(',');

        bool pass = true;

        for (int j = 0; j < dealType.Length; j++)
        {
            if (!GameDataManager.GetOperationData(dealType[j]))
            {
                pass = false;
            }
        }



        if (!GameDataManager.GetOperationData(checkInfo.inScene))
        {
            pass = true;
        }

        return pass;
    }


    private bool IsCheckOk(string id)
    {
        int tipId = -1;
        int.TryParse(nowMisAreadyBuyTipIDs[0], out tipId);

        return IsCheckOk(tipId);
    }


    /// <summary>
    /// 是否可买
    /// </summary>
    /// <returns><c>true</c>, if can buy was ised, <c>false</c> otherwise.</returns>
    /// <param name="ID">I.</param>
    private bool IsCanBuy(int ID)
    {
        // A tip is buyable only when at least one of its condition keys is still unmet and its
        // inScene key is met. Example: condition "a,b" with a met, b unmet and inScene met gives
        // true, while both met gives false.
        bool isOk = true;

        TipsInfo tipsInfo = GameDataManager.tipData.GetTipInfoByID(ID);


        string condition = tipsInfo.condition;

        string[] dealType = condition.Split(',');

        bool hasUnmetCondition = false;

        for (int i = 0; i < dealType.Length; i++)
        {
            if (!GameDataManager.GetOperationData(dealType[i]))
            {
                hasUnmetCondition = true;

                break;
            }
        }

        if (!hasUnmetCondition)
        {
            isOk = false;
        }

        if (!GameDataManager.GetOperationData(tipsInfo.inScene))
        {
            isOk = false;
        }

        return isOk;

    }



    private void SaveTipData(int ID)
    {
        // Persisting is left to GameDataManager.AddUnLockTip; this window keeps only the in-memory
        // list.
        GameDataManager.AddUnLockTip(ID);

    }

    private void RefreshToalGold()
    {


    }

    public void Btn_GoStore()
    {
        SoundManager.PlayClick();
        // The store opens first, then this window closes.
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
 
        Close();
    }

    public void Btn_FirstPanelClose()
    {
        SoundManager.PlayClick();

        Close();
    }

    public void Btn_FirstPanelBuyTip()
    {
        // Only a quick check for at least one point; OnBtnBuyPuzzles compares against the tip's
        // real cost.
        if (GameDataManager.TipNum < 1)
        {
            Window_CW.OpenWindow().ShowTipNumNotEnough();
            Close();
        }
        else
        {
            OnBtnBuyPuzzles();
        }
    }

    private TipsInfo EnterFisrtTip()
    {
        TipsInfo tipInfo = null;

        // Recomputes the mission block itself, so it does not depend on m_MissionId having been
        // set.
        int missionName = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        missionName *= 1000;

        TipData tipData = GameDataManager.tipData;
        if (tipData != null)
        {
            List<TipsInfo> tipsTypes = tipData.TipConsume;
            // Unlike CheckBuy it does not skip unlocked tips; it takes the first tip in the block
            // that passes IsCanBuy.
            for (int i = 0; i < tipsTypes.Count; i++)
            {
                float tempMissionId = tipsTypes[i].ID - missionName;

                if (tempMissionId > 0 && tempMissionId < 1000)
                {
                    if (IsCanBuy(tipsTypes[i].ID))
                    {

                        tipInfo = tipsTypes[i];

                        break;

                    }
                }
            }
        }

        return tipInfo;
    }


    public void OnBtnBuyPuzzles()
    {

        SoundManager.PlayClick();

        TipsInfo buyTip = EnterFisrtTip();

        if (buyTip != null)
        {
            int consume_num = buyTip.useGold;
            // The purchase goes ahead only when the balance covers the full cost; otherwise
            // Window_CW opens and this window closes.
            if (GameDataManager.TipNum >= consume_num)
            {
					int oldTipNum = GameDataManager.TipNum;
					GameDataManager.TipNum = oldTipNum - consume_num;
					GameAnalysis.OnUse("查看提示_" + buyTip.ID, consume_num);
					
					
                SaveTipData(buyTip.ID);

                // Runs the panel choice again on the updated data, which normally moves from the
                // first-purchase panel to the picture pager.
                ShowTyep();


            }
            else
            {
                //关掉本界面，打开支付界面
                Window_CW mWindow_CW = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                mWindow_CW.ShowGoldNotEnough();
                Close();
            }
        }
        else
        {
            // Only the nothing-to-buy panel is switched on here; the other panels keep their
            // state.
            m_NoCanBuyPanel.SetActive(true);
        }

    }

    public void Btn_GoClue()
    {
        

        // When every clue is already analyzed, a floating message appears and this window stays
        // open.
        if( GameDataManager.Instance.IsMissionClueAnalyzeAll() )
        {
            UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("SYS1111"));
            return;
        }

        Window_Analyze.OpenWindow().OpenTypeShowGuide(1, 1);

        // Closing through Btn_FirstPanelClose also plays the click sound.
        Btn_FirstPanelClose();
    }

    public void Btn_GoGuess()
    {

        // When every guess is already verified, the message is shown instead and nothing else
        // opens.
        if( GameDataManager.Instance.IsMissionGuessAllVerify() )
        {
            UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("SYS1112"));
            return;
        }

        Window_Analyze.OpenWindow().OpenTypeShowGuide(2, 1);

        Btn_FirstPanelClose();
    }
    //关闭用例相关推理界面
    public void Btn_GoCloseCase()
    {
        // Unlike the clue and guess buttons, this opens Window_Analyze with no completion check.
        Window_Analyze.OpenWindow().OpenTypeShowGuide(2, 2);

        Btn_FirstPanelClose();
    }
   

    /// <summary>
    /// Opens, or reuses, this window through WindowManager and returns it for chaining.
    /// </summary>
    public static Window_AlreadyBuyTip OpenWindow()
    {

        return WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
    }

    /// <summary>
    /// Returns the window WindowManager holds under this name without opening it.
    /// </summary>
    public static Window_AlreadyBuyTip GetWindow()
    {
        return WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
    }


}
