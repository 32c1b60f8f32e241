/*
 * Boots the game and holds app-wide lifecycle logic on one scene object, reached through Instance.
 * Awake queues every content pack for loading, and a coroutine waits for them to finish before
 * Init prepares saved data and asks three time services at once. The first reply that parses sets
 * GameDataManager.ServerTime and, on a first install, the starting stats. LoadAssetBundlOk gates
 * the pause handler, and IsGameStart gates the per-frame data tick and reminder handling. Pausing
 * schedules reminder IDs 1 to 6, and resuming cancels those same IDs and settles the gold reward
 * for leaving to write a store review.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. CoroutineManager.Instance attaches itself to this object's GameObject, so
    /// this must be set before that is first used.
    /// </summary>
    public static GameManager Instance { get; private set; }
    /// <summary>
    /// Becomes true only at the end of Init; until then OnApplicationPause ignores every pause and
    /// resume.
    /// </summary>
    [HideInInspector]public bool LoadAssetBundlOk;
    /// <summary>
    /// While false, Update skips the data tick, SendLocalNotification returns at once and resume
    /// does not cancel reminders.
    /// </summary>
    [HideInInspector]public bool IsGameStart;
    /// <summary>
    /// Set by the first reply handler that parses a time; every handler checks it first, so later
    /// replies change nothing.
    /// </summary>
    [HideInInspector]public bool IsGetServerTime;
    [HideInInspector]bool IsJailBreakDevice;
    /// <summary>
    /// Read when the app pauses and cleared on the following resume, which decides whether the
    /// review reward is checked.
    /// </summary>
    public bool isAppraiseing;
    /// <summary>
    /// The pause moment as ServerTime plus whole seconds since startup. It stays 0 unless a pause
    /// happened during a review, and 0 blocks the reward.
    /// </summary>
    private long outTime;
    public bool GetIsJailBreak()
    {
        return IsJailBreakDevice;
    }
    private void Awake()
    {
        Instance = this;
        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        AssetBundleManager.Instance.Init();
        // Every declared pack name, taken as ints and cast back to AssetBundleNames for each load
        // call.
        int[] AseetBundlkes = (int[])Enum.GetValues(typeof(AssetBundleNames));
        //加载AseetBundle
        for (int i = 0; i < AseetBundlkes.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)AseetBundlkes[i]);
        }
        // The loads are asynchronous, so Init runs from the coroutine once they report done rather
        // than here.
        StartCoroutine(WaitForLoadAllAssetBundles());
    }
    void Start()
    {
    }
    IEnumerator WaitForLoadAllAssetBundles()
    {
        // Checks once per frame until AssetBundleManager reports that no load is in progress.
        while (AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            yield return 0;
        }
        Init();
    }
    public void Init()
    {
        GameDataManager.Init();
        // Written on every launch, not just the first.
        GameDataManager.SaveSetting("Mission0", "1");
       
        GetServerTime();
        LoadAssetBundlOk = true;
    }
    void Update()
    {
        if (IsGameStart)
        {
            GameDataManager.Instance.Update();
        }
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartMission(int MissionIndex,Action showCall=null)
    {
        // Mission data is prepared before the mission opens. The index is cast straight to
        // MissionName, so both must use the same numbering.
        GameDataManager.InitMissinData(MissionIndex);
        MissionManager.Instance.OpenMission((MissionName)MissionIndex,showCall);
    }
    /// <summary>
    /// 回到主页
    /// </summary>
    public void BackToStart()
    {
        // Ends the case (no data tick or reminders at the title), closes the running mission and the common
        // window, then opens the start window.
        IsGameStart = false;
        MissionManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }
    //服务器时间交互
    public void GetServerTime()
    {
        // Whichever handler first parses its reply wins the race through IsGetServerTime. A reply
        // that fails to parse returns early, which leaves the race open for the others.
        HttpRequestManager.Instance.Request("https://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2", (info) => { hko_gov_hk(info); });
        HttpRequestManager.Instance.Request("http://www.time.ac.cn/timeflash.asp?user=flash", (info) => { time_ac_cn(info); });
        HttpRequestManager.Instance.Request("https://api.m.taobao.com/rest/api3.do?api=mtop.common.getTimestamp",(info) => { taobao_com(info); });
    }
    void hko_gov_hk(string str)
    {
        if (!IsGetServerTime)
        {
            string strtime = string.Empty;
            try
            {
                // Takes the text after the first '=' and keeps its first ten characters, so
                // "a=1234567890123" gives 1234567890 seconds. A reply with no '=', a shorter
                // tail or no number there returns without setting the flag.
                strtime = str.Split('=')[1].Substring(0, 10);
                GameDataManager.ServerTime = int.Parse(strtime);
            }
            catch (Exception)
            {
                return;
            }
            
            ServerBackInfo(GameDataManager.ServerTime);
            IsGetServerTime = true;
        }
    }
    void time_ac_cn(string str)
    {
        if (!IsGetServerTime)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading the reply does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(str);
            }
            catch (Exception)
            {
                return;
            }
            XmlElement root = xmlDoc.DocumentElement;
            // Builds year/month/day hour:minute:second from the children of each /ntsc/time node,
            // in document order. The minutes come from an element named minite. For child values
            // a, b, c, d, e, f the result is "a/b/c d:e:f".
            XmlNodeList nodes = root.SelectNodes("/ntsc/time");
            string strTime = string.Empty;
            foreach (XmlElement node in nodes)
            {
                XmlNodeList ChildNode = node.ChildNodes;
                foreach (XmlElement item in ChildNode)
                {
                    if (item.Name == "year")
                    {
                        strTime += item.InnerText;
                    }
                    else if (item.Name == "month")
                    {
                        strTime += "/" + item.InnerText;
                    }
                    else if (item.Name == "day")
                    {
                        strTime += "/" + item.InnerText;
                    }
                    else if (item.Name == "hour")
                    {
                        strTime += " " + item.InnerText;
                    }
                    else if (item.Name == "minite")
                    {
                        strTime += ":" + item.InnerText;
                    }
                    else if (item.Name == "second")
                    {
                        strTime += ":" + item.InnerText;
                    }
                }
            }
            DateTime time;
            System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
            dtFormat.ShortDatePattern = "yyyy-MM-dd hh:mm:ss";
            time = Convert.ToDateTime(strTime, dtFormat);
            long dsTIme = Norvario.SDK.Tools.GetTimeStamp(time);
            GameDataManager.ServerTime = dsTIme;
            ServerBackInfo(GameDataManager.ServerTime);
            IsGetServerTime = true;
        }
    }
    void taobao_com(string str )
    {
        if (!IsGetServerTime)
        {
            TaoBaoTime taobaoTime = null;

            try
            {
                // JsonUtility fills a TaoBaoTime from the reply; the first ten characters of
                // data.t are then parsed as seconds.
                taobaoTime = (TaoBaoTime)JsonUtility.FromJson(str, typeof(TaoBaoTime));
                string strtime = taobaoTime.data.t.Substring(0, 10);
                GameDataManager.ServerTime = int.Parse(strtime);
            }
            catch (Exception)
            {
                return;
            }
            if (taobaoTime != null)
            {
                ServerBackInfo(GameDataManager.ServerTime);
                IsGetServerTime = true;
            }
           
        }
    }
    void norvario_com(string str)
    {
        if (!IsGetServerTime)
        {
            ServerBackInfo(0);
            IsGetServerTime = true;
        }
    }
    /// <summary>
    /// 首次安装第一次成功连上服务器 获得完用户数据后对数据初始化
    /// </summary>
    void ServerBackInfo(long nowTime)
    {
        // Set on every run once a time arrives. The block below runs only once per install because
        // it saves SaveInstallTime as its own marker.
        GameDataManager.ServerBackInfo = true;
        if (GameDataManager.GetSetttingData("SaveInstallTime", false) == false)
        {
            GameDataManager.MaxAnalyzeQueue = 2;//最大解析数量
            GameDataManager.SaveSetting("InstallTime", nowTime.ToString());//初次安装第一次连高速网络的时间
            GameDataManager.SaveSetting("SaveInstallTime", "1");//记录是否已经保存了数据的时间,当作是否是第一次连接网络的标记
            // First-run stats are 110 HP, 5 gold and no hints, with sound and ads switched on.
            GameDataManager.HP = 110;
            GameDataManager.Gold = 5;
            GameDataManager.TipNum = 0;
            GameDataManager.IsOpenSound = true;
            GameDataManager.IsShowAd = true;
        }
    }
    /// <summary>
    /// 游戏整体速度
    /// </summary>
    public void GameTimeScale(float Scale)
    {
        // Music and effects pitch follow the same scale, so at 0.5 the game and its audio both run
        // at half speed. CoroutineManager's WaitForSeconds delays also stretch, because they use
        // scaled time.
        Time.timeScale = Scale;
        SoundManager.Instance.m_ASBGM.pitch = SoundManager.Instance.m_ASEffect.pitch = Scale;
    }
    void OnApplicationPause(bool value)
    {
        // Pause events are ignored until Init has finished.
        if (LoadAssetBundlOk == false)
        {
            return;
        }
        Debug.Log("===========OnApplicationPause==============>" + value);
        // Leaving the app during a review, so record when it happened.
        if (value && isAppraiseing)//进入后台并且处于评论中
        {
            outTime = GameDataManager.ServerTime + (int)Time.realtimeSinceStartup;
            Debug.Log("序进入后台时  评论" + outTime);
        }
        else
        {
            // Reached on every resume, and also on pauses outside a review, where the
            // isAppraiseing check below does nothing.
            long nowTike = GameDataManager.ServerTime + (int)Time.realtimeSinceStartup;
            Debug.Log("程序从后台进入前台时" + nowTike);
            if (isAppraiseing && !GameDataManager.IsAppraise)
            {
                isAppraiseing = false;
                Debug.Log("程序从后台进入前台时2" + nowTike);
                // Example: a pause at 100 s past ServerTime and a resume at 107 s give 7 > 5, so 5
                // gold is granted once, and IsAppraise blocks any repeat. A return within 5 s only
                // clears isAppraiseing.
                if (nowTike - outTime > 5 && outTime != 0)
                {
                    GameDataManager.IsAppraise = true;
                    GameDataManager.Gold += 5;
                    // Text 110 is formatted with the reward amount.
                    string strTips = string.Format(LanguageManager.GetText(110), 5);
                    UIRoot.Instance.ShowFloatingText(strTips);
                    WindowManager.Instance.CloseWindow(WindowName.Window_Store);
                    WindowManager.Instance.CloseWindow(WindowName.Window_Appraise);
                }
            }
        }

        // A purchase dialog also pauses the app. m_IsPurchasing sends that case to the branch
        // below, so music keeps playing and no reminders are scheduled.
        if (value && !IAPManager.Instance.m_IsPurchasing)
        {
            SendLocalNotification();
            if (SoundManager.Instance)
            {
                SoundManager.Instance.PauseBGM();
            }
        }
        else
        {
            if (GameDataManager.IsGameDataInit)  //游戏数据是否已经加载
            {
                // Time data is refreshed only after game data has been loaded.
                GameDataManager.InitTimeData();
            }
            if (IsGameStart)
            {
                // Cancels the same six IDs that SendLocalNotification schedules.
                CleanNotification();
            }
            if (SoundManager.Instance)
                SoundManager.Instance.PlayBGM();
        }

    }
    /// <summary>
    /// 生成推送通知
    /// </summary>
    public void SendLocalNotification()
    {
        if (IsGameStart == false)
            return;
        if (GameDataManager.Instance == null) return;
        // The clue whose analysis ends soonest gets reminder ID 1.
        Clue analyzeIngLeastFinishingTime = GameDataManager.Instance.GetAnalyzeingLeastFinishTime();
        //最短时间线索
        if (analyzeIngLeastFinishingTime != null)
        {
            // Seconds left equal the finish time minus (ServerTime + seconds since startup), then
            // converted to milliseconds. For example, a finish 300 s ahead gives 300000.
            long time0 = analyzeIngLeastFinishingTime.ReasoningFinishTime - GameDataManager.ServerTime - (int)Time.realtimeSinceStartup;
            long timer0 = time0 * 1000;
            string title0 = LanguageManager.GetText("NT001");
            LocalNotification.SendNotification(1, timer0, "", title0, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "", null, "default");
        }
        //体力恢复
        if (GameDataManager.HP < GameDataManager.maxHp)
        {
            //最大恢复体力时间
            long time1 = GameDataManager.maxHp * GameDataManager.resumeHpTime;
            // ID 2 is sent only while HP is below the maximum; its offset is maxHp times
            // resumeHpTime.
            long timer = time1;
            long timer1 = timer * 1000;
            string title1 = LanguageManager.GetText("NT002");
            if (timer > 0)
                LocalNotification.SendNotification(2, timer1, "", title1, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "", null, "default");
        }
        //有奖时通知
        long time2 = GameDataManager.RemainSignTime() * 1000;
        // ID 3 is based on RemainSignTime and is skipped when that value is not positive.
        long timer2 = time2;
        string title2 = LanguageManager.GetText("NT003");
        if (time2 > 0)
            LocalNotification.SendNotification(3, timer2, "", title2, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "", null, "default");
        //离线推送1
        long time3 = 172800000;
        //两天
        string title3 = LanguageManager.GetText("NT004");
        // IDs 4 to 6 are always scheduled, at fixed offsets of two, three and seven days in
        // milliseconds. A resume cancels them when IsGameStart is true.
        LocalNotification.SendNotification(4, time3, "", title3, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "", null, "default");
        //离线推送2
        long time4 = 259200000;
        //三天
        string title4 = LanguageManager.GetText("NT005");
        LocalNotification.SendNotification(5, time4, "", title4, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "", null, "default");
        //离线推送3
        long time5 = 604800000;
        //七天
        string title5 = LanguageManager.GetText("NT006");
        LocalNotification.SendNotification(6, time5, "", title5, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "", null, "default");
    }
    void CleanNotification()
    {
        // These IDs must stay in step with the ones SendLocalNotification uses.
        LocalNotification.CancelNotification(1);
        LocalNotification.CancelNotification(2);
        LocalNotification.CancelNotification(3);
        LocalNotification.CancelNotification(4);
        LocalNotification.CancelNotification(5);
        LocalNotification.CancelNotification(6);
    }
}
