/*
 * Picks one of several ad networks (AdMob, Unity Ads, Vungle, and the GDTAdsMgr and TTAdsMgr
 * managers) to show a bottom banner, a centred square banner, an interstitial or a rewarded video.
 * The order in which networks are tried depends on whether the system language is Simplified
 * Chinese. Init must run first: it loads the saved ad-purchase setting, initializes each network,
 * starts the AdMob loads and attaches the callbacks. SDK callbacks that touch Unity objects push
 * work into callbackQueue, which Update drains on the main thread; Update also counts down the
 * interstitial cooldown. Show methods pause the game or the music and keep the caller's delegate
 * in handleFinished, and the matching close or reward callback invokes it, clears it and restores
 * the paused state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// 广告
/// </summary>
public class AdUtil : MonoBehaviour
{
    //单例
    private static AdUtil m_Instance;

    /// <summary>
    /// Completion delegate for the current rewarded show. ShowRewardAd sets it, while ShowRewardAd2
    /// and the interstitial entry points clear it. It is invoked with true on a finished view and
    /// false when nothing could be shown or playback failed, then set to null so one show reports
    /// at most once.
    /// </summary>
    private Action<bool> handleFinished;
    /// <summary>
    /// Runs only when Unity Ads reports Failed for a rewarded show. It is set to call
    /// RewardUnityFailed just before Advertisement.Show and is cleared after it runs.
    /// </summary>
    private Action handleFailed;

    //admob 
    private InterstitialAd m_MobInterstitial;
    /// <summary>
    /// Internal so other classes in the assembly can reach the AdMob view objects directly.
    /// </summary>
    internal BannerView m_MobRectBanner;
    internal BannerView m_MobBannerView;
    private RewardBasedVideoAd m_AdmobRewardAd;

    /// <summary>
    /// Init derives this size from the root canvas scale factor and the screen DPI.
    /// </summary>
    private AdSize m_MobRectSize;
    /// <summary>
    /// Reset to false at the start of every rect-banner load and set to true by
    /// OnMobRectBannerLoaded.
    /// </summary>
    internal bool m_MobRectLoaded = false;
    /// <summary>
    /// True only from the AdMob reward load callback until the close, reward or load-failure
    /// callback. It gates AdMob rewarded playback together with IsLoaded().
    /// </summary>
    private bool isLoadAdmobVideoAd;

    /// <summary>
    /// Ad SDK callbacks may arrive off Unity's main thread. They enqueue actions here, and Update
    /// runs those actions on the main thread, where coroutines and Time are usable.
    /// </summary>
    private System.Collections.Concurrent.ConcurrentQueue<Action> callbackQueue = new System.Collections.Concurrent.ConcurrentQueue<Action>();

    /// <summary>
    /// Becomes true when Update brings attackTimer below zero. ShowInterAd sets it back to false
    /// after any successful show.
    /// </summary>
    public bool interstitialOK = false;
    public bool IsBottomBannerInitOk = false;//底部Banner显示结果
    public bool IsCenterBannerInitOk = false;//中部Banner显示结果
    public bool IsAdmobRewardAdInitOk = false;//admob激励广告显示结果

    /// <summary>
    /// Seconds left before a timed interstitial may be shown. It restarts at AdConst.NormalAdCd
    /// after each interstitial.
    /// </summary>
    public float attackTimer = AdConst.NormalAdCd;

    //存广告cd的时间戳键值对
    private static Dictionary<string, string> m_AdSettingDic { get; set; }

    //单例属性
    public static AdUtil Instance
    {
        // Created lazily by adding the component to the NorvarioSDK game object. Unity's
        // overloaded == treats a destroyed component as null, so a destroyed instance gets
        // re-added on the next access.
        get
        {
            if (m_Instance == null)
            {
                m_Instance = NorvarioSDK.Instance.gameObject.AddComponent<AdUtil>();
            }
            return m_Instance;
        }
    }

    #region ---------------------------------------------------外部调用------------------------------------------------
    /// <summary>
    /// Both sources are checked and either one is enough, so this returns true when the AdMob
    /// bottom banner has loaded or the GDTAdsMgr banner is ready.
    /// </summary>
    public bool IsBannerAdReady()
    {
        bool re = false;
        if (IsBottomBannerInitOk)
        {
            re = true;
        }
        if (GDTAdsMgr.Instance.IsBannerLoadReady())
        {
            re = true;
        }
        return re;
    }
    /// <summary>
    /// Same rule for the square slot: true when the AdMob centre banner has loaded or the GDTAdsMgr
    /// square ad is ready.
    /// </summary>
    public bool IsCubeAdReady()
    {
        bool re = false;
        if (IsCenterBannerInitOk)
        {
            re = true;
        }
        if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
        {
            re = true;
        }
        return re;
    }

    //检测可用插页广告
    public bool IsinterstitialReady()
    {
        // Checks the sources in the order the Simplified Chinese branch of ShowInterAd tries them.
        // Vungle placement 0 is the interstitial placement.
        bool re = false;
        if (GDTAdsMgr.Instance.IsInterstitialLoadReady())
        {
            re = true;
        }
        else if (m_MobInterstitial.IsLoaded())
        {
            re = true;
        }
        else if (Advertisement.IsReady())
        {
            re = true;
        }
        else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
        {
            re = true;
        }
        return re;
    }

    #endregion--------------------------------------------------- 外部调用 ---------------------------------------------
    /// <summary>
    /// The queue is drained before the purchase check, so SDK callbacks still complete after ads
    /// are bought.
    /// </summary>
    private void Update()
    {
        Action dequeue;
        while (callbackQueue.TryDequeue(out dequeue))
        {
            dequeue();
        }
        // After an ad-free purchase the cooldown freezes, and interstitialOK is never set by the
        // timer.
        if (IsBuyAd)
        {
            return;
        }
        if (attackTimer > 0)     //插页广告cd
        {
            attackTimer -= Time.deltaTime;
        }
        // For example, with 0.01 s left and a frame deltaTime of 0.016, the timer reaches -0.006;
        // it is then clamped to 0 and interstitials are unlocked.
        if (attackTimer < 0)
        {
            attackTimer = 0;
            interstitialOK = true;
        }
    }

    /// <summary>
    /// 广告初始化。
    /// </summary>  
    public void Init()
    {
        // Must run first so that IsBuyAd and its setter have a dictionary to work with.
        InitAdBuyData();
        //unity ads初始化
        if (Advertisement.isSupported && !ExtendClass.IsNull(AdConst.UnityAdId))
        {
            // The second argument turns Unity Ads test mode off.
            Advertisement.Initialize(AdConst.UnityAdId, false);
            Debug.Log("UnityAd 初始化成功");
        }
        else
        {
            Debug.Log("UnityAd 初始化失败");
        }

        //admob广告初始化
        MobileAds.Initialize(AdConst.AdMobAppId);

        // The medium-rectangle preset is replaced by a scaled size on the next lines.
        m_MobRectSize = AdSize.MediumRectangle; //方形banner大小
        // Converts the screen DPI to a multiplier of the 160-DPI baseline. Example: at 480 DPI
        // with a canvas scaleFactor of 1.5, dpi is 3, so the size is (600*1.5)/3 = 300 by
        // (500*1.5)/3 = 250.
        float dpi = Screen.dpi / 160;
        //实际大小=期望DP值 * （设备真实DPI / 160）
        m_MobRectSize = new AdSize(
            (int)((600 * NorvarioSDK.Instance.m_RootCanvas.scaleFactor) / dpi),
            (int)((500 * NorvarioSDK.Instance.m_RootCanvas.scaleFactor) / dpi)
        );
        // Each loader returns early when its ad unit ID is empty, so that ad type simply stays
        // unavailable.
        LoadAdmobRectBanner();//admob方形banner
        LoadAdmobInter();//admob插页
        LoadAdmobBanner();//admob普通banner
        LoadAdmobRewardAd();//admob激励广告

        //vungle初始化逻辑
        Vungle.onAdFinishedEvent += onVungleInterFinishedEvent;  //广告完成回调
        // Both Vungle handlers are attached before Vungle.init is called. The initialize handler
        // loads both placements.
        Vungle.onInitializeEvent += onVungleInitializeEvent;     //广告初始化回调
        Vungle.init(AdConst.VungleId, AdConst.VungleAdIds);

        /*--------------------广点通初始化----------------------*/
        GDTAdsMgr.Instance.Init();
        // Plain assignment replaces any handler that was set earlier on the managers rather than
        // adding another.
        GDTAdsMgr.Instance.OnInterestitialClose = OnGDTInterestitialClose;
        
        TTAdsMgr.Instance.Init();
        // TTAdsMgr reports the rewarded result through OnTTAdRewarded, which completes
        // handleFinished.
        TTAdsMgr.Instance.OnAdRewarded = OnTTAdRewarded;
    }

    /// <summary>
    /// Reads the "AdSetting" file into the static settings dictionary. A parse exception is logged
    /// and treated like a missing file, so the result is always a non-null dictionary, empty when
    /// nothing could be read.
    /// </summary>
    void InitAdBuyData()
    {
        Dictionary<string, string> setDic = null;
        try
        {
            // Any exception from reading or parsing leaves setDic null, which leads to the
            // empty-dictionary fallback below.
            setDic = JsonUtility.FromJson<Dictionary<string, string>>(FileManager.ReadFile("AdSetting"));
        }
        catch (Exception e)
        {
            Debug.LogError("存档损坏！" + e.ToString());
        }
        if (setDic == null)
        {
            m_AdSettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_AdSettingDic = setDic;
        }
        
    }

    /// <summary>
    /// Ad-free state is stored as a string under "BuyAd": any non-empty value means purchased. The
    /// getter returns false when the dictionary is null or the key is absent.
    /// </summary>
    public static bool IsBuyAd
    {
        get
        {
            string val;
            if (m_AdSettingDic != null && m_AdSettingDic.TryGetValue("BuyAd", out val))
            {
                return !string.IsNullOrEmpty(val);
            }
            return false;
        }
        // True is stored as bool.ToString() ("True") and false as an empty string. Every set
        // rewrites the whole "AdSetting" file, and the setter needs InitAdBuyData to have created
        // the dictionary.
        set
        {
            if (m_AdSettingDic.ContainsKey("BuyAd"))
            {
                m_AdSettingDic["BuyAd"] = value ? value.ToString() : string.Empty;
            }
            else
            {
                m_AdSettingDic.Add("BuyAd", value ? value.ToString() : string.Empty);
            }
            // Serializes a copy of the dictionary rather than the live static instance.
            string jsonStr = JsonUtility.ToJson(new Dictionary<string, string>(m_AdSettingDic));
            FileManager.WriteFile("AdSetting", jsonStr);
        }
    }

    #region ------------------------------横幅广告部分----------------------------------

    /// <summary>
    /// 显示横幅广告
    /// </summary>
    public void ShowRectBanner()
    {
        // Goes only through the AdMob centre banner, without the GDTAdsMgr fallback that
        // ShowCubeAd uses.
        ShowCenterRectBanner();
    }

    //创建广告请求
    private AdRequest CreateAdRequest()
    {
        // Every AdMob load in this class uses this builder. It marks the simulator and the listed
        // device IDs as test devices.
        return new AdRequest.Builder()
          .AddTestDevice(AdRequest.TestDeviceSimulator)
          .AddTestDevice("f27f153c5d53624c5ca55907e6422fec")
          .AddTestDevice("03EAB0D870C9694377727AD6BACA2C56")
          .AddTestDevice("D19F9824023383198F1304944F1F7E1C")
          .Build();
    }

    //载入admob方形banner
    public void LoadAdmobRectBanner()
    {
        // The rect-banner view is rebuilt here, so a view created by an earlier call is destroyed
        // first to keep only one native view alive.
        if (ExtendClass.IsNull(AdConst.MobRectBannderId))
        {
            Debug.Log("AdMob 方形banner ID 为空 跳过初始化");
            return;
        }
        Debug.Log("AdMob 方形banner 初始化加载");
        // Cleared before the new request so that a stale success is not reported while loading.
        m_MobRectLoaded = false;
        if (m_MobRectBanner != null)
        {
            m_MobRectBanner.Destroy();
        }
        // 创建一个方形Banner.
        m_MobRectBanner = new BannerView(AdConst.MobRectBannderId, AdSize.MediumRectangle, AdPosition.Center);
        // 注册回调方法.
        // Called when an ad request has successfully loaded.
        m_MobRectBanner.OnAdLoaded += OnMobRectBannerLoaded;
        //  Called when an ad request failed to load.
        m_MobRectBanner.OnAdFailedToLoad += OnMobRectBannerFailedToLoad;

        // 发送广告请求加载Banner广告.
        m_MobRectBanner.LoadAd(CreateAdRequest());
        // Hidden right after the load request, so the banner appears only when
        // ShowCenterRectBanner calls Show.
        m_MobRectBanner.Hide();
    }

    //载入admob插页.
    private void LoadAdmobInter()
    {
        // Called at start-up and again 10 seconds after each close or load failure. Each call
        // builds a fresh InterstitialAd and destroys the previous one.
        if (ExtendClass.IsNull(AdConst.MobInterstitialId))
        {
            Debug.Log("AdMob 插页 ID 为空 跳过初始化");
            return;
        }
        Debug.Log("AdMob 插页 初始化加载");
        if (m_MobInterstitial != null)
        {
            m_MobInterstitial.Destroy();
        }

        // Handlers are attached to each new instance because the old one, with its handlers, was
        // just destroyed.
        m_MobInterstitial = new InterstitialAd(AdConst.MobInterstitialId);//插页广告
        // 回调方法.
        // 插页关闭事件.
        m_MobInterstitial.OnAdClosed += OnMobInterClosed;
        // 插页错误事件.
        m_MobInterstitial.OnAdFailedToLoad += OnMobInterFailed;

        // 插页加载成功事件.
        m_MobInterstitial.OnAdLoaded += OnMobInterLoaded;

        // 加载广告
        m_MobInterstitial.LoadAd(CreateAdRequest());
    }

    //载入admob普通banner
    private void LoadAdmobBanner()
    {
        // Unlike the rect-banner loader, this one does not destroy an earlier view. Retries after
        // a failure reuse the same view through LoadAd in OnMobBannerFailedToLoad.
        if (ExtendClass.IsNull(AdConst.MobBannderId))
        {
            Debug.Log("AdMob 普通banner ID 为空 跳过初始化");
            return;
        }
        Debug.Log("AdMob 普通banner 初始化加载");
        m_MobBannerView = new BannerView(AdConst.MobBannderId, AdSize.Banner, AdPosition.Bottom);
        // Called when an ad request has successfully loaded.
        m_MobBannerView.OnAdLoaded += OnMobBannerLoaded;
        //  Called when an ad request failed to load.
        m_MobBannerView.OnAdFailedToLoad += OnMobBannerFailedToLoad;

        // 创建加载Banner广告对象.
        m_MobBannerView.LoadAd(CreateAdRequest());
        // Kept hidden after loading until ShowBottomBanner shows it.
        m_MobBannerView.Hide();
    }

    //载入admob激励视频
    private void LoadAdmobRewardAd()
    {
        if (ExtendClass.IsNull(AdConst.MobRewardAdId))
        {
            Debug.Log("AdMob 激励广告 ID 为空 跳过初始化");
            return;
        }
        Debug.Log("AdMob 激励广告 初始化加载");
        // RewardBasedVideoAd is a shared SDK singleton. Handlers are added on each call, and Init
        // is where this method is called.
        m_AdmobRewardAd = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        m_AdmobRewardAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        m_AdmobRewardAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when the user should be rewarded for watching a video.
        m_AdmobRewardAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        m_AdmobRewardAd.OnAdClosed += HandleMobRewardClosed;

        // This first request is followed by reloads after every close, reward or failure callback.
        RequestRewardBasedVideo();
    }

    //请求加载奖励视频
    private void RequestRewardBasedVideo()
    {
        // Loads the AdMob rewarded video into the shared instance under the configured reward unit
        // ID.
        AdRequest request = CreateAdRequest();

        // Load a rewarded video ad
        m_AdmobRewardAd.LoadAd(request, AdConst.MobRewardAdId);
    }

    //展示底部Banner
    private void ShowBottomBanner()
    {
        // Hides the rect banner while showing the bottom one, so only one AdMob banner is on
        // screen.
        if (IsBottomBannerInitOk)
        {
            m_MobBannerView.Show();
            m_MobRectBanner.Hide();
        }
    }
    /// <summary>
    /// 显示横幅广告
    /// </summary>
    public void ShowBannerAd()
    {
        // Simplified Chinese prefers the GDTAdsMgr banner and falls back to AdMob; every other
        // language tries AdMob first. When neither is ready, nothing is shown.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (GDTAdsMgr.Instance.IsBannerLoadReady())
            {
                GDTAdsMgr.Instance.ShowBannerAd();
            }
            else
            {
                if (Instance.IsBottomBannerInitOk)
                {
                    Instance.ShowBottomBanner();
                }
            }
        }
        else
        {
            if (Instance.IsBottomBannerInitOk)
            {
                Instance.ShowBottomBanner();
            }
            else
            {
                if (GDTAdsMgr.Instance.IsBannerLoadReady())
                {
                    GDTAdsMgr.Instance.ShowBannerAd();
                }
            }
        }
    }

    /// <summary>
    /// 隐藏横幅广告
    /// </summary>
    public void HiddenBottomBanner()
    {
        // Hides both providers whichever one is showing, so callers do not need to track the
        // source.
        if (m_MobBannerView != null)
        {
            m_MobBannerView.Hide();
        }
        GDTAdsMgr.Instance.HideBannerAd();
    }

    //展示中央Banner
    private void ShowCenterRectBanner()
    {
        // When the centre banner has not loaded, it is kept hidden instead of shown. Showing it
        // hides the bottom banner.
        if (IsCenterBannerInitOk)
        {
            m_MobBannerView.Hide();
            m_MobRectBanner.Show();
        }
        else
        {
            m_MobRectBanner.Hide();
        }  
    }
    /// <summary>
    /// 显示方形banner广告
    /// </summary>
    public void ShowCubeAd()
    {
        // Same language-based order as ShowBannerAd, applied to the square slot.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
            {
                GDTAdsMgr.Instance.ShowCubeAd();
            }
            else
            {
                if (Instance.IsCenterBannerInitOk)
                {
                    Instance.ShowCenterRectBanner();
                }
            }
        }
        else
        {
            if (Instance.IsCenterBannerInitOk)
            {
                Instance.ShowCenterRectBanner();
            }
            else
            {
                if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
                {
                    GDTAdsMgr.Instance.ShowCubeAd();
                }     
            }
        }
    }

    /// <summary>
    /// 隐藏方形banner广告
    /// </summary>
    public void HiddenCenterBanner()
    {
        // Hides both the AdMob rect banner and the GDTAdsMgr square ad.
        if (m_MobRectBanner != null)
        {
            m_MobRectBanner.Hide();
        }
        GDTAdsMgr.Instance.HideCubeAd();
    }
    #endregion

    #region -----------------------------插页广告部分------------------------------------------------------

    /// <summary>
    /// 显示插页广告，需要判断时间
    /// </summary>
    public void ShowInterstitialAd_WaitTime()
    {
        // Respects the cooldown. When it is still running, nothing is shown and the remaining
        // seconds are logged.
        if (!interstitialOK)
        {
            Debug.Log("插页显示的时间未到->" + attackTimer);
            return;
        }
        // Clears any pending rewarded delegates so that an interstitial cannot trigger a reward
        // callback.
        handleFinished = null;
        handleFailed = null;
        ShowInterAd();
    }

    /// <summary>
    /// 直接显示插页广告
    /// </summary>
    public void ShowInterstitialAd()
    {
        // Ignores the cooldown. A successful show still restarts it inside ShowInterAd.
        handleFinished = null;
        handleFailed = null;
        ShowInterAd();
    }

    /// <summary>
    /// 展示插页
    /// </summary>
    private void ShowInterAd()
    {
        Debug.Log("-----------显示插页广告-------------");
        // Simplified Chinese tries GDTAdsMgr, AdMob, Unity Ads, then Vungle placement 0. Other
        // languages try AdMob, Unity Ads, Vungle, and GDTAdsMgr last.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (GDTAdsMgr.Instance.IsInterstitialLoadReady())
            {
                // The game is paused before the ad opens. The network's close callback calls
                // CloseInterstitial to resume.
                ShowInterstitialing();
                GDTAdsMgr.Instance.ShowIntertertalAd();
            }
            else if (m_MobInterstitial.IsLoaded())
            {
                ShowInterstitialing();
                m_MobInterstitial.Show();
            }
            else if (Advertisement.IsReady())
            {
                ShowInterstitialing();
                // Uses the default Unity Ads placement. The result goes to UnityAdShowResult,
                // which only unpauses the game.
                Advertisement.Show(
                    new ShowOptions
                    {
                        resultCallback = UnityAdShowResult
                    });
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
            {
                ShowInterstitialing();
                Vungle.playAd(AdConst.VungleAdIds[0]);
            }
            else
            {
                Debug.Log("插页全部未准备好");
                // Returning here skips the cooldown reset, so a later call can try again
                // immediately.
                return;
            }
            // Reached only after a show was started; this re-arms the cooldown.
            interstitialOK = false;
            attackTimer = AdConst.NormalAdCd;
        }
        else
        {
            if (m_MobInterstitial.IsLoaded())
            {
                ShowInterstitialing();
                m_MobInterstitial.Show();
            }
            else if (Advertisement.IsReady())
            {
                ShowInterstitialing();
                Advertisement.Show(
                    new ShowOptions
                    {
                        resultCallback = UnityAdShowResult
                    });
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
            {
                ShowInterstitialing();
                Vungle.playAd(AdConst.VungleAdIds[0]);
            }
            else
            {
                if (GDTAdsMgr.Instance.IsInterstitialLoadReady())
                {
                    ShowInterstitialing();
                    GDTAdsMgr.Instance.ShowIntertertalAd();
                    Debug.Log("插页全部未准备好 -- 显示广点通广告");
                }
                else
                {
                    Debug.Log("插页全部未准备好");
                    // Same early return as above, leaving interstitialOK and the timer unchanged.
                    return;
                }                    
            }
            interstitialOK = false;
            attackTimer = AdConst.NormalAdCd;
        }
    }
    #endregion

    #region ----------------------- 激励视频 ------------------------
    /// <summary>
    /// 是否有广告可以播放
    /// </summary>
    /// <returns></returns>
    public bool IsRewardAdOk()
    {
        // Any one ready source is enough. Unlike ShowRewardAd, this check applies no language rule
        // to TTAdsMgr.
        if (TTAdsMgr.Instance.IsRewardAdLoadReady())
        {
            return true;
        }
        if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
        {
            return true;
        }
        if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
        {
            return true;
        }
        if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 展示奖励广告
    /// </summary>
    /// <param name="Finished"></param>
    public void ShowRewardAd(Action<bool> Finished = null)
    {
        // The caller's delegate replaces any earlier one and is answered later by whichever
        // network's callback fires.
        handleFinished = Finished;
        handleFailed = null;

        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding("穿山甲");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding("UnityAds");
                ShowOptions opt = new ShowOptions();
                opt.resultCallback = HandleShowResult;
                // Set only for Unity Ads. On a Failed result, HandleShowResult runs it to fall
                // back to Vungle or to report false.
                handleFailed = () => { RewardUnityFailed(); };
                Advertisement.Show(AdConst.UnityRewardPlaceId, opt);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
            {
                ShowRewardAding("Admob");
                m_AdmobRewardAd.Show();
            }
            else
            {
                // When no rewarded source is ready, the caller hears false at once and nothing is
                // paused.
                handleFinished?.Invoke(false);
            }
        }
        else
        {
            // Outside Simplified Chinese, AdMob is tried first. TTAdsMgr comes second only for
            // Chinese languages and is tried again after Vungle for any language.
            if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
            {
                ShowRewardAding("Admob");
                m_AdmobRewardAd.Show();
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady() && (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional))
            {
                ShowRewardAding("穿山甲");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding("UnityAds");
                ShowOptions opt = new ShowOptions();
                opt.resultCallback = HandleShowResult;
                handleFailed = () => { RewardUnityFailed(); };
                Advertisement.Show(AdConst.UnityRewardPlaceId, opt);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding("穿山甲");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else
            {
                handleFinished?.Invoke(false);
            }
        }
    }

    /// <summary>
    /// 展示奖励广告，没有可用的奖励广告时改为展示插页
    /// </summary>
    public void ShowRewardAd2()
    {
        // No caller delegate is kept, so a completed reward from this path notifies nobody.
        handleFinished = null;
        handleFailed = null;
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding("穿山甲");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding("UnityAds");
                ShowOptions opt = new ShowOptions();
                opt.resultCallback = HandleShowResult;
                handleFailed = () => { RewardUnityFailed(); };
                Advertisement.Show(AdConst.UnityRewardPlaceId, opt);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
            {
                ShowRewardAding("Admob");
                m_AdmobRewardAd.Show();
            }
            else
            {
                // With no rewarded source ready, an interstitial is shown instead, ignoring the
                // cooldown.
                ShowInterstitialAd();
            }
        }
        else
        {
            if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
            {
                ShowRewardAding("Admob");
                m_AdmobRewardAd.Show();
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady() && (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional))
            {
                ShowRewardAding("穿山甲");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding("UnityAds");
                ShowOptions opt = new ShowOptions();
                opt.resultCallback = HandleShowResult;
                handleFailed = () => { RewardUnityFailed(); };
                Advertisement.Show(AdConst.UnityRewardPlaceId, opt);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding("穿山甲");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else
            {
                ShowInterstitialAd();
            }
        }

    }

    //unity failed
    private bool RewardUnityFailed()
    {
        // Fallback after a Unity Ads failure: it tries the Vungle rewarded placement. When that is
        // unavailable, it restores music and reports false to the caller.
        if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
        {
            ShowRewardAding("Vungle");
            Vungle.playAd(AdConst.VungleAdIds[1]);
            return true;
        }
        else
        {
            CloseRewardAd();
            handleFinished?.Invoke(false);
        }
        return false;
    }

    //展示视频返回
    private void HandleShowResult(ShowResult result)
    {
        // Music and the reward flag are restored first, whatever the result.
        CloseRewardAd();
        switch (result)
        {
            case ShowResult.Finished:
                handleFinished?.Invoke(true);
                handleFinished = null;
                break;
            // A skipped view neither invokes nor clears handleFinished, so the caller gets no
            // answer from this show.
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                handleFailed?.Invoke();
                handleFailed = null;
                break;
        }
    }
    #endregion

    #region ------------回调Unity------------

    // 展示插页返回
    private void UnityAdShowResult(ShowResult result)
    {
        // Any Unity Ads interstitial result, whether finished, skipped or failed, just unpauses
        // the game.
        CloseInterstitial();
    }
    #endregion

    #region ------------回调AdMob------------
    // 回调 admob插页.

    public void OnMobInterLoaded(object sender, EventArgs args)
    {
        Debug.Log("admob插页加载成功");
    }

    // 关闭 admob插页回调.
    public void OnMobInterClosed(object sender, EventArgs args)
    {
        Debug.Log("admob插页关闭");
        // Queued to run on the main thread. It unpauses the game at once and requests the next
        // interstitial after 10 seconds.
        callbackQueue.Enqueue(delegate
        {
            CoroutineManager.Instance.DelayStart(10f, () =>
            {
                LoadAdmobInter(); //重新加载下一个
            });
            
            CloseInterstitial();
        });
    }

    // 失败 admob插页回调.
    public void OnMobInterFailed(object sender, EventArgs args)
    {
        Debug.Log("admob插页加载失败");

        // 延迟重新加载
        callbackQueue.Enqueue(delegate
        {
            // The retry after a load failure is delayed by 10 seconds, so a failing network is not
            // requested in a tight loop.
            CoroutineManager.Instance.DelayStart(10f, () =>
            {
                LoadAdmobInter();
            });
            
        });
    }

    //admob 方形 banner广告
    public void OnMobRectBannerLoaded(object sender, EventArgs args)
    {
        Debug.Log("admob方形banner加载成功");
        // Marks the centre banner ready and hides it again, so it appears only when explicitly
        // shown.
        m_MobRectLoaded = true;
        IsCenterBannerInitOk = true;
        m_MobRectBanner.Hide();
    }

    // 失败 admob 方形banner回调.
    public void OnMobRectBannerFailedToLoad(object sender, EventArgs args)
    {
        // The view is hidden and marked unavailable at once.
        m_MobRectBanner.Hide();
        callbackQueue.Enqueue(delegate
        {
            CoroutineManager.Instance.DelayStart(15f, () =>
            {
                // The retry reuses the same view after 15 seconds instead of rebuilding it through
                // LoadAdmobRectBanner.
                m_MobRectBanner.LoadAd(CreateAdRequest());
            });
        });
        IsCenterBannerInitOk = false;
        Debug.Log("admob方形banner加载失败");
    }

    //admob 普通banner广告
    public void OnMobBannerLoaded(object sender, EventArgs args)
    {
        // Marks the bottom banner ready but keeps it hidden until ShowBottomBanner shows it.
        IsBottomBannerInitOk = true;
        m_MobBannerView.Hide();
        Debug.Log("admob  普通banner加载成功");
    }

    // 失败 admob普通banner回调.
    public void OnMobBannerFailedToLoad(object sender, EventArgs args)
    {
        m_MobBannerView.Hide();
        IsBottomBannerInitOk = false;
        // 延迟重新加载
        callbackQueue.Enqueue(delegate
        {
            // The bottom-banner retry waits 20 seconds and reuses the existing view.
            CoroutineManager.Instance.DelayStart(20f, () =>
            {
                m_MobBannerView.LoadAd(CreateAdRequest());
            });
        });
        Debug.Log("admob 普通banner加载失败");
    }


    //加载reward视频
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // Together with IsLoaded(), this flag allows the AdMob rewarded video to be chosen.
        isLoadAdmobVideoAd = true;
    }


    //关闭视频回调
    public void HandleMobRewardClosed(object sender, EventArgs args)
    {
        Debug.Log("=============admob 激励 关闭=================");

        // Cleared right away, so AdMob is not offered again until the next load succeeds.
        isLoadAdmobVideoAd = false;

        callbackQueue.Enqueue(delegate
        {
            CoroutineManager.Instance.DelayStart(10f, () =>
            {
                RequestRewardBasedVideo();
            });
            
            // Closing restores music even when no reward was granted. The caller is told only
            // through the rewarded callback.
            CloseRewardAd();
        });
    }

    //加载失败
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("=============admob 激励 加载失败=================");
        // Cleared so IsRewardAdOk and the show methods skip AdMob until a retry loads.
        isLoadAdmobVideoAd = false;
        // 延迟重新加载
        callbackQueue.Enqueue(delegate
        {
            CoroutineManager.Instance.DelayStart(10f, () =>
            {
                RequestRewardBasedVideo();
            });
        });
    }

    //获得奖励
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("=============admob 激励 奖励=================");
        // The reward is reported on the main thread: the caller gets true, and the next video is
        // requested after 10 seconds.
        callbackQueue.Enqueue(delegate
        {
            Debug.Log("rewarded");
            isLoadAdmobVideoAd = false;
            handleFinished?.Invoke(true);
            handleFinished = null;
            // 延迟重新加载
            CoroutineManager.Instance.DelayStart(10f, () =>
            {
                RequestRewardBasedVideo();
            });
            CloseRewardAd();
        });
    }

    /// <summary>
    /// Runs once Vungle has initialized and loads both placements: index 0 is used for
    /// interstitials and index 1 for rewarded videos.
    /// </summary>
    public void onVungleInitializeEvent()
    {
        //加载广告
        Vungle.loadAd(AdConst.VungleAdIds[0]);
        Vungle.loadAd(AdConst.VungleAdIds[1]);
        Debug.Log("----------------Vungle 广告初始化成功!");
    }

    //回调 vungle
    public void onVungleInterFinishedEvent(string placeId, AdFinishedEventArgs arg)
    {
        Debug.Log(placeId + " onVungleInterFinishedEvent event received." +
                       "IsCompletedView:" + arg.IsCompletedView + "TimeWatched:" + arg.TimeWatched + "WasCallToActionClicked:" + arg.WasCallToActionClicked);
        
        // The placement decides the ad type. Placement 0 ends an interstitial; any other placement
        // is treated as rewarded and reports whether the view was completed.
        if (placeId == AdConst.VungleAdIds[0])
        {
            CloseInterstitial();
        }
        else
        {
            handleFinished?.Invoke(arg.IsCompletedView);
            CloseRewardAd();
        }
        // 重新加载
        callbackQueue.Enqueue(delegate
        {
            // Queued so that the finished placement reloads from the main thread.
            Vungle.loadAd(placeId);
        });
        // Cleared after both branches, so an interstitial finish also drops any pending reward
        // delegate.
        handleFinished = null;
    }
    #endregion

    #region -----------------穿山甲-----------------

    /// <summary>
    /// Passes the result from TTAdsMgr straight to the caller, then clears the delegate and
    /// restores music.
    /// </summary>
    public void OnTTAdRewarded(bool isSuc)
    {
        if (isSuc)
        {
            Debug.Log("============穿山甲 奖励回调====================true");
        }
        else
        {
            Debug.Log("============穿山甲 奖励回调====================false");
        }
        handleFinished?.Invoke(isSuc);
        handleFinished = null;
        CloseRewardAd();
    }

    //广点通回调
    private void OnGDTInterestitialClose()
    {
        // Resumes the game when the GDTAdsMgr interstitial closes.
        CloseInterstitial();
    }
    #endregion

    //展示插页 UI显示
    private void ShowInterstitialing()
    {
        // A time scale of 0 freezes time-driven gameplay while the interstitial is on screen.
        // AdManager's flag lets other code see that an interstitial is open.
        Time.timeScale = 0;
        AdManager.Instance.m_IsInterstitial = true;
    }
    
    //显示插页关闭回调
    private void CloseInterstitial()
    {
        // Undoes ShowInterstitialing by restoring normal time and clearing AdManager's flag.
        Time.timeScale = 1;
        AdManager.Instance.m_IsInterstitial = false;
    }

    //展示奖励视频 UI显示
    private void ShowRewardAding(string str)
    {
        Debug.Log("---------------------播放视频广告-----------------" + str);
        // Background music is paused for the video and resumed in CloseRewardAd. The string only
        // labels the log line.
        SoundManager.Instance.PauseBGM();
        AdManager.Instance.m_IsRewardRing = true;
    }

    //显示奖励视频关闭回调
    private void CloseRewardAd()
    {
        // Undoes ShowRewardAding by restarting background music and clearing AdManager's reward
        // flag.
        SoundManager.Instance.PlayBGM();
        AdManager.Instance.m_IsRewardRing = false;
    } 

}
