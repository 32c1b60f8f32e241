/*
 * Drives the title screen. The intro fades a black overlay, drives the car in, widens the star
 * background and fades in the buttons, alongside a looping title flicker and a traffic light that
 * swaps every five seconds. Start picks title sprites from GameDataManager.Language and applies
 * purchase IDs queued in IAPManager's buyRetStack. The start button checks reachability and,
 * except for GoogleAndIos builds, waits for GameManager's server time, polling it in Update and
 * offering a retry dialog every ten seconds. StartGame then checks a time limit, loads the last
 * mission and destroys this window. Debug buttons, unlocked by repeated taps, reset purchases or
 * wipe saved files.
 */
using System;
using DG.Tweening;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Image m_SoundImage;
    public RectTransform m_BgTrans;
    public Sprite[] m_SoundSprites;

    public RectTransform m_StartImage;
    public Image m_NameImage;
    public Image m_CarImage;
    public CanvasGroup m_BtnGroup;
    public Image m_FloatingImage;

    public Image m_RedLightImg;
    public Image m_GreenLightImg;
    /// <summary>
    /// Decides which light the next ShowTrafficLight call shows. Starting at true means red is
    /// shown first.
    /// </summary>
    private bool TrafficLightShow = true;

    public Image m_GameNameImg;
    public Image m_GameNameImg2;
    public Image m_StartImg;
    public Image m_Loadicon;
    public Text m_DebugText;
    public GameObject m_Restore;
    public GameObject m_GiftBtn;

    public GameObject m_DebugBtn;
   

    /// <summary>
    /// Set while waiting for server time. Update polls it every frame and calls StartGame once the
    /// time arrives, clearing it first so StartGame runs only once.
    /// </summary>
    private Boolean m_WaitHttp;
    /// <summary>
    /// Loading spinner tween. It is created once and kept alive with SetAutoKill(false) so that
    /// later ShowLoading calls find it already built.
    /// </summary>
    Tweener tweener;
    Sequence nameSequence;
    
    void Awake()
    {
        // Starts fully opaque black (alpha 255), so Start's 0.7 second fade reveals the scene.
        m_FloatingImage.color = Tools.GetColor(0,0,0,255);
        
        UIRoot.Instance.m_SonwCanvas.gameObject.SetActive(true);
        
    }

    void Start ()
    {
        // Collapses the star image to zero width. ShowStartImage later grows it back to 1386.
        Rect sourceR = m_StartImage.rect;
        sourceR.width = 0;
        m_StartImage.sizeDelta = sourceR.size;

        // Keeps the buttons invisible until the star background finishes growing.
        m_BtnGroup.alpha = 0;

        // An endless sequence of zero-duration fades, so each Insert is an instant jump at that
        // time. The name image blinks three times between 2.0 and 2.7 s and three times between
        // 4.5 and 5.7 s, and the loop restarts after its last step at 5.7 s.
        (nameSequence = DOTween.Sequence()).SetLoops(-1)
            .Insert(2f,m_NameImage.DOFade(0,0))
            .Insert(2.1f,m_NameImage.DOFade(1,0))
            .Insert(2.4f,m_NameImage.DOFade(0,0))
            .Insert(2.5f,m_NameImage.DOFade(1,0))
            .Insert(2.6f,m_NameImage.DOFade(0,0))
            .Insert(2.7f,m_NameImage.DOFade(1,0))
            .Insert(4.5f,m_NameImage.DOFade(0,0))
            .Insert(4.9f,m_NameImage.DOFade(1,0))
            .Insert(5.4f,m_NameImage.DOFade(0,0))
            .Insert(5.5f,m_NameImage.DOFade(1,0))
            .Insert(5.6f,m_NameImage.DOFade(0,0))
            .Insert(5.7f,m_NameImage.DOFade(1,0))
            .PlayForward();
        
        
        // Intro chain: the overlay fades out over 0.7 s, the stop-car sound plays, the car slides
        // to x 475 in 0.5 s, and then ShowStartImage widens the background and fades in the
        // buttons.
        m_FloatingImage.DOFade(0, 0.7f).SetAutoKill().SetEase(Ease.Linear).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.stopcar_e);
            m_CarImage.rectTransform.DOAnchorPosX(475, 0.5f).SetEase(Ease.OutExpo).OnComplete(ShowStartImage);
        });
        
        ShowTrafficLight();
        // Language 1 uses the _cn sprites and 6 uses the _jp title and title light with the _en
        // button. Any other value uses the _en set.
        if(GameDataManager.Language==GameLanguageType.CN)
        {
            GameFactory.ChangeImageSprite(m_GameNameImg,"start_title_cn");
            GameFactory.ChangeImageSprite(m_GameNameImg2,"start_titlelight_cn");
            GameFactory.ChangeImageSprite(m_StartImg,"start_btn_cn");
        }
        else if (GameDataManager.Language==GameLanguageType.JP)
        {
            GameFactory.ChangeImageSprite(m_GameNameImg,"start_title_jp");
            GameFactory.ChangeImageSprite(m_GameNameImg2,"start_titlelight_jp");
            GameFactory.ChangeImageSprite(m_StartImg,"start_btn_en");
        }
        else
        {
            GameFactory.ChangeImageSprite(m_GameNameImg,"start_title_en");
            GameFactory.ChangeImageSprite(m_GameNameImg2,"start_titlelight_en");
            GameFactory.ChangeImageSprite(m_StartImg,"start_btn_en");
        }
            
        
        // The logo transition window is removed only once this screen is set up. DestroyWindow
        // just logs a warning if that window was never opened.
        WindowManager.Instance.DestroyWindow(WindowName.LogoTransition);

        //设置用户数据
        GameAnalysis.SetAccount();
        GameAnalysis.SetUserLevel(1);
        
        // For every IAP type except AiBei, the gift button is hidden and queued purchase IDs are
        // applied. ID 11 sets HP and ID 4 sets TipNum to 999999, each saving a flag and raising a
        // refresh notification. Any other ID is popped and dropped.
        if (NorvarioSDK.Instance.m_IAPtype != IAPTYPE.AiBei)
        {
            m_GiftBtn.SetActive(false);

            // The count is read before popping because Pop shrinks the stack. Each pass takes one
            // entry, so the stack ends empty.
            int count = IAPManager.Instance.buyRetStack.Count;
            for (int i = 0; i < count; i++)
            {
                int id = IAPManager.Instance.buyRetStack.Pop();
                if(id == 11)
                {
                    GameDataManager.HP = 999999;//无线
                    GameDataManager.SaveSetting("BuyAllHP", "1");
                    NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshHP);
                }
                else if (id == 4)
                {
                    GameDataManager.TipNum = 999999;
                    GameDataManager.SaveSetting("BuyAllTip", "1");
                    NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshTipNum);
                }
            }
        }
    }

    //星星背景
    void ShowStartImage()
    {
        SoundManager.Instance.PlayBGMAsync(SoundName.Home_s, true);
        Rect sourceR = m_StartImage.rect;
        // 1386 is the full width; the tween grows the image from the zero width set in Start.
        sourceR.width = 1386;
        m_StartImage.DOSizeDelta(sourceR.size, 0.5f).SetAutoKill().OnComplete(() =>
        {
            m_BtnGroup.DOFade(1, 0.5f);
        });
    }

    //红绿灯
    void ShowTrafficLight()
    {
        m_GreenLightImg.SetActive(!TrafficLightShow);
        m_RedLightImg.SetActive(TrafficLightShow);

        TrafficLightShow = !TrafficLightShow;
        // Reschedules itself every 5 seconds through Invoke for the life of the component,
        // alternating red and green.
        Invoke("ShowTrafficLight",5);
    }

    public override void Init(WindowName Name)
    {
        base.Init(Name);
    }

    public void Btn_Start()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        NetWorkCheck();
    }

    public void StartGame()
    {
        // Every build except GoogleAndIos blocks play once server time passes timeLimitEnd, unless
        // debug mode is on. NetWorkCheck only reaches this call for those builds after server time
        // is known.
        if(NorvarioSDK.Instance.m_IAPtype != IAPTYPE.GoogleAndIos){
            var serverVerTime = GameDataManager.ServerTime;
            long timeLimitEnd = 1548604800;

            // The difference is negative only when server time is past the limit, so a server time
            // exactly equal to timeLimitEnd still lets play continue.
            if (timeLimitEnd - serverVerTime < 0)
            {
                if (!GameDataManager.IsDebugTest)
                {
                    Window_TimeEnd.OpenWindow();
                    return;
                }
                
            }
        }
        
        GameAnalysis.ConnectOK();

        // Undoes the loading state set by ShowLoading: the overlay stops catching taps and the
        // spinner is hidden and its tween paused.
        m_FloatingImage.raycastTarget = false;
        m_Loadicon.SetActive(false);
        m_Loadicon.transform.DOPause();

        UIRoot.Instance.m_SonwCanvas.gameObject.SetActive(false);

        // The car backs out to x 320 over 0.5 s while InitPanel takes over the screen.
        m_CarImage.rectTransform.DOAnchorPosX(320, 0.5f).SetEase(Ease.InExpo).OnComplete(() =>
        {
        });

        // Mission data for LastMission is initialised before ShowPanel. The callback then sets the
        // masks and destroys this window.
        GameDataManager.InitMissinData(GameDataManager.LastMission);
        InitPanel.Instance.ShowPanel(() =>
        {
            // m_IsShowAllImage turns the UI rect masks off and otherwise turns them on. The game
            // mask separately stays on until IsNarrativeOk is true.
            if (UIRoot.Instance.m_IsShowAllImage)
            {
                UIRoot.Instance.SetUIRectMask2DEnabled(false);
            }
            else
            {
                UIRoot.Instance.SetUIRectMask2DEnabled(true);
            }

            if (!GameDataManager.IsNarrativeOk)
                UIRoot.Instance.m_GameRectMask2D.enabled = true;
            else
                UIRoot.Instance.m_GameRectMask2D.enabled = false;
            
            // Destroying this window drops the cached instance, so a later OpenWindow builds a new
            // title screen.
            WindowManager.Instance.DestroyWindow(WindowName.Window_Start);
        });
    }

    public void Btn_SoundClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Sprite index 1 shows sound off and index 0 shows sound on. The saved flag and the
        // background music change together with the sprite.
        if (GameDataManager.IsOpenSound)
        {
            m_SoundImage.sprite = m_SoundSprites[1];
            GameDataManager.IsOpenSound = false;
            SoundManager.Instance.PauseBGM();
        }
        else
        {
            m_SoundImage.sprite = m_SoundSprites[0];
            GameDataManager.IsOpenSound = true;
            SoundManager.Instance.PlayBGM();
        }
    }

    public void Btn_Shop()
    {
        // The store opens on page 2.
        Window_Store.OpenWindow().OpenType(2); //指定页
    }

    public void Btn_Gift()
    {
        Window_GiftKey.OpenWindow();
    }

    //打开商店
    public void Btn_Link()
    {
        SoundManager.PlayClick();
        Window_Link.OpenWindow();
    }

    //打开其它游戏
    public void Btn_MoreGame()
    {
        SoundManager.PlayClick();
        Window_MoreGame.OpenWindow();
    }

    void NetWorkCheck()
    {

        // There are three outcomes. With no connection, the no-network dialog opens and nothing
        // else happens. GoogleAndIos builds start at once without server time. Otherwise the game
        // starts if server time is known; if not, the spinner shows, Update waits for the time and
        // a retry dialog is scheduled for 10 s later.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameAnalysis.NetWorkError();

            Window_CW win = Window_CW.OpenWindow();
            if (win != null)
                win.ShowNoNetWork(null);
           
            
        }
        else if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            StartGame();
        }
        else
        {
            if (GameManager.Instance.IsGetServerTime)
            {
                StartGame();
            }
            else
            {
                m_WaitHttp = true;
                ShowLoading();

                // If server time still has not arrived after 10 seconds, ShowNotNetWorkTip offers
                // a retry.
                Invoke("ShowNotNetWorkTip", 10);
            }
        }
        
       
    }

    void ShowLoading()
    {
        m_FloatingImage.raycastTarget = true;
        m_Loadicon.SetActive(true);
        if (tweener == null)
        {
            // A full -360 degree turn on z every second, linear and looping forever.
            tweener = m_Loadicon.transform.DORotate(new Vector3(0,0,-360),1,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetAutoKill(false);
        }
    }
    

    private void Update()
    {
        if (m_WaitHttp == true)
        {
            if (GameManager.Instance.IsGetServerTime)
            {
                m_WaitHttp = false;
                StartGame();

            }
        }
    }

    void OnDestroy()
    {
        nameSequence.Kill();
        tweener.Kill();
    }

    //显示网络太卡刷新页面
    void ShowNotNetWorkTip()
    {
        GameAnalysis.ConnectError();
        // The retry callback requests server time again and re-enters the same wait: the polling
        // flag is set, the spinner shows and another 10 s timer starts. The dialog can therefore
        // repeat until the time arrives.
        Window_CW.OpenWindow().ShowConntSeverError(() =>
        {
            GameManager.Instance.GetServerTime();
            m_WaitHttp = true;

            ShowLoading();

            Invoke("ShowNotNetWorkTip", 10);
        });
    }

    //打开调试
    public void Btn_DebugTest()
    {
        // Toggles GameDataManager.IsDebugTest, which lets StartGame skip the time-limit check, and
        // shows or hides the debug label to match.
        if (GameDataManager.IsDebugTest)
        {
            GameDataManager.IsDebugTest = false;
            m_DebugText.text = "调试模式已关闭";
            
            UIRoot.Instance.m_DebugText.SetActive(false);
        }
        else
        {
            GameDataManager.IsDebugTest = true;
            m_DebugText.text = "调试模式已开启";
            UIRoot.Instance.m_DebugText.SetActive(true);
        }
    }

    public void Btn_RestorePurchases()
    {
        SoundManager.PlayClick();
        

        // Replaces any earlier OnPaySuccess handler. Restored IDs 11 and 4 get the same grants as
        // in Start. Any successful result shows the success text, even for other IDs.
        IAPManager.Instance.OnPaySuccess = delegate(bool issuc, IAPResult iAPResult)
        {
            if(issuc)
            {
                if (iAPResult.ID == 11)
                {
                    GameDataManager.HP = 999999;//无线
                    GameDataManager.SaveSetting("BuyAllHP", "1");
                    NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshHP);
                    
                }
                else if (iAPResult.ID == 4)
                {
                    GameDataManager.TipNum = 999999;
                    GameDataManager.SaveSetting("BuyAllTip", "1");
                    NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshTipNum);
                }

                UIRoot.Instance.ShowFloatingText(TextID.RestoreSuccess);
            }
            else
            {
                UIRoot.Instance.ShowFloatingText(TextID.RestoreFailed);
            }
        };

        // The handler is assigned above so that it is already in place when the restore starts.
        IAPManager.Instance.RestoreTransaction();
        
    }
    


    //清除数据，重置商店消耗品
    public void Btn_ResetBuy()
    {
        // IsReset is set before Init. After 10 seconds the method wipes all mission data through
        // index 0 and quits the app.
        IAPManager.Instance.IsReset = true;
        IAPManager.Instance.Init();

        IAPLoading.Instance.StartLoading();

        UIRoot.Instance.ShowRightBottomText("10秒后会自动退出程序,请不要操作了!");
        CoroutineManager.Instance.DelayStart(10f,()=>
        {
            Btn_ClearLvData(0);
            Application.Quit();
        });
    }
    //清除所有数据
    public void Btn_ClearData()
    {
        FileManager.DeleteFile("TipConsume");
        FileManager.DeleteFile("Guide");
        FileManager.DeleteFile("SayChatData");
        FileManager.DeleteFile("Setting");

        // Each MissionName owns six files: the bare name plus the Role, Clues, GuessData,
        // GuessMapData and Reasons suffixes.
        foreach (string name in Enum.GetNames(typeof(MissionName)))
        {
            FileManager.DeleteFile(name);
            var itemName = name + "Role";
            FileManager.DeleteFile(itemName);
            itemName = name + "Clues";
            FileManager.DeleteFile(itemName);
            itemName = name + "GuessData";
            FileManager.DeleteFile(itemName);
            itemName = name + "GuessMapData";
            FileManager.DeleteFile(itemName);
            itemName = name + "Reasons";
            FileManager.DeleteFile(itemName);
        }
        
        

        GameDataManager.InitSettingData();
        // Runs only when SaveInstallTime is not set after InitSettingData. It stores the install
        // time and seeds starting values: HP 60, Gold 150, TipNum 5, analyze queue 2, sound and
        // ads on, and the language from LanguageManager.
        if (!GameDataManager.GetSetttingData("SaveInstallTime", false))
        {
            // Server time plus whole seconds since startup; for example, ServerTime 1000 at 42.7 s
            // stores 1042.
            var okTime = GameDataManager.ServerTime + (int)Time.realtimeSinceStartup;
            GameDataManager.MaxAnalyzeQueue = 2;
            GameDataManager.SaveSetting("InstallTime", okTime.ToString());
            GameDataManager.SaveSetting("SaveInstallTime", "1");
            
            GameDataManager.HP = 60;
            GameDataManager.Gold = 150;
            GameDataManager.TipNum = 5;
            GameDataManager.IsOpenSound = true;

            GameDataManager.IsShowAd = true;
            GameDataManager.Language = LanguageManager.Instance.GetNowLanguage();
        }
    }

    //清除指定关卡数据
    public void Btn_ClearLvData(int index)
    {
        // The Guide, SayChatData and GameTips files are deleted in every case. Index 0 wipes every
        // mission. An index n of 1 or more wipes only the n-th MissionName through names[index -
        // 1], so n must not exceed the number of enum values.
        FileManager.DeleteFile("Guide");
        FileManager.DeleteFile("SayChatData");
        FileManager.DeleteFile("GameTips");

        //全部清除
        if (index == 0)
        {
            foreach (string name in Enum.GetNames(typeof(MissionName)))
            {
                FileManager.DeleteFile(name);
                var itemName = name + "Role";
                FileManager.DeleteFile(itemName);
                itemName = name + "Clues";
                FileManager.DeleteFile(itemName);
                itemName = name + "GuessData";
                FileManager.DeleteFile(itemName);
                itemName = name + "GuessMapData";
                FileManager.DeleteFile(itemName);
                itemName = name + "Reasons";
                FileManager.DeleteFile(itemName);
                
                // With index 0, each pass sets LastMission to -1, clears the guide, resets that
                // mission's Unlock setting to 0, clears the settings and sets Language to 1.
                GameDataManager.LastMission = index-1;
                GameDataManager.Instance.ClearGuide();
                
                var lockname = name + "Unlock";
                GameDataManager.SaveSetting(lockname,"0");
                GameDataManager.ClearSetting();

                GameDataManager.Language = GameLanguageType.CN;
            }
        }
        else
        {
            var names = Enum.GetNames(typeof(MissionName));
            var name = names[index - 1];
            FileManager.DeleteFile(name);
            var itemName = name + "Role";
            FileManager.DeleteFile(itemName);
            itemName = name + "Clues";
            FileManager.DeleteFile(itemName);
            itemName = name + "GuessData";
            FileManager.DeleteFile(itemName);
            itemName = name + "GuessMapData";
            FileManager.DeleteFile(itemName);
            itemName = name + "Reasons";
            FileManager.DeleteFile(itemName);
            
            // For example, index 3 clears the third mission's files, sets LastMission to 2, locks
            // that mission and marks the guide done with GuideOK.
            GameDataManager.LastMission = index-1;
            GameDataManager.Instance.ClearGuide();
            
            var lockname = name + "Unlock";
            GameDataManager.SaveSetting(lockname,"0");

            GameDataManager.SaveGuideData("GuideOK");
        }
        
        GameDataManager.ClearGameTipData();
        GameDataManager.ClearSayChatData();
    }
    int  touchCount;
    public void Btn_OpenGiftKey()
    {
        // The count stops at 10. The tenth tap opens the gift-key window and resets the count to
        // zero.
        if (touchCount <= 9)
        {
            touchCount++;
        }
        if (touchCount>=10)
        {
            Window_GiftKey.OpenWindow();
            touchCount =0;
        }
        
    }

    int debugTouchCount;
    public void Btn_OpenDebug()
    {
        // The count stops at 100. The hundredth tap reveals the debug button and resets the count
        // to zero.
        if(debugTouchCount<=99)
        {
            debugTouchCount++;
        }
        if(debugTouchCount >= 100)
        {
            m_DebugBtn.SetActive(true);
            debugTouchCount=0;
        }
    }

    public static Window_Start OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }
}
