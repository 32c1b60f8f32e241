/*
 * Records analytics through the TalkingData SDK. It reports startup with a channel label, an
 * anonymous account tied to the device ID, charge requests and successes around store purchases,
 * and item purchase and use. It also reports each player level once, plus single-count custom
 * events for gameplay, sign-in, network and more-games actions. Everything is static;
 * IAPBuyProduct_Analysis keeps the current order ID and caller callback in two fields that the
 * store's completion callback reads. The charge request is logged before the purchase starts and
 * the success after it completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvario.IAP;
using Norvario.SDK;

/// <summary>
/// 数据分析类
/// </summary>
public static class GameAnalysis
{

    private static string m_NowBuyOrderId;
    private static System.Action<bool,IAPResult> OnPaySuccess;
    
    /// <summary>
    /// Init this instance.
    /// </summary>
    public static void Init()
    {
        //获取渠道
        string _channel = "其他";
        // Channel precedence starts from the default label, which the store type replaces and the
        // jailbreak check then overrides, so a jailbroken device always reports Jailbreak.
        if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            _channel = "Google Play";
        }
        else if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.AiBei)
        {
            _channel = "AiBei";
        }
        if (GameManager.Instance.GetIsJailBreak())
        {
            _channel = "Jailbreak";
        }
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", _channel);
    }

    public static void SetAccount()
    {
        // The account is keyed by the SDK's device ID and marked anonymous, and the game-server
        // field carries the bundle version string.
        TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        account.SetAccountType(AccountType.ANONYMOUS);
        account.SetGameServer(CurrentBundleVersion.version);
        CheckGoldNum();
    }

    #region 内购记录
    public static void IAPBuyProduct_Analysis(int ID, System.Action<bool,IAPResult> paySuccess)
    {
        // On a jailbroken device no order is created, nothing is reported and paySuccess is never
        // called; Window_CW is opened with ShowNoCanBuyItem instead.
        if (GameManager.Instance.GetIsJailBreak())
        {
            Window_CW.OpenWindow().ShowNoCanBuyItem();
            return;
        }
        // The order ID is a new GUID string followed by ten characters from Tools.RandomString. It
        // sits in a static field that the completion callback reads when it runs, so the success
        // is reported under the most recent call's order.
        m_NowBuyOrderId = System.Guid.NewGuid().ToString() + Tools.RandomString(10, true);
        OnPaySuccess = paySuccess;
        // The charge request is logged before the store purchase starts, and the matching success
        // is logged only if the store reports success.
        OnChargeRequest(m_NowBuyOrderId, ID);
        IAPManager.Instance.BuyProduct(ID, (bool isSuss,IAPResult iAPResult) =>
        {
            if (isSuss)
            {
                OnChargeSuccess(m_NowBuyOrderId, ID);
            }
            // OnPaySuccess works as a one-time guard: after the first completion it is cleared, so
            // later invocations of this callback skip the caller until a new purchase sets it
            // again. Failures also reach the caller.
            if (OnPaySuccess != null)
            {
                paySuccess(isSuss,iAPResult);
                OnPaySuccess = null;
            }
        });
    }

    public static void OnChargeRequest(string nowBuyOrderId, int ID)
    {
        // This label follows the same precedence as Init, but the Google label is written
        // Google_Play with an underscore.
        string _channel = "其他";
        if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            _channel = "Google_Play";
        }
        else if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.AiBei)
        {
            _channel = "AiBei";
        }
        if (GameManager.Instance.GetIsJailBreak())
        {
            _channel = "Jailbreak";
        }
        string price = IAPManager.Instance.GetProdectPrice2(ID);
        // A missing price is logged without returning, so double.Parse then throws, the catch logs
        // it and the amount stays 0.
        if (ExtendClass.IsNull(price))
        {
            Debug.LogError("获取价格错误--->ID:"+ID);
        }
        double len = 0;
        try
        {
            // Parsing uses the current culture, so "4.99" gives 4.99 where the dot is the decimal
            // separator.
            len = double.Parse(price);
        }
        catch (System.Exception)
        {
            Debug.LogError("获取价格错误2--->ID:" + ID+" --->"+price);
        }
        IAPItem iapItem = IAPManager.Instance.GetIAPItemByID(ID);
        // AiBei orders are reported in CNY, titled by the item's CN_Describe, with a quantity only
        // for IDs 12 to 16. Other stores report USD titled by Product_ID, with a quantity only
        // when it contains "coin"; every other case reports quantity 0.
        if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.AiBei)
        {
            int buyNum = 0;
            if (ID == 12 || ID == 13 || ID == 14 || ID == 15 || ID == 16)
            {
                buyNum = IAPManager.Instance.GetBuyNumByID(ID);
            }
            string iapTitleName = "商品_" + iapItem.CN_Describe;
            TDGAVirtualCurrency.OnChargeRequest(nowBuyOrderId, iapTitleName, len, "CNY", buyNum, _channel);
        }
        else
        {
            int buyNum = 0;
            if (iapItem.Product_ID.Contains("coin"))
            {
                buyNum = IAPManager.Instance.GetBuyNumByID(ID);
            }
            string iapTitleName = "商品_" + iapItem.Product_ID;
            TDGAVirtualCurrency.OnChargeRequest(nowBuyOrderId, iapTitleName, len, "USD", buyNum, _channel);
        }

    }

    public static void OnChargeSuccess(string nowBuyOrderId, int ProductId)
    {
        TDGAVirtualCurrency.OnChargeSuccess(nowBuyOrderId);
        CheckGoldNum();
    }

    public static void CheckGoldNum()
    {
        Dictionary<string,object> uaa;
    }

    //统计点击更多游戏按钮
    public static void ClickMoreGame(int index)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // The key carries the index, so index 3 produces its own key ending in 3 under the same
        // event name.
        map.Add("下载页" + index, 1);
        TalkingDataGA.OnEvent("点击更多游戏去了下载页", map);
    }

    //统计打开更多游戏按钮的次数
    public static void OpenMoreGame()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("打开了更多游戏", 1);
        TalkingDataGA.OnEvent("打开了更多游戏", map);
    }

    //统计看视频获得提示的次数
    public static void VideoGetTip()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("看视频得提示", 1);
        TalkingDataGA.OnEvent("看视频得提示", map);
        CheckGoldNum();
    }
    
    //统计看视频加快线索分析时间
    public static void VideoSpeedUpAnalyze(string ID)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // Unlike the count events, the value here is the clue ID string rather than 1.
        map.Add("减少时间的线索ID", ID);
        TalkingDataGA.OnEvent("看视频减时间", map);
    }

    //统计看完视频复活次数
    public static void VideoGo()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("观看视频复活", 1);
        TalkingDataGA.OnEvent("观看视频复活", map);
    }

    public static void NetWorkError()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("网络异常", 1);
        TalkingDataGA.OnEvent("网络异常", map);
    }

    public static void ConnectError()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("连接服务器失败", 1);
        TalkingDataGA.OnEvent("连接服务器失败", map);
    }

    public static void ConnectOK()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("获取服务器时间正常", 1);
        TalkingDataGA.OnEvent("获取服务器时间正常", map);
    }

    //统计开始结案
    public static void StartCloseCase(string ID)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("开始结案关卡ID", ID);
        TalkingDataGA.OnEvent("开始结案", map);
    }

    //统计结案流程失败的次数
    public static void CloseCaseFilad(string FlowID)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("结案流程FlowID", FlowID);
        TalkingDataGA.OnEvent("结案失败", map);
    }

    //统计开始验证猜想
    public static void StartVerify(string GuessID)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("猜想ID", GuessID);
        TalkingDataGA.OnEvent("开始验证猜想", map);
    }

    //统计验证出错
    public static void VerifyError(Dictionary<string, object> dic)
    {
        // The caller builds the map, and a null map sends nothing.
        if (dic != null)
        {
            TalkingDataGA.OnEvent("猜想验证错误", dic);
        }
    }

    //统计签到领取数量次数
    public static void SignInGet(int type, int num)
    {
        // Only type 1 forwards num, as a virtual-currency reward; types 0 and 2 ignore num, and
        // any other type reports nothing.
        if (type == 0)
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add("第一天签到获得提示", 1);
            TalkingDataGA.OnEvent("第一天签到获得提示", map);
        }
        else if (type == 1)
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add("第二天签到获得金币", 1);
            TalkingDataGA.OnEvent("第二天签到获得金币", map);
            TDGAVirtualCurrency.OnReward(num, "第二天签到获得金币");
        }
        else if (type == 2)
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add("第三天签到获得体力", 1);
            TalkingDataGA.OnEvent("第三天签到获得体力", map);
        }
    }

    #endregion

    #region 检测商品使用记录
    //检测商品使用记录
    public static void OnPurchase(string item, int itemNumber, int priceInVirtualCurrency) 
    {
        // Purchases and uses go straight to TDGAItem with the caller's item name and counts.
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
        CheckGoldNum();
    }
	
	//当玩家使用物品时，可以通过调用OnUse方法，记录物品的用途及其数量
	public static void OnUse(string item,int itemNumber) 
    {
        TDGAItem.OnUse(item, itemNumber);
        CheckGoldNum();
    }

    public static void SetUserLevel(int level)
    {
        string key = "UserLevel"+level;
        // Each level is reported once. The key is "UserLevel" plus the level, so level 5 uses
        // "UserLevel5", and saving "1" under it blocks later reports for that level. The anonymous
        // device account is set again before the level.
        if (!GameDataManager.GetSetttingData(key,false))
        {
            TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            account.SetAccountType(AccountType.ANONYMOUS);
            account.SetLevel(level);
            GameDataManager.SaveSetting(key, "1");
        }
    }

    #endregion
}
