// Cases 4 and 5 played through their rooms, the shooting game, and the rotating and sliding-tile locks.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>
/// Each test builds its save through Saved and then drives the game with Play steps; Relaunch here
/// is a method that reboots.
/// </summary>
public class Case45Tests
{
    /// <summary>
    /// Guide keys written as "1" into every save Saved builds, ahead of any guide keys a test adds.
    /// </summary>
    static readonly string[] Tutorial = { "GuideOK", "guide7", "guide8", "guide8_5", "分析窗口关闭", "分析窗口关闭2", "猜想验证按钮", "推论1" };

    // A save as after the first `done` cases, with the given settings, guide keys, watched chats, operation keys and
    // clues of the current case, booted into the detective room.
    static void Saved(int done, string[] settings, string[] guide = null, string[] chats = null, string[] ops = null, string[] clues = null)
    {
        TestGame.Boot();
        GameDataManager.LastMission = done;
        // Each setting is "key" or "key=value": "Gold=3" saves Gold as "3", while "Mission4Unlock"
        // saves "1"; NarrativeOk and IsCloseCaseOK_1 are always saved as "1".
        foreach (var k in new[] { "NarrativeOk", "IsCloseCaseOK_1" }.Concat(settings)) GameDataManager.SaveSetting(k.Split('=')[0], k.Contains("=") ? k.Split('=')[1] : "1");
        // ToDictionary throws on a repeated key, so guide must not repeat a Tutorial key.
        var g = Tutorial.Concat(guide ?? new string[0]).ToDictionary(k => k, k => "1");
        // The Guide file is written directly as the JSON of a SerializationDictionary, and the
        // reboot below makes the game read it.
        System.IO.File.WriteAllText(Path.Combine(TestGame.Save, "Guide"), JsonUtility.ToJson(new SerializationDictionary<string, string>(g)));
        TestGame.Boot(TestGame.Save);
        // Mission data is initialised with done before the chats and operation keys are saved.
        GameDataManager.InitMissinData(done);
        foreach (var c in chats ?? new string[0]) GameDataManager.SaveWatchChatData(c);
        foreach (var o in ops ?? new string[0]) GameDataManager.SaveOperationData(o);
        // A fresh CluesData holds only the listed clues, and its JSON replaces the clue file named
        // from (MissionName)done plus "Clues".
        var held = new CluesData();
        held.Init();
        foreach (var c in clues ?? new string[0]) held.AddClue(GameDataManager.Instance.clues.GetClueById(c));
        System.IO.File.WriteAllText(Path.Combine(TestGame.Save, (MissionName)done + "Clues"), JsonUtility.ToJson(held));
        // Relaunch reboots once more so the game starts from everything just written to disk.
        Relaunch();
    }

    /// <summary>
    /// Boots on the current save, presses Btn_Start and plays three talks.
    /// </summary>
    static void Relaunch()
    {
        TestGame.Boot(TestGame.Save);
        TestGame.Run("click Btn_Start", "wait 5");
        Talk(3);
    }

    /// <summary>
    /// Unlike the case 2 and 3 helper, this one reads an operation key as a bool through
    /// GameDataManager.
    /// </summary>
    static bool Op(string key) { return GameDataManager.GetOperationData(key); }
    static GameObject Obj(string path) { return GameHost.Find(path); }

    /// <summary>
    /// Clicks each path with a one-second wait; the paths need not be clues, as Btn_Body, Btn_Safe
    /// and the TileLockPop cells show.
    /// </summary>
    static void Clues(params string[] paths)
    {
        foreach (var p in paths) Play("click " + p, "wait 1");
    }

    // The case file: analyse the clues at the given list places (the list keeps its order while the file stays
    // open), wait out the analysis and read each result.
    static void Analyse(params int[] places)
    {
        // Rounds of two places, so Analyse(9, 8, 0) runs (9, 8) and then (0); the caller opens the
        // analysis window first.
        for (int i = 0; i < places.Length; i += 2)
        {
            var round = places.Skip(i).Take(2).ToArray();
            foreach (var p in round) Play("clue " + p, "click AnalyzeBtn");
            Play("wait 181");
            // Each result is read with a talk, a reselect of its place, another talk and the tip.
            foreach (var p in round) Play("talk", "clue " + p, "talk", "tip", "wait 1");
        }
    }

