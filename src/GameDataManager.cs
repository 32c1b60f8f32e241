/*
 * Holds the game's player state: settings, stamina, sign-in, ads, tips, tutorial flags, chat flags
 * and the per-mission saves for clues, reasons, roles, guesses and the guess map. Static
 * dictionaries are loaded from bundled JSON assets or from FileManager save files, and every
 * change is written back at once by rewriting the whole file. Init must run first. InitMissinData
 * then sets m_MissionDataFileName, which names every per-mission save and prefixes its key. Its
 * owner must call Update every frame, which runs the once-a-second stamina and ad tick and
 * finishes timed clue analyses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDataManager
{
    public static bool ServerBackInfo = false;

    public static bool IsShowAd = true;

    /// <summary>
    /// Unix seconds taken from the local clock when the class is first used. Later "now" values in
    /// this class are ServerTime plus Time.realtimeSinceStartup, so they advance with app run time.
    /// </summary>
    public static long ServerTime = (long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;

    /// <summary>
    /// Seconds left until the next stamina point, refreshed by FunUpdate. The static resumeHpTime
    /// is set before any instance exists, so this starts at 300.
    /// </summary>
    public long mOverTime = resumeHpTime;

    private static GameDataManager m_Instance;

    public static bool IsGameDataInit = false;

    public static bool IsDebugTest = false;

    public static bool TalkingData = true;

    /// <summary>
    /// Needs nowMissinClues, so InitMissinData must have run first. The first call runs FunUpdate
    /// at once because attackTimer starts at 0. After that, FunUpdate runs about once per
    /// attackTime (1 second), because the timer counts down by deltaTime and is clamped to exactly
    /// 0 before it is compared.
    /// </summary>
    public void Update()
    {
        if (attackTimer > 0)
            attackTimer -= Time.deltaTime;
        if(attackTimer < 0)
        {
            attackTimer = 0;
        }
        if (attackTimer == 0)
        {
            FunUpdate();
            attackTimer = attackTime;
        }

        long endTime = Norvario.SDK.Tools.Timestamp();
        bool hasAnalyze = false;
        for (int i = 0; i < nowMissinClues.Clues.Count; i++)
        {

            Clue clue = nowMissinClues.Clues[i];
            if (clue.IsAnalyze)
            {
                // Remaining analysis time against the same clock used elsewhere. Example: finish
                // 1000, ServerTime 900 and realtime 95.5 give dt 4.5; at realtime 100, dt is 0 and
                // the clue completes.
                float dt = (clue.ReasoningFinishTime - ServerTime - Time.realtimeSinceStartup);
                if (dt <= 0)
                {
                    // On completion the flag is cleared, the finish time is set to -1 and
                    // StateAnalyze becomes 1. This is the state IsCluesAnalyzeOk and
                    // IsMissionClueAnalyzeAll check, and the clue is saved before anything is
                    // notified.
                    clue.IsAnalyze = false;
                    clue.ReasoningFinishTime = -1;
                    clue.StateAnalyze = 1;
                    AnalyzeTip.Instance.ShowTip(clue);
                    Instance.SaveMissionClues();
                    // Only clues with AnalyzeOrAsk 1 report to the running mission, and only when
                    // a mission object exists.
                    if (clue.AnalyzeOrAsk==1 && MissionManager.Instance != null && MissionManager.Instance.m_MissionNow != null)
                    {
                        MissionManager.Instance.m_MissionNow.AnalyzeOk(clue.ID);
                    }
                    NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshClueItem);
                    // Removal happens after the save above, so the shorter queue reaches disk only
                    // with the next SaveMissionClues call.
                    Instance.RemoveAnalyzeingClue(clue.ID);
                }
                else
                {
                    // A clue still running is put back in the queue on every frame.
                    // AddAnalyzeingClue ignores IDs already present, so it saves and notifies only
                    // the first time.
                    Instance.AddAnalyzeingClue(clue.ID);
                }
                hasAnalyze = true;
            }
        }
        // When no clue is analysing, any IDs left in the queue are dropped from memory. Nothing is
        // saved here.
        if (!hasAnalyze)
        {
            nowMissinClues.AnalyzeingClues.Clear();
        }
    }
    /// <summary>
    /// Interval in seconds between FunUpdate ticks. attackTimer below counts down to the next tick.
    /// </summary>
    float attackTime = 1.0f;
    float attackTimer = 0;
    /// <summary>
    /// Runs once per tick: stamina countdown and regeneration, mission role update, the saved exit
    /// time, a one-time low-stamina guide on Mission1, and the hourly ad-count reset.
    /// </summary>
    private void FunUpdate()
    {
        long endTime = ServerTime + (long)Time.realtimeSinceStartup;
        if(HP< maxHp)
        {
            // mfOverTime is the absolute time the next point is due. Example: mfOverTime 1300 and
            // endTime 1000 give 299. At endTime 1299 the result reaches 0, and the block below
            // grants the point.
            mOverTime = mfOverTime - endTime-1;
        }

        if (HP < maxHp)
        {
            if (mOverTime <= 0)
            {
                // The next point is scheduled before HP changes. The HP setter only schedules when
                // mfOverTime is 0, so this value stands. If HP reaches maxHp, the setter resets
                // mfOverTime to 0.
                mfOverTime = resumeHpTime + endTime;
                HP = HP + 1;
                if (HP >= maxHp)
                {
                    HP = maxHp;
                }
            }

            // The remaining seconds are persisted every tick, so InitTimeData can resume the
            // countdown on the next launch.
            FOverTime = mOverTime;
        }
        else
        {
            mOverTime = 0;
            FOverTime = mOverTime;
        }

        // Requires missionRole, which InitMissinRoleData loads.
        missionRole.Update();

        OutGameTime = endTime; //更新离开游戏的时间
        // The low-stamina guide opens once per session: guideing stays true after it opens. It
        // needs HP under 20, the ShowGuideHP setting not set, Mission1 as LastMission, and the
        // chat and close-case windows not open. The guess map must also be absent or not yet
        // verified.
        if (HP< 20 && !GetSetttingData("ShowGuideHP", false) && !this.guideing)
        {
            if (IsNowMission(MissionName.Mission1))
            {
                Window_Chat win = Window_Chat.GetWindow();
                if (win == null || (win != null && !win.IsOpen))
                {
                    GuessReasonMap map = GuessReasonMap.Instance;
                    if (map == null || (map != null && !map.IsVerifyOver))
                    {
                        Window_CloseCase closeWin = Window_CloseCase.GetWindow();
                        if (closeWin == null || (closeWin != null && !closeWin.IsOpen))
                        {
                            guideing = true;
                            if (IsNowMission(MissionName.Mission1))
                            {
                                GameFactory.ShowGuideHP();
                            }
                        }
                    }
                }
            }
        }
        // Resets the ad count whenever the SDK timestamp passes AdRefenshTime, then sets the next
        // reset 3599 timestamp units later. Because AdRefenshTime starts at 0, the first tick
        // resets the count.
        if(Norvario.SDK.Tools.Timestamp()> AdRefenshTime)
        {
            AdCount = 0;
            AdRefenshTime = Norvario.SDK.Tools.Timestamp() + 3599;
        }
    }

    public bool IsRole2Main;

    /// <summary>
    /// Set when the low-stamina guide opens, so FunUpdate does not open it again.
    /// </summary>
    public bool guideing = false;

    /// <summary>
    /// Created on first access and kept for the process. Static methods that reach instance data go
    /// through this one object.
    /// </summary>
    public static GameDataManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameDataManager();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Order matters: settings must be loaded before InitTimeData reads HP. InitGuide must run
    /// before InitMissinData, whose operation data depends on IsGuideOk. IsGameDataInit is set only
    /// after every loader returns.
    /// </summary>
    public static void Init()
    {
        InitConfigData();
        InitSettingData();
        InitChatsData();
        InitCluesData();
        InitReasonsData();
        InitGuide();
        InitTimeData();
        InitTipData();
        IsGameDataInit = true;
    }

    /// <summary>
    /// Grants stamina earned while the game was closed. Example: OutGameTime 9000 and now 10000
    /// give offTime 1000 and addHp 3 (1000 / 300). HP 50 becomes 53, and the result is capped at
    /// maxHp.
    /// </summary>
    public static void InitTimeData()
    {
        long endTime = ServerTime + (long)Time.realtimeSinceStartup;
        if (HP < maxHp && OutGameTime > 0)
        {
            long offTime = endTime - OutGameTime;
            long addHp = offTime / resumeHpTime;
            if (addHp > 0)
            {
                HP += (int)addHp;
                if (HP > maxHp)
                {
                    HP = maxHp;
                }
            }
            if (HP < maxHp)
            {
                // When points were just added, the HP setter has already set mfOverTime to now +
                // 300, and it is pulled back by offTime. Otherwise mfOverTime is still 0, so the
                // countdown saved in FOverTime resumes from now.
                if (mfOverTime != 0)
                {
                    mfOverTime -= offTime;
                }
                else
                {
                    mfOverTime = endTime + FOverTime;
                }
            }
        }
        // Resets the exit time, so the next offline span is measured from this launch.
        OutGameTime = endTime;
    }

    /// <summary>
    /// Loads the static game tables from the gamedatas bundle. Guess and close-case entries are
    /// indexed by ID, and Dictionary.Add throws on a duplicate ID. Role data gets Init before it is
    /// stored on the instance.
    /// </summary>
    public static void InitConfigData()
    {
        UnityEngine.TextAsset t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GuessData");
        JsonGuessData jgd = null;
        try
        {
            jgd = JsonUtility.FromJson<JsonGuessData>(t.text);
        }
        catch (Exception e)
        {
            Debug.LogError("GuessData-配置损坏！" + e.ToString());
        }
        // Rebuilt on every call, so a second InitConfigData replaces the tables instead of merging
        // into them.
        mGuessDataDic = new Dictionary<string, GuessDataInfo>();
        for (int i = 0; i < jgd.GuessData.Count; i++)
        {
            mGuessDataDic.Add(jgd.GuessData[i].GuessID, jgd.GuessData[i]);
        }

        t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "CloseCase");
        CloseCaseData cc = null;
        try
        {
            cc = JsonUtility.FromJson<CloseCaseData>(t.text);
        }
        catch (Exception e)
        {
            Debug.LogError("CloseCase-配置损坏！" + e.ToString());
        }
        mCloseCaseDataDic = new Dictionary<string, CloseCaseInfo>();
        for (int i = 0; i < cc.CloseCase.Count; i++)
        {
            mCloseCaseDataDic.Add(cc.CloseCase[i].ID, cc.CloseCase[i]);
        }

        t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "RoleData");
        RoleDatas rd = JsonUtility.FromJson<RoleDatas>(t.text);
        if (rd != null)
        {
            rd.Init();
            Instance.roleData = rd;
        }
        else
        {
            Instance.roleData = null;
            Debug.LogError("初始角色失败");
        }

        t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "DefaultRole");
        NormalShowRole nsr = JsonUtility.FromJson<NormalShowRole>(t.text);
        if (rd != null)
        {
            Instance.normalShowRole = nsr;
        }
        else
        {
            Instance.normalShowRole = null;
        }
    }

    /// <summary>
    /// Base clue table from the bundle. nowMissinClues below is the player's saved clue state for
    /// the current mission.
    /// </summary>
    public CluesData clues;
    CluesData nowMissinClues;
    /// <summary>
    /// Base reason table. nowMissinReasons holds the reasons the player has in the current mission.
    /// </summary>
    ReasonsData reasons;
    ReasonsData nowMissinReasons;
    /// <summary>
    /// Base role table. missionRole holds the roles unlocked in the current mission.
    /// </summary>
    RoleDatas roleData;
    RoleDatas missionRole;
    JsonGuessData missionGuessData;//剧情需要的猜测

    public static GuessReasonMapData missonGRMapData;
    public static ReasonMapDatas reasonMapDatas;//推论树的数据

    NormalShowRole normalShowRole;//预生成角色数据表

    /// <summary>
    /// The current mission's enum name. It is the file name of the operation dictionary and the
    /// prefix of the Clues, Reasons, Role, GuessData and GuessMapData saves. Save methods skip
    /// writing when ExtendClass.IsNull reports it.
    /// </summary>
    public static string m_MissionDataFileName;
    /// <summary>
    /// Sets the file name first because every loader after it reads it. InitOperationData then
    /// discards saved answers unless the tutorial is complete.
    /// </summary>
    public static void InitMissinData(int MissionIndex)
    {
        m_MissionDataFileName = ((MissionName)MissionIndex).ToString();

        InitOperationData();

        Instance.InitMissinCluseData();
        Instance.InitMissinReasonsData();
        Instance.InitMissinRoleData();
        Instance.InitMisssionGuessData();
        Instance.InitMisssionGuessMapData();
    }
    public static void InitCluesData()
    {
        // Loads the base clue table. A null parse result leaves clues null and logs an error.
        TextAsset t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Clues");
        CluesData cd = JsonUtility.FromJson<CluesData>(t.text);
        if (cd != null)
        {
            cd.Init();
            Instance.clues = cd;
        }
        else
        {
            Instance.clues = null;
            Debug.LogError("初始线索失败");
        }
    }

    /// <summary>
    /// Reads "&lt;Mission&gt;Clues". A missing save or a parse failure gives an empty CluesData,
    /// and Init runs on either result.
    /// </summary>
    public void InitMissinCluseData()
    {
        string m_Bufferkey = m_MissionDataFileName + "Clues";

        //读取玩家存档数据
        string data = FileManager.ReadFile(m_Bufferkey);
        CluesData t = null;
        try
        {
            t = JsonUtility.FromJson<CluesData>(data);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        if (t == null)
        {
            t = new CluesData();
        }
        nowMissinClues = t;
        nowMissinClues.Init();
    }
    /// <summary>
    /// Works only after mission clues are loaded. The sound plays first. The clue is then looked up
    /// in the base table and added to the mission set, and is saved unless save is false. The
    /// current mission is asked to check the new clue, and the base-table clue is returned.
    /// </summary>
    public Clue AddClue(string clueID, bool save = true)
    {
        if (nowMissinClues != null)
        {
            SoundManager.Instance.PlayEffect(SoundName.unLock_e);
            Clue t = clues.GetClueById(clueID);
            if (t == null)
            {
                Debug.LogError("--------AddClue is null--------:" + clueID);
            }
            nowMissinClues.AddClue(t);
            if (save)
            {
                SaveMissionClues();
            }

            // Clue "1217" also sets the analytics user level to 10.
            if (clueID == "1217")           //第3关神秘女子出现，解锁网商等级10级
            {
                GameAnalysis.SetUserLevel(10);
            }
            MissionManager.Instance.m_MissionNow.CheckGetClue();
            return t;
        }
        return null;
    }
    /// <summary>
    /// Each clue is added and saved on its own. The RefreshGetClue notification is sent once after
    /// all of them, and an empty call sends nothing.
    /// </summary>
    public void AddClues(params string[] Values)
    {
        if (Values.Length == 0)
        {
            return;
        }

        for (int i = 0; i < Values.Length; i++)
        {
            AddClue(Values[i]);
        }
        NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGetClue);
    }
    /// <summary>
    /// Type 1 clues need StateAnalyze above 0, and type 2 clues need StateAsk above 0. Unknown IDs
    /// and other types give false.
    /// </summary>
    public bool IsCluesAnalyzeOk(string clueID)
    {
        Clue t = nowMissinClues.GetClueById(clueID);
        if (t!=null && t.AnalyzeOrAsk==1)
        {
            if (t.StateAnalyze > 0)
                return true;
        }
        else if(t!=null && t.AnalyzeOrAsk ==2)
        {
            if (t.StateAsk > 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Duplicates are ignored. Only a new ID triggers the save and the RefreshAnalyzeQueue
    /// notification.
    /// </summary>
    public void AddAnalyzeingClue(string clueID)
    {
        if (!nowMissinClues.AnalyzeingClues.Contains(clueID))
        {
            nowMissinClues.AnalyzeingClues.Add(clueID);
            Instance.SaveMissionClues();
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshAnalyzeQueue);
        }
    }
    /// <summary>
    /// Removes only the first match and does not save.
    /// </summary>
    public void RemoveAnalyzeingClue(string clueID)
    {
        for (int i = 0; i < nowMissinClues.AnalyzeingClues.Count; i++)
        {
            if (nowMissinClues.AnalyzeingClues[i] == clueID)
            {
                nowMissinClues.AnalyzeingClues.RemoveAt(i);
                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshAnalyzeQueue);
                break;
            }
        }
    }
    public int GetAnalyzeingCount()
    {
        return nowMissinClues.AnalyzeingClues.Count;
    }
    /// <summary>
    /// An index past the end gives string.Empty.
    /// </summary>
    public string GetAnalyzeingClueByIndex(int index)
    {
        if (nowMissinClues.AnalyzeingClues.Count > index)
        {
            return nowMissinClues.AnalyzeingClues[index];
        }
        return string.Empty;
    }
    /// <summary>
    /// Linear scan for the queued clue with the smallest ReasoningFinishTime. On ties the first one
    /// wins. The result is null when the queue is empty or no time is below the starting bound of
    /// 999999 plus the SDK timestamp.
    /// </summary>
    public Clue GetAnalyzeingLeastFinishTime()
    {
        float t = 999999 + Norvario.SDK.Tools.Timestamp();
        Clue clue = null;
        if (nowMissinClues != null)
        {
            for (int i = 0; i < nowMissinClues.AnalyzeingClues.Count; i++)
            {
                Clue c = Instance.GetMissionClue(nowMissinClues.AnalyzeingClues[i]);
                if (t > c.ReasoningFinishTime)
                {
                    t = c.ReasoningFinishTime;
                    clue = c;
                }
            }
        }
        return clue;
    }
    /// <summary>
    /// Returns the list held inside nowMissinClues, so changes to it affect the mission data.
    /// </summary>
    public List<Clue> GetMissionClues()
    {
        return nowMissinClues.Clues;
    }
    public Clue GetMissionClue(string clueID)
    {
        return nowMissinClues.GetClueById(clueID);
    }

    /// <summary>
    /// Analysis clues count as unfinished at StateAnalyze 0, or at 1 when not yet viewed. Every
    /// other clue is unfinished while StateAsk is 0. An empty list gives true.
    /// </summary>
    public bool IsMissionClueAnalyzeAll()
    {
        List<Clue> data = Instance.GetMissionClues();
        bool hasUnfinished = false;
        foreach (var item in data)
        {
            if (item.AnalyzeOrAsk == 1)//分析
            {
                if (item.StateAnalyze == 0 ||
                    (item.StateAnalyze == 1 && !item.IsView))
                {
                    hasUnfinished = true;
                    break;
                }
            }
            else//询问
            {
                if (item.StateAsk == 0)
                {
                    hasUnfinished = true;
                    break;
                }
            }
        }
        return !hasUnfinished;
    }
    /// <summary>
    /// Serialises the whole mission clue set, analysis queue included, to "&lt;Mission&gt;Clues".
    /// </summary>
    public void SaveMissionClues()
    {

        if (nowMissinClues != null && !ExtendClass.IsNull(m_MissionDataFileName))
        {
            string jsonStr = JsonUtility.ToJson(nowMissinClues);
            string key = m_MissionDataFileName + "Clues";
            FileManager.WriteFile(key, jsonStr);
        }
    }
    /// <summary>
    /// Replaces the mission clues with an empty, initialised set and saves it at once.
    /// </summary>
    public void ClearMissionClues()
    {
        nowMissinClues = new CluesData();
        nowMissinClues.Init();
        SaveMissionClues();
    }

    /// <summary>
    /// The base reasons come from the bundle. The reason tree view state is one global save,
    /// "ReasonsMapData", shared by all missions. It falls back to an empty ReasonMapDatas.
    /// </summary>
    public static void InitReasonsData()
    {
        //初始化推论-基础数据-样板数据
        UnityEngine.TextAsset t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Reasons");
        ReasonsData rd = JsonUtility.FromJson<ReasonsData>(t.text);
        if (rd != null)
        {
            rd.Init();
            Instance.reasons = rd;
        }
        else
        {
            Instance.reasons = null;
            Debug.LogError("初始推论失败");
        }

        //初始化推论树-展示数据
        string m_bufferkey = "ReasonsMapData";

        string data = FileManager.ReadFile(m_bufferkey);
        ReasonMapDatas mapDatas = null;
        try
        {
            mapDatas = JsonUtility.FromJson<ReasonMapDatas>(data);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        if (mapDatas == null)
        {
            mapDatas = new ReasonMapDatas();
        }
        reasonMapDatas = mapDatas;
        reasonMapDatas.Init();
    }
    /// <summary>
    /// Reads "&lt;Mission&gt;Reasons", falling back to an empty ReasonsData. Init runs on either
    /// result.
    /// </summary>
    public void InitMissinReasonsData()
    {
        string m_bufferkey = m_MissionDataFileName + "Reasons";
        //读取玩家存档数据
        string data = FileManager.ReadFile(m_bufferkey);
        ReasonsData t = null;
        try
        {
            t = JsonUtility.FromJson<ReasonsData>(data);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        if (t == null)
        {
            t = new ReasonsData();
        }
        nowMissinReasons = t;
        nowMissinReasons.Init();
    }
    /// <summary>
    /// Runs only when mission clue data is loaded. The reason is taken from the base table, added
    /// to the mission reasons and saved unless save is false.
    /// </summary>
    public void AddReason(string reasonID, bool save = true)
    {
        if (nowMissinClues != null)
        {
            Reason t = reasons.GetReasonById(reasonID);
            nowMissinReasons.AddReason(t);
            if (save)
            {
                SaveMissionReason();
            }
        }
    }
    public List<Reason> GetMissionReason()
    {
        return nowMissinReasons.Reasons;
    }
    public Reason GetMissionReasonByID(string clueID)
    {
        return nowMissinReasons.GetReasonById(clueID);
    }

    //从基础数据表中获取数据用于添加
    public Reason GetReasonById(string ID)
    {
        return reasons.GetReasonById(ID);
    }
    /// <summary>
    /// True only when the tree list exists and has at least one entry.
    /// </summary>
    public bool HaveReasonMapData()
    {
        if (reasonMapDatas != null&& reasonMapDatas.reasonMapDatas!=null)
        {
            if(reasonMapDatas.reasonMapDatas.Count>0)
            return true;
        }
        return false;
    }
    /// <summary>
    /// Stores a new object built from five fields of the argument, not the argument itself. Nothing
    /// is written to file here.
    /// </summary>
    public void AddReasonMapData(ReasonMapData data)
    {
        ReasonMapData newData = new ReasonMapData();
        newData.reasonID = data.reasonID;
        newData.canTouch = data.canTouch;
        newData.gridPos = data.gridPos;
        newData.reasonLv = data.reasonLv;
        newData.parentItemReasonID = data.parentItemReasonID;
        reasonMapDatas.reasonMapDatas.Add(newData);
    }
    public void SaveMissionReason()
    {
        if (nowMissinReasons != null && !ExtendClass.IsNull(m_MissionDataFileName))
        {
            string jsonStr = JsonUtility.ToJson(nowMissinReasons);
            string key = m_MissionDataFileName + "Reasons";
            FileManager.WriteFile(key, jsonStr);
        }
    }

    /// <summary>
    /// Reads "&lt;Mission&gt;Role", falling back to an empty RoleDatas. Init runs on either result.
    /// </summary>
    public void InitMissinRoleData()
    {
        string m_bufferkey = m_MissionDataFileName;
        string key = m_bufferkey + "Role";
        //读取玩家存档数据
        string data = FileManager.ReadFile(key);
        RoleDatas t = null;
        try
        {
            t = JsonUtility.FromJson<RoleDatas>(data);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        if (t == null)
        {
            t = new RoleDatas();
        }
        missionRole = t;
        missionRole.Init();
    }
    /// <summary>
    /// Gives the role's NameID from the base table, or string.Empty for an unknown ID.
    /// </summary>
    public string GetRoleNameByID(string RoleID)
    {
        RoleInfo t = roleData.GetRoleById(RoleID);
        if (t != null)
        {
            return t.NameID;
        }
        return string.Empty;
    }
    /// <summary>
    /// Looks up the base role and keeps the object that missionRole.AddRole returns. It saves
    /// unless save is false, then notifies RefreshRedIcon. IDs of two characters or fewer fail
    /// without logging.
    /// </summary>
    public RoleInfo AddRole(string RoleID,bool save=true)
    {
        if (nowMissinClues != null)
        {
            RoleInfo t = roleData.GetRoleById(RoleID);
            if (t != null)
            {
                t=missionRole.AddRole(t);
                if (save)
                {
                    SaveMissionCharacter();
                }
                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon);
                return t;
            }
            else
            {
                if (RoleID.Length > 2)
                    Debug.LogError("添加解锁角色失败! RoleID:" + RoleID);
            }
        }
        return null;
    }

    public List<RoleInfo> GetMissionRole()
    {
        return missionRole.RoleData;
    }
    /// <summary>
    /// Finds the DefaultRole entry whose ID equals LastMission + 1 as text. Example: LastMission 0
    /// looks for "1", and when several match the last one wins. Roles listed there come from the
    /// base table even if not unlocked; any other role comes from the mission's unlocked set.
    /// </summary>
    public RoleInfo GetMissionRoleByID(string roleID)
    {
        NormalShowRoleInfo data=null;
        for (int i = 0; i < normalShowRole.DefaultRole.Count; i++)
        {
            if ((LastMission+1).ToString() == normalShowRole.DefaultRole[i].ID)
            {
                data = normalShowRole.DefaultRole[i];
            }
        }
        
        if (data != null)
        {
            for (int j = 0; j < data.RoleIDS.Length; j++)
            {
                if (data.RoleIDS[j] == roleID)
                {
                    return roleData.GetRoleById(roleID);
                }
            }
        }
        return missionRole.GetRoleById(roleID);
    }
    /// <summary>
    /// Writes the unlocked roles to "&lt;Mission&gt;Role".
    /// </summary>
    public void SaveMissionCharacter()
    {
        if (missionRole != null && !ExtendClass.IsNull(m_MissionDataFileName))
        {
            string jsonStr = JsonUtility.ToJson(missionRole);
            string m_bufferkey = m_MissionDataFileName;
            string key = m_bufferkey + "Role";
            FileManager.WriteFile(key, jsonStr);
        }
    }




    /// <summary>
    /// Loads tutorial flags from "Guide". If GuideOK is not "1", it deletes the Role, Clues,
    /// GuessData, GuessMapData and Reasons saves of every MissionName and clears the flags. The
    /// operation files, named by the mission alone, are not deleted here; InitOperationData ignores
    /// their content instead.
    /// </summary>
    public static void InitGuide()
    {
        SerializationDictionary<string, string> data = null;
        try
        {
            data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Guide"));
        }
        catch (Exception e)
        {
            Debug.LogError("引导存档损坏！" + e.ToString());
        }
        if (data == null)
        {
            m_GuideDic = new Dictionary<string, string>();
        }
        else
        {
            m_GuideDic = data.ToDictionary();
        }
        if (!IsGuideOk)
        {
            string[] names = System.Enum.GetNames(typeof(MissionName));
            foreach (string item in names)
            {
                string key = item + "Role";
                FileManager.DeleteFile(key);
                key = item + "Clues";
                FileManager.DeleteFile(key);
                key = item + "GuessData";
                FileManager.DeleteFile(key);
                key = item + "GuessMapData";
                FileManager.DeleteFile(key);
                key = item + "Reasons";
                FileManager.DeleteFile(key);
            }
            m_GuideDic = new Dictionary<string, string>();
        }

        //读取玩家机智引导的存档
        data = null;
        try
        {
            data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("SayChatData"));
        }
        catch (Exception e)
        {
            Debug.LogError("聊天存档损坏！" + e.ToString());
        }
        // Chat-watch flags from "SayChatData" are kept only when the tutorial is complete.
        // Otherwise they start empty.
        if (data == null)
        {
            m_ChatDataDic = new Dictionary<string, string>();
        }
        else
        {
            if (IsGuideOk)
            {
                m_ChatDataDic = data.ToDictionary();
            }
            else
            {
                m_ChatDataDic = new Dictionary<string, string>();
            }
        }
    }
    /// <summary>
    /// Clears memory only. The file keeps its content until the next SaveWatchChatData rewrites it.
    /// </summary>
    public static void ClearSayChatData()
    {
        m_ChatDataDic = new Dictionary<string, string>();
    }

    /// <summary>
    /// Only the stored value "1" counts as true. A missing key gives false.
    /// </summary>
    public static bool GetGuideData(string key)
    {
        string value;
        if (m_GuideDic.TryGetValue(key, out value))
        {
            return value == "1" ? true : false;
        }
        return false;
    }

    /// <summary>
    /// 新手引导是否完成
    /// </summary>
    public static bool IsGuideOk
    {
        get
        {
            return GetGuideData("GuideOK");
        }
    }

    /// <summary>
    /// Flags are only ever set to "1", and the whole dictionary is rewritten each time. Setting
    /// GuideOK also writes the current mission's operation, role, reason and clue data.
    /// </summary>
    public static void SaveGuideData(string key)
    {
        if (m_GuideDic.ContainsKey(key))
        {
            m_GuideDic[key] = "1";
        }
        else
        {
            m_GuideDic.Add(key, "1");
        }
        string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_GuideDic));
        FileManager.WriteFile("Guide", data);
        if (key == "GuideOK")
        {
            SaveOperationData();
            if (GameDataManager.Instance != null)
            {
                GameDataManager.Instance.SaveMissionCharacter();
                GameDataManager.Instance.SaveMissionReason();
                GameDataManager.Instance.SaveMissionClues();
            }
        }
    }
    /// <summary>
    /// Clears the tutorial flags in memory only.
    /// </summary>
    public void ClearGuide()
    {
        m_GuideDic = new Dictionary<string, string>();
    }

    /// <summary>
    /// Reads "&lt;Mission&gt;GuessData", falling back to an empty JsonGuessData. Init runs on
    /// either result.
    /// </summary>
    public void InitMisssionGuessData()
    {
        string m_bufferkey = m_MissionDataFileName;
        string key = m_bufferkey + "GuessData";
        //读取玩家存档数据
        string data = FileManager.ReadFile(key);
        JsonGuessData t = null;
        try
        {
            t = JsonUtility.FromJson<JsonGuessData>(data);
        }
        catch (Exception e)
        {
            Debug.LogError("GuessData-配置损坏！" + e.ToString());
        }
        if (t != null)
        {
            missionGuessData = t;
        }
        else
        {
            missionGuessData = new JsonGuessData();
        }
        missionGuessData.Init();
    }
    /// <summary>
    /// Looks in the base guess table. An unknown ID gives null.
    /// </summary>
    public GuessDataInfo GetGuessDataInfo(string guessId)
    {
        GuessDataInfo info;
        mGuessDataDic.TryGetValue(guessId, out info);
        return info;
    }

    public GuessDataInfo GetMissionGuessInfoByID(string guessId)
    {
        return missionGuessData.GetGuessInfoById(guessId);
    }

    public List<GuessDataInfo> GetMissionGuess()
    {
        return missionGuessData.GuessData;
    }
    public void RemoveMissionGuess(string guessId)
    {
        missionGuessData.RemoveGuess(guessId);
        SaveMissionGuessData();
    }
    /// <summary>
    /// Copies the base guess into the mission set, saves unless save is false and notifies
    /// RefreshRedIcon. An unknown ID of three characters or more is logged, shorter ones fail
    /// silently, and null is returned either way.
    /// </summary>
    public GuessDataInfo AddGuess(string guessId, bool save = true)
    {
        GuessDataInfo item;
        mGuessDataDic.TryGetValue(guessId, out item);
        if (item != null)
        {
            missionGuessData.AddGuessInfo(item);
            if (save)
            {
                SaveMissionGuessData();
            }
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon);
        }
        else
        {
            if (guessId.Length > 2)
                Debug.LogError("添加猜想失败!-没有对应的猜想:" + guessId);
        }
        return item;
    }
    public void SaveMissionGuessData()
    {
        if (missionGuessData != null && !ExtendClass.IsNull(m_MissionDataFileName))
        {
            string jsonStr = JsonUtility.ToJson(missionGuessData);
            string m_bufferkey = m_MissionDataFileName;
            string key = m_bufferkey + "GuessData";
            FileManager.WriteFile(key, jsonStr);
        }
    }

    /// <summary>
    /// 是否所有的猜想都已经验证
    /// </summary>
    /// <returns></returns>
    public bool IsAllGuessOk()
    {
        // Checks only base guesses whose ID has a digit at index 1 equal to the current mission's
        // enum value plus one. Example: enum value 1 matches IDs like "G2003". Each needs a
        // verified guess map item. For mission 1, G1001 and G1002 are exempt. A short ID or a
        // non-digit at index 1 throws.
        foreach (var item in mGuessDataDic)
        {
            string id = item.Key;
            string str = id.Substring(1, 1);
            int lNum = int.Parse(str);
            int nowMission = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            if (nowMission == lNum)
            {
                if (lNum == 1)
                {
                    if (id != "G1001" && id != "G1002")
                    {
                        GuessReasonMapItem t = Instance.GetMissionGuessMapDataByID(id);
                        if (t == null || (t != null && !t.IsVerify))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    GuessReasonMapItem t = Instance.GetMissionGuessMapDataByID(id);
                    if (t == null || (t != null && !t.IsVerify))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Reads "&lt;Mission&gt;GuessMapData", falling back to an empty GuessReasonMapData. Init runs
    /// on either result.
    /// </summary>
    public void InitMisssionGuessMapData()
    {
        string m_bufferkey = m_MissionDataFileName;
        string key = m_bufferkey + "GuessMapData";
        //读取玩家存档数据
        string data = FileManager.ReadFile(key);
        GuessReasonMapData t = null;
        try
        {
            t = JsonUtility.FromJson<GuessReasonMapData>(data);
        }
        catch (Exception e)
        {
            Debug.LogError("GuessReasonMapData-配置损坏！" + e.ToString());
        }
        if (t != null)
        {
            missonGRMapData = t;
        }
        else
        {
            missonGRMapData = new GuessReasonMapData();
        }
        missonGRMapData.Init();
    }
    public GuessReasonMapItem GetMissionGuessMapDataByID(string guessId)
    {
        return missonGRMapData.GetItemById(guessId);
    }
    public void RemoveMissionGuessMapData(string guessId)
    {
        missonGRMapData.RemoveMapData(guessId);
        SaveMissionGuessMapData();
    }

    /// <summary>
    /// Builds a new list of the verified items. The items themselves are shared with
    /// missonGRMapData.
    /// </summary>
    public List<GuessReasonMapItem> GetMissionVerifyMapData()
    {
        List<GuessReasonMapItem> data = new List<GuessReasonMapItem>();
        for (int i = 0; i < missonGRMapData.GRMapInfoList.Count; i++)
        {
            if (missonGRMapData.GRMapInfoList[i].IsVerify)
            {
                data.Add(missonGRMapData.GRMapInfoList[i]);
            }
        }
        return data;
    }

    /// <summary>
    /// More guesses than map items means some guess has no map item yet. Example: 3 guesses and 2
    /// items give false. Otherwise every existing item must be verified.
    /// </summary>
    public bool IsMissionGuessAllVerify()
    {
        List<GuessReasonMapItem> data = new List<GuessReasonMapItem>();
        List<GuessDataInfo> gdinfo = GetMissionGuess();
        if(gdinfo.Count > missonGRMapData.GRMapInfoList.Count)
        {
            return false;
        }
        for (int i = 0; i < missonGRMapData.GRMapInfoList.Count; i++)
        {
            if (!missonGRMapData.GRMapInfoList[i].IsVerify)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// True only when an item has this GusesID and is verified.
    /// </summary>
    public bool IsMissionGuessVerify(string ID)
    {
        for (int i = 0; i < missonGRMapData.GRMapInfoList.Count; i++)
        {
            if (ID == missonGRMapData.GRMapInfoList[i].GusesID && missonGRMapData.GRMapInfoList[i].IsVerify)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates the map item and saves the whole map at once.
    /// </summary>
    public void NewGuessMap(string guessId)
    {
        missonGRMapData.NewGuessReasonMapItem(guessId);
        SaveMissionGuessMapData();
    }

    public GuessReasonMapItem AddGuessMap(GuessReasonMapItem item)
    {
        missonGRMapData.AddGuessReasonMapItem(item);
        SaveMissionGuessMapData();
        return item;
    }

    public void SaveMissionGuessMapData()
    {
        if (missonGRMapData != null && !ExtendClass.IsNull(m_MissionDataFileName))
        {
            string jsonStr = JsonUtility.ToJson(missonGRMapData);
            string m_bufferkey = m_MissionDataFileName;
            string key = m_bufferkey + "GuessMapData";
            FileManager.WriteFile(key, jsonStr);
        }
    }


    /// <summary>
    /// Builds the close-case ID from the mission's enum value plus one. Example: 2 gives "CC1002",
    /// and 10 would give "CC10010".
    /// </summary>
    public CloseCaseInfo GetCloseCaseData()
    {
        int lNum = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        string id = "CC100"+lNum;
        CloseCaseInfo info;
        mCloseCaseDataDic.TryGetValue(id, out info);
        return info;
    }

    /// <summary>
    /// Deletes only the operation file named by the mission. The Clues, Reasons, Role and guess
    /// saves are kept.
    /// </summary>
    public static void ClearMissionDatas(int MissionIndex)
    {
        string key = ((MissionName)MissionIndex).ToString();
        FileManager.DeleteFile(key);
    }




    /// <summary>
    /// Readable by all code but set only inside this class.
    /// </summary>
    public static Dictionary<string, CloseCaseInfo> mCloseCaseDataDic { get; private set; }
    public static Dictionary<string, GuessDataInfo> mGuessDataDic { get; private set; }

    public static Dictionary<string, ChatIdData> m_ChatParagraphDic { get; private set; }
    public static Dictionary<string, string> m_ChatManDic { get; private set; }
    public static Dictionary<string, string> m_SettingDic { get; private set; }
    public static Dictionary<string, string> m_ChatDataDic { get; private set; }
    public static Dictionary<string, string> m_MissionDataDic { get; private set; }//关卡存档数据
    public static Dictionary<string, string> m_GuideDic { get; private set; } //引导存档数据

    /// <summary>
    /// Merges three chat assets into one dictionary; each asset fills a different array (ChatIDs,
    /// ChatIDs2, ChatIDs3). An entry's first ChatID string is split on ';', so "a;b;c" becomes
    /// three IDs, and any further strings are dropped. Entries with no ChatID or an empty ID are
    /// skipped. A duplicate ID in any asset makes Add throw, and that ID is logged before
    /// rethrowing.
    /// </summary>
    public static void InitChatsData()
    {
        m_ChatParagraphDic = new Dictionary<string, ChatIdData>();
        m_ChatManDic = new Dictionary<string, string>();
        UnityEngine.TextAsset t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ChatIDs");
        JsonChatIDs chatIds = JsonUtility.FromJson<JsonChatIDs>(t.text);
        for (int i = 0; i < chatIds.ChatIDs.Length; i++)
        {
            if (chatIds.ChatIDs[i].ChatID.Length > 0)
            {
                String[] strArr = chatIds.ChatIDs[i].ChatID[0].Split(';');
                chatIds.ChatIDs[i].ChatID = strArr;
                try
                {
                    if (!ExtendClass.IsNull(chatIds.ChatIDs[i].ID))
                    {
                        m_ChatParagraphDic.Add(chatIds.ChatIDs[i].ID, chatIds.ChatIDs[i]);
                    }
                }
                catch (Exception)
                {
                    Debug.LogError("ChatIDs:" + chatIds.ChatIDs[i].ID);
                    throw;
                }
            }
        }
        t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ChatIDs2");
        chatIds = JsonUtility.FromJson<JsonChatIDs>(t.text);
        for (int i = 0; i < chatIds.ChatIDs2.Length; i++)
        {
            if (chatIds.ChatIDs2[i].ChatID.Length > 0)
            {
                String[] strArr = chatIds.ChatIDs2[i].ChatID[0].Split(';');
                chatIds.ChatIDs2[i].ChatID = strArr;
                try
                {
                    if (!ExtendClass.IsNull(chatIds.ChatIDs2[i].ID))
                    {
                        m_ChatParagraphDic.Add(chatIds.ChatIDs2[i].ID, chatIds.ChatIDs2[i]);
                    }
                }
                catch (Exception)
                {
                    Debug.Log("ChatIDs2:" + chatIds.ChatIDs2[i].ID);
                    throw;
                }
            }
        }
        t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ChatIDs3");
        chatIds = JsonUtility.FromJson<JsonChatIDs>(t.text);
        for (int i = 0; i < chatIds.ChatIDs3.Length; i++)
        {
            if (chatIds.ChatIDs3[i].ChatID.Length > 0)
            {
                String[] strArr = chatIds.ChatIDs3[i].ChatID[0].Split(';');
                chatIds.ChatIDs3[i].ChatID = strArr;
                try
                {
                    if (!ExtendClass.IsNull(chatIds.ChatIDs3[i].ID))
                    {
                        m_ChatParagraphDic.Add(chatIds.ChatIDs3[i].ID, chatIds.ChatIDs3[i]);
                    }
                }
                catch (Exception)
                {
                    Debug.Log("ChatIDs3:" + chatIds.ChatIDs3[i].ID);
                    throw;
                }
            }
        }
    }
    /// <summary>
    /// Loads "Setting". A missing file or a parse failure gives an empty dictionary, so settings
    /// fall back to their defaults.
    /// </summary>
    public static void InitSettingData()
    {
        SerializationDictionary<string, string> data = null;
        try
        {
            data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting"));
        }
        catch (Exception e)
        {
            Debug.LogError("设置存档损坏！" + e.ToString());
        }
        if (data == null)
        {
            m_SettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_SettingDic = data.ToDictionary();
        }
    }
    #region 游戏设置数据
    /// <summary>
    /// Stored "1" is true and any other stored value is false. A missing key gives DefaultValue.
    /// Callers pick this overload over the string one by passing a bool default.
    /// </summary>
    public static bool GetSetttingData(string Key, bool DefaultValue = false)
    {
        string value;
        if (m_SettingDic.TryGetValue(Key, out value))
        {
            return value == "1" ? true : false;
        }
        return DefaultValue;
    }
    public static string GetSetttingData(string Key, string DefaultValue = "")
    {
        string value;
        if (m_SettingDic.TryGetValue(Key, out value))
        {
            return value;
        }
        return DefaultValue;
    }

    /// <summary>
    /// Does nothing before InitSettingData. Otherwise it rewrites the whole "Setting" file on every
    /// call, including every HP, Gold and tip change.
    /// </summary>
    public static void SaveSetting(string Key, string Value)
    {
        if (m_SettingDic != null)
        {
            if (m_SettingDic.ContainsKey(Key))
            {
                m_SettingDic[Key] = Value;
            }
            else
            {
                m_SettingDic.Add(Key, Value);
            }
            string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
            FileManager.WriteFile("Setting", data);
        }
    }

    /// <summary>
    /// Writes an empty settings file. Values kept in PlayerPrefs (OutGameTime, FOverTime) are not
    /// affected.
    /// </summary>
    public static void ClearSetting()
    {
        if (m_SettingDic != null)
        {
            m_SettingDic = new Dictionary<string, string>();
            string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
            FileManager.WriteFile("Setting", data);
        }
    }
    #endregion

    #region 本局游戏作答数据
    /// <summary>
    /// Reads the operation file named by the mission. Saved content is discarded unless the
    /// tutorial is complete, matching InitGuide's reset of the other mission saves.
    /// </summary>
    public static void InitOperationData()
    {
        SerializationDictionary<string, string> data = null;
        try
        {
            data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(m_MissionDataFileName));
        }
        catch (Exception e)
        {
            Debug.LogError("操作存档损坏！" + e.ToString());
        }
        if (data != null)
        {
            m_MissionDataDic = data.ToDictionary();
            if (!IsGuideOk)
                m_MissionDataDic = new Dictionary<string, string>();

        }
        else
        {
            m_MissionDataDic = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Keys are stored with a "WatchChat_" prefix, so key "12" is looked up as "WatchChat_12".
    /// </summary>
    public static bool GetWatchChatData(string Key)
    {
        string value;
        string nk = "WatchChat_" + Key;
        if (m_ChatDataDic.TryGetValue(nk, out value))
        {
            return value == "1" ? true : false;
        }
        return false;
    }
    public static void SaveWatchChatData(string Key)
    {
        if (m_ChatDataDic != null)
        {
            Key = "WatchChat_" + Key;
            if (m_ChatDataDic.ContainsKey(Key))
            {
                m_ChatDataDic[Key] = "1";
            }
            else
            {
                m_ChatDataDic.Add(Key, "1");
            }
            string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_ChatDataDic));
            FileManager.WriteFile("SayChatData", data);
        }
    }


    /// <summary>
    /// Only a stored "1" counts as true.
    /// </summary>
    public static bool GetOperationData(string Key)
    {
        string value;
        if (m_MissionDataDic.TryGetValue(Key, out value))
        {
            return value == "1" ? true : false;
        }
        return false;
    }
    /// <summary>
    /// Writes the in-memory operation dictionary, including changes made by
    /// SaveOperationDataOfMemory.
    /// </summary>
    public static void SaveOperationData()
    {
        if (m_MissionDataDic != null && !ExtendClass.IsNull(m_MissionDataFileName))
        {
            string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDataDic));
            FileManager.WriteFile(m_MissionDataFileName, data);
        }
    }
    /// <summary>
    /// 保存数据
    /// </summary>
    /// <param name="Key"></param>
    public static void SaveOperationData(string Key, string value = "1")
    {
        // Sets Key to value ("1" by default) and rewrites the operation file. It is skipped when
        // the dictionary or the mission file name is missing.
        if (m_MissionDataDic != null && !ExtendClass.IsNull(m_MissionDataFileName))
        {
            if (m_MissionDataDic.ContainsKey(Key))
            {
                m_MissionDataDic[Key] = value;
            }
            else
            {
                m_MissionDataDic.Add(Key, value);
            }
            string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDataDic));
            FileManager.WriteFile(m_MissionDataFileName, data);
        }
    }
    /// <summary>
    /// Changes memory only. The value reaches disk with the next save of the operation file.
    /// </summary>
    public static void SaveOperationDataOfMemory(string Key)
    {
        if (m_MissionDataDic.ContainsKey(Key))
        {
            m_MissionDataDic[Key] = "1";
        }
        else
        {
            m_MissionDataDic.Add(Key, "1");
        }
    }
    /// <summary>
    /// Reads the operation dictionary. A missing key gives DefaultValue.
    /// </summary>
    public static string GetData(string Key, string DefaultValue = "")
    {
        string value;
        if (m_MissionDataDic.TryGetValue(Key, out value))
        {
            return value;
        }
        return DefaultValue;
    }
    public static void SaveData(string Key, string Value)
    {
        if (m_MissionDataDic != null && !ExtendClass.IsNull(m_MissionDataFileName))
        {
            if (m_MissionDataDic.ContainsKey(Key))
            {
                m_MissionDataDic[Key] = Value;
            }
            else
            {
                m_MissionDataDic.Add(Key, Value);
            }
            string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDataDic));
            FileManager.WriteFile(m_MissionDataFileName, data);
        }
    }
    /// <summary>
    /// Appends values to a ';'-joined list without removing duplicates. Example: "a" plus b, c
    /// gives "a;b;c". For a new key, oldStr starts null and null + "b" is "b", so the result is
    /// "b;c".
    /// </summary>
    public static void SaveArrayData(string Key, params string[] Values)
    {
        if (Values.Length == 0)
        {
            return;
        }
        if (m_MissionDataDic == null)
        {
            return;
        }
        string oldStr;
        if (m_MissionDataDic.TryGetValue(Key, out oldStr))
        {
            for (int i = 0; i < Values.Length; i++)
            {
                oldStr += ";" + Values[i];
            }
            m_MissionDataDic[Key] = oldStr;
        }
        else
        {
            oldStr += Values[0];
            for (int i = 1; i < Values.Length; i++)
            {
                oldStr += ";" + Values[i];
            }
            m_MissionDataDic.Add(Key, oldStr);
        }
        string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDataDic));
        FileManager.WriteFile(m_MissionDataFileName, data);
    }
    /// <summary>
    /// Removes every occurrence of each value. Example: "a;b;a;c" minus a gives "b;c". The lambda
    /// reads i inside FindAll before the loop moves on. A missing key writes nothing.
    /// </summary>
    public static void DeleteArrayData(string Key, params string[] Values)
    {
        if (Values.Length == 0)
        {
            return;
        }
        string oldStr;
        if (m_MissionDataDic.TryGetValue(Key, out oldStr))
        {
            for (int i = 0; i < Values.Length; i++)
            {
                oldStr = string.Join(";", Array.FindAll(oldStr.Split(';'), v => v != Values[i]));
            }
            m_MissionDataDic[Key] = oldStr;
            string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDataDic));
            FileManager.WriteFile(m_MissionDataFileName, data);
        }
    }
    /// <summary>
    /// Empty Values gives true and a missing key gives false. Example: stored "a;b" with values a,
    /// c gives false, because c is absent.
    /// </summary>
    public static bool ContainsArrayData(string Key, params string[] Values)
    {
        if (Values.Length == 0)
        {
            return true;
        }
        string oldStr;
        if (m_MissionDataDic.TryGetValue(Key, out oldStr))
        {
            bool containsAll = true;
            for (int i = 0; i < Values.Length; i++)
            {
                containsAll &= Array.IndexOf(oldStr.Split(';'), Values[i]) >= 0;
            }
            return containsAll;
        }
        return false;
    }
    #endregion

    #region 游戏设置

    /// <summary>
    /// 开场剧情播放完毕
    /// </summary>
    public static bool IsNarrativeOk
    {
        // Bool settings are saved as "1" or an empty string, and the getter reads anything other
        // than "1" as false.
        get
        {
            return GetSetttingData("NarrativeOk", false);
        }
        set
        {
            SaveSetting("NarrativeOk", (value ? "1" : string.Empty));
        }
    }

    /// <summary>
    /// 是否购买了去广告
    /// </summary>
    public static bool IsBuyAd
    {
        get
        {
            return GetSetttingData("BuyAd", false);
        }
        set
        {
            SaveSetting("BuyAd", (value ? "1" : string.Empty));
        }
    }


    /// <summary>
    /// Uses the same "1"-or-empty storage as the other bool settings.
    /// </summary>
    public static bool IsBuyAnalyzeGrid
    {
        get
        {
            return GetSetttingData("BuyAnalyzeGrid", false);
        }
        set
        {
            SaveSetting("BuyAnalyzeGrid", (value ? "1" : string.Empty));
        }
    }
    /// <summary>
    /// 是否评价游戏
    /// </summary>
    public static bool IsAppraise
    {
        get
        {
            return GetSetttingData("Appraise", false);
        }
        set
        {
            SaveSetting("Appraise", (value ? "1" : string.Empty));
        }
    }

    /// <summary>
    /// 是否开启了声音
    /// </summary>
    public static bool IsOpenSound
    {
        get
        {
            return GetSetttingData("OpenSound", false);
        }
        set
        {
            SaveSetting("OpenSound", (value ? "1" : string.Empty));
        }
    }

    /// <summary>
    /// 广告次数
    /// </summary>
    public static int AdCount
    {
        // Parsed with int.Parse, so a stored non-numeric value throws. Setting the count to
        // AdMaxCount or more starts a new window 3599 timestamp units from now. FunUpdate resets
        // the count to 0 once that time passes.
        get
        {
            return int.Parse(GetSetttingData("AdCount", "0"));
        }
        set
        {
            if (value >= AdMaxCount)
            {
                AdRefenshTime = Norvario.SDK.Tools.Timestamp() + 3599;
            }
            SaveSetting("AdCount", value.ToString());
            
        }
    }
    /// <summary>
    /// Ad cap; reaching it restarts the AdRefenshTime window.
    /// </summary>
    public static int AdMaxCount = 20;

    /// <summary>
    /// 广告刷新时间
    /// </summary>
    public static long AdRefenshTime
    {
        get
        {
            return long.Parse(GetSetttingData("AdRefenshTime", "0"));
        }
        set
        {
            SaveSetting("AdRefenshTime", value.ToString());
        }
    }
    /// <summary>
    ///上一次退出游戏的时间
    /// </summary>
    public static long OutGameTime
    {
        // Kept in PlayerPrefs, not the "Setting" file, so ClearSetting leaves it. FunUpdate writes
        // it every tick, and InitTimeData uses it to measure offline time.
        get
        {
            return long.Parse(PlayerPrefs.GetString("OutGameTime", "0"));
        }
        set
        {
            PlayerPrefs.SetString("OutGameTime", value.ToString());
        }
    }


    /// <summary>
    /// 金币
    /// </summary>
    public static int Gold
    {
        // Negative values are stored as 0. RefreshGlod is sent even when nothing changes.
        get
        {
            return int.Parse(GetSetttingData("Gold", "0"));
        }
        set
        {
            if (value < 0)
            {
                SaveSetting("Gold", "0");
            }
            else
            {
                SaveSetting("Gold", value.ToString());
            }
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod);
        }
    }

    #region 游戏体力相关
    /// <summary>
    /// Seconds per stamina point. maxHp below caps regeneration in FunUpdate and InitTimeData.
    /// </summary>
    public static int resumeHpTime = 300;//回复时间(秒)
    public static int maxHp = 80;//体力上限

    /// <summary>
    /// Absolute time (ServerTime + realtime) when the next point is due; 0 means nothing is
    /// pending. It is not saved itself; FOverTime saves the remaining seconds.
    /// </summary>
    private static long mfOverTime = 0;//最近的一个体力回复时间





    /// <summary>
    /// The setter stores values above maxHp as given; FunUpdate and InitTimeData cap before
    /// setting. With BuyAllHP set, nothing is stored or scheduled, but RefreshHP is still sent.
    /// </summary>
    public static int HP
    {
        get
        {
            return int.Parse(GetSetttingData("HP", "0"));
        }
        set
        {
            if (!GetSetttingData("BuyAllHP", false))
            {
                int s = HP;
                if (value < 0)
                    SaveSetting("HP", "0");
                else
                {
                    Debug.Log("原始体力:" + s + " <----->修改体力为:" + value);
                    SaveSetting("HP", value.ToString());
                }
                // Below the cap, a point is scheduled 300 seconds out only if none is pending, so
                // an existing countdown survives. At or above the cap the schedule is cleared. A
                // negative value is saved as 0 but still counts as below the cap.
                int add = (maxHp - value);
                if (add > 0)
                {
                    if (mfOverTime == 0)
                    {
                        long endTime = ServerTime + (long)Time.realtimeSinceStartup;
                        mfOverTime = resumeHpTime + endTime;
                    }
                }
                else
                {
                    mfOverTime = 0;
                }
            }
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshHP);
        }
    }

    /// <summary>
    /// 提示数量(游戏储存的数量,修改只影响客户端自身,不影响服务器)
    /// </summary>
    public static int TipNum
    {
        get
        {
            return int.Parse(GetSetttingData("TipNum", "0"));
        }
        set
        {
            // With BuyAllTip set, the count never changes, but RefreshTipNum is still sent.
            // Negative values are stored as 0.
            if (!GetSetttingData("BuyAllTip", false))
            {
                int s = TipNum;
                if (value < 0)
                    SaveSetting("TipNum", "0");
                else
                    SaveSetting("TipNum", value.ToString());
            }
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshTipNum);
        }
    }
    /// <summary>
    /// 门票
    /// </summary>
    public static int Tickets
    {
        get
        {
            return int.Parse(GetSetttingData("TicketsNum", "0"));
        }
        set
        {
            // Negative values are stored as 0, and RefreshTicketNum is always sent.
            if (value < 0)
            {
                SaveSetting("TicketsNum", "0");
            }
            else
            {
                SaveSetting("TicketsNum", value.ToString());
            }
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshTicketNum);
        }
    }

    /// <summary>
    /// 最大分析队列 为0代表无限制,只受时间限制
    /// </summary>
    public static int MaxAnalyzeQueue
    {
        get
        {
            // Defaults to 2 when the setting was never saved.
            return int.Parse(GetSetttingData("MaxAnalyzeQueue", "2"));
        }
        set
        {
            SaveSetting("MaxAnalyzeQueue", value.ToString());
        }
    }

    #endregion

    /// <summary>
    /// 小关1是否完成
    /// </summary>
    public static bool IsCloseCaseOK_1
    {
        get
        {
            // Uses the same "1"-or-empty storage as the other bool settings.
            return GetSetttingData("IsCloseCaseOK_1", false);
        }
        set
        {
            SaveSetting("IsCloseCaseOK_1", (value ? "1" : string.Empty));
        }
    }





    /// <summary>
    /// 当前下载语言类型,-1代表默认类型
    /// </summary>
    public static int Language
    {
        get
        {
            // Defaults to -1 when the setting was never saved.
            return int.Parse(GetSetttingData("Language", "-1"));
        }
        set
        {
            SaveSetting("Language", value.ToString());
        }
    }

    /// <summary>
    /// 最后进行的关卡
    /// </summary>
    public static int LastMission
    {
        get
        {
            // IsNowMission and GetMissionRoleByID compare against this value, so it drives
            // mission-specific behaviour elsewhere in this class.
            return int.Parse(GetSetttingData("LastMission", "0"));
        }
        set
        {
            SaveSetting("LastMission", value.ToString());
        }
    }

    /// <summary>
    /// 签到了几天了
    /// </summary>
    public static int SignDay
    {
        get
        {
            return int.Parse(GetSetttingData("SignDay", "0"));
        }
        set
        {
            SaveSetting("SignDay", value.ToString());
        }
    }

    /// <summary>
    /// 最后一次签到的时间
    /// </summary>
    public static int LastSignTime
    {
        get
        {
            // Read-only here. It is written only by UpdateLastSignTime, as a "now" value in
            // seconds.
            return int.Parse(GetSetttingData("LastSignTime", "0"));
        }
    }
    /// <summary>
    /// 更新最后一次签到时间
    /// </summary>
    public static void UpdateLastSignTime()
    {
        // Stores the current time and then increments SignDay. Each write saves the settings file.
        long endTime = ServerTime + (long)Time.realtimeSinceStartup;
        SaveSetting("LastSignTime", endTime.ToString());
        SignDay++;
    }


    /// <summary>
    ///最近的一个体力恢复时间
    /// </summary>
    public static long FOverTime
    {
        // Remaining seconds until the next stamina point, kept in PlayerPrefs. FunUpdate writes it
        // each tick; InitTimeData adds it to the launch time when no point was gained offline.
        get
        {
            return long.Parse(PlayerPrefs.GetString("FOverTime", "0"));
        }
        set
        {
            PlayerPrefs.SetString("FOverTime", value.ToString());
        }
    }

    /// <summary>
    /// 距离下一次签到剩余时间（单位秒）
    /// </summary>
    public static long RemainSignTime()
    {
        // Example: LastSignTime 1000 and now 50000 give a next sign time of 87400, so 37400
        // seconds remain. Past that time the result is 0.
        long endTime = ServerTime + (long)Time.realtimeSinceStartup;
        long t = LastSignTime + 60 * 60 * 24;
        if (t - endTime <= 0)
        {
            return 0;
        }
        return t - endTime;
    }
    /// <summary>
    /// 是否可以签到
    /// </summary>
    public static bool IsSignToday()
    {
        // No sign-in after seven days (SignDay above 6). Otherwise strictly more than 86400
        // seconds must have passed since the last sign, so a never-set LastSignTime of 0 allows
        // it.
        if (SignDay > 6)
        {
            return false;
        }
        long endTime = ServerTime + (long)Time.realtimeSinceStartup;
        if ((endTime - LastSignTime) > (60 * 60 * 24))
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 游戏道具数据
    /// <summary>
    /// tipData stays null when the TipConsume asset is missing or fails to parse. GameTips comes
    /// from the "GameTips" save; a missing or unreadable save gives a new initialised one, while a
    /// loaded one is used without Init.
    /// </summary>
    public static void InitTipData()
    {
        TipData tipData = null;
        UnityEngine.TextAsset t = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "TipConsume");
        if (t!=null)
        {
            try
            {
                tipData = JsonUtility.FromJson<TipData>(t.text);
            }
            catch (Exception e)
            {
                Debug.Log(e);
                Debug.LogError("缺少 TipConsume 文件");
            }
        }

        GameDataManager.tipData = tipData;

        GameTips gameTips = null;
        string data = FileManager.ReadFile("GameTips");
        try
        {
            gameTips = JsonUtility.FromJson<GameTips>(data);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        if (gameTips == null)
        {
            GameDataManager.gameTips = new GameTips();
            GameDataManager.gameTips.Init();
        }
        else
        {
            GameDataManager.gameTips = gameTips;
        }
    }
    /// <summary>
    /// Resets tip unlocks in memory only; AddUnLockTip is what writes the file.
    /// </summary>
    public static void ClearGameTipData()
    {
        GameDataManager.gameTips = new GameTips();
        GameDataManager.gameTips.Init();
    }
    public static bool IsTipUnLock(int ID)
    {
        return gameTips.IsUnLock(ID);
    }

    /// <summary>
    /// Records the unlock and rewrites the whole "GameTips" save.
    /// </summary>
    public static void AddUnLockTip(int ID)
    {
        GameDataManager.gameTips.AddUnLock(ID);
        string jsonStr = JsonUtility.ToJson(GameDataManager.gameTips);
        string key = "GameTips";
        FileManager.WriteFile(key, jsonStr);
    }


    public static TipData tipData { get; private set; }
    public static GameTips gameTips { get; private set; }


    #endregion

    public static bool IsMissionUnLock(MissionName mission)
    {
        // Missions 1 to 3 are always open. Any other mission needs the setting "<name>Unlock",
        // such as "Mission5Unlock", stored as "1".
        if (mission == MissionName.Mission1 || mission == MissionName.Mission2 || mission == MissionName.Mission3)
        {
            return true;
        }
        else
        {
            string u = mission.ToString() + "Unlock";
            return GetSetttingData(u, false);
        }
    }
    public static bool IsNowMission(MissionName mission)
    {
        // Compares the mission's enum value with LastMission.
        if (GameDataManager.LastMission == (int)mission)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same check as IsNowMission, fixed to Mission5.
    /// </summary>
    public static bool IsNowMission5
    {
        get
        {
            if (GameDataManager.LastMission == (int)MissionName.Mission5)
            {
                return true;
            }
            return false;
        }
    }
}