    // Fills a guess's two slots with their right reasons and verifies it.
    static void Verify(int item, string guess)
    {
        // Item picks GuessPanel/Item{item}, and both reason slots then take Sel0 from
        // ReasonSelPop.
        Play("click GuessPanel/Item" + item, "wait 1", "click GuessItemPop/Pop/ActionBtn", "wait 1");
        foreach (var slot in new[] { "Reason0", "Reason1" })
            Play("click " + guess + "(Clone)/" + slot, "wait 1", "click ReasonSelPop/Pop/Sel0", "click ReasonSelPop/Pop/SelBtn", "wait 1");
        // After the check, two talks come before the reason panel is closed, and one more follows
        // it.
        Play("click GuessReasonPanel/ActionButton", "wait 5", "talk", "talk", "click GuessReasonPanel/Btn_close", "talk");
    }

    // The close-case talk with the first verified guess chosen.
    static void CloseTheCase()
    {
        // Window_CloseCase gets two content taps at each of its two stages, around the choice of
        // GuessList/Item0.
        Play("click CloseCaseBtn", "talk", "wait 2", "tap Window_CloseCase.Btn_ContentClick", "tap Window_CloseCase.Btn_ContentClick", "wait 3",
             "click GuessList/Item0", "wait 1", "click GuessInfoPop/Pop/VerifyBtn", "wait 4",
             "tap Window_CloseCase.Btn_ContentClick", "tap Window_CloseCase.Btn_ContentClick", "wait 6");
    }

    // The shooting game after S6154 and S61541: the first tap stops the sweeping line after `first` s, the second
    // fires `second` s later.
    static void Shoot(string first, string second)
    {
        // The case 4 test expects a hit from Shoot("0.5", "1.4"), and the retry test expects a
        // miss from ("0.5", "1.6") and a hit from ("0.5", "1.3").
        Play("wait " + first, "click TouchArea", "wait " + second, "click TouchArea", "wait 1");
    }

    static void StartShootingGame()
    {
        // Two chat taps five seconds apart, which the tests expect to leave S61541 watched and the
        // murderer's head shown.
        Play("wait 5", "tap Window_Chat.Btn_ContentClick", "wait 5", "tap Window_Chat.Btn_ContentClick");
    }

    /// <summary>
    /// Nine clue ids, without 1404 and 1405; the first part must end holding all of them, and the
    /// second part's save starts with them.
    /// </summary>
    static readonly string[] Backstage = { "1401", "1402", "1403", "1406", "1407", "1408", "1409", "1410", "1411" };

    [Fact]
    public void Case4FirstPartRunsFromTheStageToTheBackstageCluesAndBackToTheRoom()
    {
        // No extra settings, only Saved's defaults and LastMission 3.
        Saved(3, new string[0]);
        Assert.True(Seen("S6135") && Active("M4File"));
        Play("click M4File", "talk", "wait 8", "click M4StartAminPanel/Btn_Go", "wait 3");
        Assert.True(Op("M4StartAnimPanel") && Active("StagePanel/Performer"));
        Talk(16);
        Assert.True(new[] { "S6136", "S6137", "S6138", "S6139", "S6140", "S6141" }.All(Seen) && !Active("StagePanel/People"));
        Play("click StagePanel/Btn_GoMain", "wait 2", "talk", "tap Window_UnLockTip.Btn_CloseTip");
        Assert.True(Op("M4StagePanel") && GameDataManager.GetGuideData("M4Start") && Seen("S6142"));
        Assert.False(Active("M4StartAminPanel") || Active("StagePanel"));
        Assert.NotNull(GameDataManager.Instance.GetMissionRoleByID("Role1041"));

        // Clue1407 is clicked twice, and m_TopText is then expected to start with SYS1069's text.
        Clues("Clue1401", "Clue1402", "Clue1403", "Clue1406", "Clue1407", "Clue1407");
        Assert.Contains("m_TopText: \"" + LanguageManager.GetText("SYS1069"), GameHost.Show());
        // Piece0 once, Piece1 three times and Piece2 twice; the tile lock test expects solved
        // pieces at 90, 270 and 180 degrees.
        Play("click Btn_Box", "wait 1", "click Piece0", "click Piece1", "click Piece1", "click Piece1", "click Piece2", "click Piece2", "wait 1");
        Play("click Clue1411", "wait 1", "click BoxLockPop/Btn_Close", "wait 1", "click Btn_Dressing", "talk");
        Clues("Clue1408", "Clue1409");
        // S6144 must wait for the last backstage clue, 1410.
        Assert.False(Seen("S6144"));
        Play("click Clue1410", "talk", "wait 3", "talk");
        Assert.True(Backstage.All(Has) && Op("M4BacksStageClueGetAll") && Seen("S6144") && Seen("S6145"));
        Assert.True(Active("DetectiveRoomPanel") && Active("M4File"));
        // LastMission stays 3 because this part does not finish case 4.
        Assert.Equal("3", TestGame.Setting("LastMission"));
    }

    [Fact]
    public void Case4SecondPartRunsFromTheWatchShopThroughTheShootingGameToCase5()
    {
        // The save holds the first part's results: the unlock, the M4Start guide key, its chats
        // and operation keys, and all Backstage clues.
        Saved(3, new[] { "Mission4Unlock" }, new[] { "M4Start" },
              new[] { "S6135", "S6156", "S6136", "S6137", "S6138", "S6139", "S6140", "S6141", "S6142", "S6144" },
              new[] { "M4StartAnimPanel", "M4StagePanel", "M4BacksStageClueGetAll" }, Backstage);
        Assert.True(Seen("S6145"));
        Play("click M4File", "wait 6", "talk");
        Assert.True(Seen("S6146") && Active("AlleyPanel"));
        Play("click AlleyPanel/Btn_Shop", "wait 1");
        Assert.True(Active("WatchShopPanel/Door"));
        Play("click WatchShopPanel/Door", "talk", "click WatchShopPanel/Clue1414", "wait 1");
        Assert.True(Seen("S6150") && !Active("WatchShopPanel/Door") && Has("1414"));

        Play("click BtnReason", "wait 1");
        Analyse(9, 8, 0);
        Play("click Window_Analyze(Clone)/Btn_Close", "talk");
        Assert.True(Seen("S6148") && GameDataManager.Instance.GetMissionGuessInfoByID("G4005") != null);
        Play("click BtnConclusion", "wait 1");
        Verify(0, "G4005");
        Assert.True(Seen("S6151") && GameDataManager.Instance.GetMissionGuessMapDataByID("G4005").IsVerify);

        CloseTheCase();
        // Closing the case leads straight to the port panel and its shooting game.
        Assert.True(Seen("S6152") && Op("Mission4CloseCaseOk") && Active("M4PortPanel"));
        StartShootingGame();
        Assert.True(Seen("S61541") && Active("M4PortPanel/Murderer/Head"));
        // A hit, so S6175, the chat the retry test's missed shot brings, must stay unwatched.
        Shoot("0.5", "1.4");
        Talk(8);
        Assert.True(Seen("S6155") && !Seen("S6175") && Seen("S6157") && Active("DetectiveRoomPanel"));
        Assert.Equal("4", TestGame.Setting("LastMission"));
        // LastMission becomes 4 while Mission4Finish stays unset.
        Assert.Null(TestGame.Setting("Mission4Finish"));
    }

    [Fact]
    public void AMissedShotOffersARetryAndASkipThatNeedsFourGold()
    {
        // Gold=3 and the Mission4CloseCaseOk key put this save at the shooting game with three
        // gold.
        Saved(3, new[] { "Mission4Unlock", "Gold=3" }, new[] { "M4Start" }, new[] { "S6144", "S6145", "S6156" },
              new[] { "M4StartAnimPanel", "M4StagePanel", "M4BacksStageClueGetAll", "Mission4CloseCaseOk" });
        Play("click M4File", "wait 6");
        StartShootingGame();
        Shoot("0.5", "1.6");
        Play("talk");
        Assert.True(Seen("S6175") && Active("GameFiled/Btn_Retry") && !Seen("S6155"));
        // With three gold, the skip leaves Btn_Skip shown and Gold at "3"; Window_CW is closed
        // before the retry.
        Play("click GameFiled/Btn_Skip", "wait 1");
        Assert.True(Active("GameFiled/Btn_Skip"));
        Assert.Equal("3", TestGame.Setting("Gold"));
        Play("click Window_CW(Clone)/Panel/Btn_Close", "click GameFiled/Btn_Retry");
        // This timing hits, and Gold is still "3" at the end.
        Shoot("0.5", "1.3");
        Talk(8);
        Assert.True(Seen("S6155") && Active("DetectiveRoomPanel"));
        Assert.Equal("4", TestGame.Setting("LastMission"));
        Assert.Equal("3", TestGame.Setting("Gold"));
    }

    [Fact]
    public void Case5RunsFromTheRoomsPhoneThroughHospitalAndHouseToItsEndWithCase6Next()
    {
        Saved(4, new[] { "Mission4Unlock", "SignDay=6" }, new[] { "M4Start" });
        Play("talk", "talk", "talk");
        Assert.True(new[] { "S6157", "S6130", "S6134", "S6131" }.All(Seen) && Active("Btn_Phone"));
        Play("click Btn_Phone", "talk", "click Btn_Gift", "wait 1", "click Window_Gift(Clone)/Btn_Get", "wait 1", "click Window_Gift(Clone)/Btn_Close",
             "click Btn_打开地图", "wait 1", "click MapSelButton3", "wait 1", "click Btn_Unlock", "wait 8");
        Assert.True(Seen("S6132") && Active("M5StartAnimPanel/Btn_Go") && Op("M5StartAnimPanel"));

        // Clue1501 is analysed before the other clues are found, which the check below expects to
        // give S6168 while 1501 stays unanalysed.
        Play("click M5StartAnimPanel/Btn_Go", "wait 1", "talk", "tap Window_UnLockTip.Btn_CloseTip", "click Clue1501", "wait 1",
             "click BtnReason", "wait 1", "clue 0", "click AnalyzeBtn", "talk");
        Assert.True(Seen("S6168") && !GameDataManager.Instance.GetMissionClue("1501").IsAnalyze);
        Play("click Window_Analyze(Clone)/Btn_Close", "wait 1");
        Clues("Clue1502", "Clue1503", "Clue1504", "Btn_Body");
        Play("talk");
        Clues("Clue1505", "Clue1506", "Clue1507", "Clue1508", "Clue1509");
        Play("talk", "wait 8", "talk");
        Assert.True(Op("M5Role1DiePanelClueGetAll") && GameDataManager.GetGuideData("M5Start") && Seen("S6167") && Seen("S6161"));
        // The phone and MapSelButton5 lead on to where the M5Start2 guide key and Btn_LeftRoom are
        // expected.
        Play("click Btn_Phone", "talk", "talk", "click Btn_打开地图", "wait 1", "click MapSelButton5", "wait 5", "talk", "talk");
        Assert.True(GameDataManager.GetGuideData("M5Start2") && Seen("S6165") && Active("MainPanel/Btn_LeftRoom"));

        Play("click Btn_LeftRoom", "talk");
        // The tile lock is solved in this run by Cell7 and Cell8 before Clue1524 is taken.
        Clues("Clue1519", "Clue1520", "Clue1521", "Clue1522", "Clue1523", "Btn_Safe", "TileLockPop/Cell7", "TileLockPop/Cell8", "TileLockPop/Clue1524");
        Play("talk");
        Assert.True(Seen("S6176") && Op("M5LeftRoomClueGetAll"));
        // Two Btn_Next clicks bring RECORD 3, and Btn_Prev then returns to RECORD 2.
        Play("click TileLockPop/Btn_Close", "click LeftRoomPanel/Btn_Back", "wait 1", "click Btn_Camera", "talk", "click CameraPanel/Btn_Next", "click CameraPanel/Btn_Next");
        Assert.Contains("VideoName: \"[RECORD 3]\"", GameHost.Show());
        Play("click Record3/Clue1512", "wait 1", "click CameraPanel/Btn_Prev");
        Assert.Contains("VideoName: \"[RECORD 2]\"", GameHost.Show());
        Play("click CameraPanel/Btn_Back", "wait 1", "click BtnReason", "wait 1");
        // 1512 1524 1523 1522 1521 1520 1519 1509 1508 1507 1506 1505 1504 1503 1502 1501, 1501 last (already viewed)
        Analyse(3, 4, 5, 6, 8, 9, 10, 11, 12, 13, 14, 15, 0, 7);
        Play("click Window_Analyze(Clone)/Btn_Close", "talk");
        Assert.True(Seen("S6173"));
        Play("click BtnConclusion", "wait 1");
        var order = new[] { "G5007", "G5006", "G5004", "G5003", "G5002", "G5001", "G5005" };
        // Item i is verified as order[i], so Item0 is G5007 and Item6 is G5005.
        for (int i = 0; i < order.Length; i++) Verify(i, order[i]);
        Assert.True(Seen("S6174"));

        CloseTheCase();
        Talk(10);
        Assert.True(Seen("SA5019") && Seen("S6177") && Active("DetectiveRoomPanel"));
        Assert.Equal("5", TestGame.Setting("LastMission"));
        Assert.Equal("1", TestGame.Setting("Mission5Finish"));
    }

    [Fact]
    public void TheRotatingAndSlidingTileLocksOpenOnlyWhenSolvedAndShowOpenWhenReopened()
    {
        // A case 4 save without the backstage clues, enough to reach the box lock from M4File.
        Saved(3, new[] { "Mission4Unlock" }, new[] { "M4Start" }, new[] { "S6135", "S6156", "S6142" }, new[] { "M4StartAnimPanel", "M4StagePanel" });
        // Piece0 twice, Piece1 three times and Piece2 twice: the lock must stay shut.
        Play("click M4File", "wait 8", "click Btn_Box", "wait 1", "click Piece0", "click Piece0", "click Piece1", "click Piece1", "click Piece1", "click Piece2", "click Piece2", "wait 1");
        Assert.False(Op("M4BoxLock") || Active("BoxLockPop/Clue1411"));
        // Three more Piece0 clicks, five in all, open it.
        Play("click Piece0", "click Piece0", "click Piece0", "wait 1");
        Assert.True(Op("M4BoxLock") && Active("BoxLockPop/Clue1411") && !Obj("BoxLockPop/Piece0").GetComponent<Image>().raycastTarget);
        // Relaunch reloads the save, so the angles checked next come from what was stored.
        Relaunch();
        Play("click M4File", "wait 8", "click Btn_Box", "wait 1");
        Assert.Equal(new[] { 90f, 270f, 180f }, new[] { 0, 1, 2 }.Select(i => (float)System.Math.Round(Obj("BoxLockPop/Piece" + i).transform.eulerAngles.z)));
        Assert.True(Active("BoxLockPop/Clue1411") && Obj("BoxLockPop/Opened").GetComponent<Image>().color.a == 1);

        // Saved starts from a fresh install again, so the case 5 part of this test does not carry
        // the case 4 save.
        Saved(4, new[] { "Mission5Unlock" }, new[] { "M5Start", "M5Start2" }, new[] { "S6157", "S6132", "S6164", "S6165", "S6170" },
              new[] { "M5StartAnimPanel", "M5Role1DiePanelClueGetAll" });
        // Cell2 is clicked first, and the key is read after that click.
        Play("click Btn_打开地图", "wait 1", "click MapSelButton5", "wait 6", "click Btn_LeftRoom", "wait 1", "click Btn_Safe", "wait 1", "click TileLockPop/Cell2", "wait 1");
        var lockView = Obj("TileLockPop").GetComponent<LockChessMoveBase>();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 0, 7, 8 }, lockView.m_MyKey);
        Play("click TileLockPop/Cell7", "wait 1");
        Assert.False(Op("M5TileLock") || Active("TileLockPop/Clue1524"));
        Play("click TileLockPop/Cell8", "wait 1");
        Assert.True(Op("M5TileLock") && Active("TileLockPop/Clue1524"));
        // The solved tile positions are kept so they can be compared after the relaunch.
        var solved = Enumerable.Range(1, 8).Select(n => ((RectTransform)Obj("TileLockPop/Tile" + n).transform).anchoredPosition).ToArray();
        Relaunch();
        Play("click Btn_打开地图", "wait 1", "click MapSelButton5", "wait 6", "click Btn_LeftRoom", "wait 1", "click Btn_Safe", "wait 1");
        Assert.Equal(solved, Enumerable.Range(1, 8).Select(n => ((RectTransform)Obj("TileLockPop/Tile" + n).transform).anchoredPosition));
        Assert.True(Active("TileLockPop/Clue1524") && !Obj("TileLockPop/Cell8").GetComponent<Image>().raycastTarget);
    }
}
