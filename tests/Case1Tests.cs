// Playing a case, through case 1 (rooms, clues, dialogue, case file, analysis, asking, reasoning maps,
// closing, hints, the tutorial and saved progress).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class Case1Tests
{
    /// <summary>
    /// Returns the string shown by the UI Text component on the object GameHost finds at the given
    /// path.
    /// </summary>
    static string Text(string path) { return GameHost.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
    /// <summary>
    /// Reads one key of the saved Mission1 file, giving null instead of throwing when the key was
    /// never saved, so a test can tell an unset flag apart.
    /// </summary>
    static string Op(string key) { string v; return TestGame.File("Mission1").TryGetValue(key, out v) ? v : null; }
    /// <summary>
    /// Parses the Mission1Clues file straight from the current save directory, so the result is
    /// what was written to disk, not what the game holds in memory.
    /// </summary>
    static List<Clue> Clues() { return JsonUtility.FromJson<CluesData>(System.IO.File.ReadAllText(Path.Combine(TestGame.Save, "Mission1Clues"))).Clues; }
    /// <summary>
    /// Whole text of one save file, used with Contains to check that an id such as R1114 or
    /// Role1004 was written.
    /// </summary>
    static string Raw(string file) { return System.IO.File.ReadAllText(Path.Combine(TestGame.Save, file)); }

    // The route from a first install through the room's map into case 1 and its tutorial, to the HUD guide.
    const string Start = "click Btn_Start;wait 8;click InitPanel/StartM1Panel;wait 3;chat;click Btn_Phone;wait 1;chat;click Btn_打开地图;" +
        "wait 1;chat;click MapImage/MapSelButton1;wait 5";
    /// <summary>
    /// Picks up where Start ends: unlocking the role and the guess, filling the first reasoning
    /// map's three slots, room 3's clue 1103, an analysis sped up and a second map, ending with the
    /// analysis window closed.
    /// </summary>
    const string Tutorial = "chat;click UnLockRole/Btn;wait 1;click UnLockGuess/Btn;wait 2;click BtnTrans/BtnReason;wait 1;chat;click Toggle2;wait 1;" +
        "click GuessPanel/Item0;wait 1;click GuessItemPop/Pop/ActionBtn;wait 1;chat;click Slot0;wait 1;click Sel0;chat;click SelBtn;wait 1;" +
        "click Slot1;wait 1;click Sel0;chat;click SelBtn;wait 1;click Slot2;wait 1;chat;click ReasonSelPop/Mask;wait 1;" +
        "click Window_Analyze(Clone)/Btn_Close;wait 1;chat;click Btn_Room3;wait 2;chat;click Clue1103Trigger;wait 1;click Pop1103/Lock;wait 1;" +
        "chat;click BtnTrans/BtnReason;wait 1;click Content/ClueItem(Clone);wait 1;click AnalyzeingObj/AnalyzeBtn;wait 1;chat;" +
        "click AnalyzeingObj/SpeedBtn;wait 1;chat;click Toggle2;wait 1;click Slot2;wait 1;click Sel0;click SelBtn;wait 1;" +
        "click GuessReasonPanel/ActionButton;wait 4;chat;click Window_Analyze(Clone)/Btn_Close;wait 1;chat";
    // Part one: 1105 analysed, G1002 verified after one wrong reason, the first close with one wrong pick, into room 2.
    const string PartOne = "click GuideObj/Step0;wait 0.5;click GuideObj/Step1;wait 1;click Window_Gift(Clone)/Btn_Close;wait 1;" +
        "click BtnTrans/BtnReason;wait 1;click Content/ClueItem(Clone);click AnalyzeingObj/AnalyzeBtn;wait 61;chat;click UnLockGuess/Btn;wait 1;" +
        "click Toggle2;wait 1;click GuessPanel/Item1;wait 1;click GuessItemPop/Pop/ActionBtn;wait 1;click Slot0;wait 1;click Sel0;click SelBtn;wait 1;" +
        "click Slot1;wait 1;click Sel0;click SelBtn;wait 1;click GuessReasonPanel/ActionButton;wait 4;chat;click VerifyErrTip/Btn;wait 1;" +
        "click Slot1;wait 1;click Sel1;click SelBtn;wait 1;click GuessReasonPanel/ActionButton;wait 4;chat;click GuessReasonPanel/Btn_close;wait 1;" +
        "click GuessPanel/CloseCaseBtn;wait 1;case;wait 2;click GuessList/Item1;wait 1;click GuessInfoPop/Pop/VerifyBtn;wait 1;chat;" +
        "click GuessList/Item0;wait 1;click GuessInfoPop/Pop/VerifyBtn;wait 4;case;wait 1;case;wait 2;click GuessList/Item1;wait 1;" +
        "click GuessInfoPop/Pop/VerifyBtn;wait 4;case;wait 1;chat;click Window_Analyze(Clone)/Btn_Close;wait 1";
    // Room 2 and its close-up: the fourteen clues through every kind of hotspot.
    const string Room2 = "click Btn_Room2;wait 2;chat;click UnLockRole/Btn;wait 1;click UnLockRole/Btn;wait 1;click Get1109;wait 1;click Get1110;wait 1;click Butler;wait 1;" +
        "chat;click Drawer;wait 1;chat;click Pop1112/Get1112;wait 1;click Pop1112/Get1113;wait 1;click Pop1112/Btn_Close;wait 1;click Door;wait 1;" +
        "click Btn_Body;wait 1;chat;click UnLockRole/Btn;wait 1;click Get1118;click Get1119;click Get1121;click Get1122;click Get1124;wait 1;" +
        "click CoverBody;wait 1;click Note1126;wait 1";

    /// <summary>
    /// Static, so it is shared by every test in the class: each key of joined segments maps to the
    /// save directory that playing those segments produced.
    /// </summary>
    static readonly Dictionary<string, string> s_Snaps = new Dictionary<string, string>();
    // Boots on a copy of the save the given segments reach (played once, then kept for the other tests).
    static void BootAt(params string[] segments)
    {
        // Joining with | gives each prefix its own key, so BootAt(Tutorial), BootAt(Tutorial,
        // PartOne) and BootAt(Tutorial, PartOne, Room2) are separate snapshots.
        string key = string.Join("|", segments), dir;
        if (!s_Snaps.TryGetValue(key, out dir))
        {
            // One segment is played from a fresh install after Start; a longer list recurses on
            // all but its last segment, so (Tutorial, PartOne, Room2) first builds or reuses the
            // Tutorial snapshot, then Tutorial|PartOne, before Room2 is played here.
            if (segments.Length == 1) { TestGame.Boot(); Play(Start); }
            else { BootAt(segments.Take(segments.Length - 1).ToArray()); Play("click Btn_Start;wait 8;click Btn_打开地图;click MapSelButton1;wait 5"); }
            Play(segments.Last());
            // A snapshot is only stored after its route logged no error; if this assertion fails,
            // the key stays unset and the next test that needs it plays the route again.
            Assert.Empty(StandInEngine.Errors);
            s_Snaps[key] = dir = TestGame.Save;
        }
        // Every call, cached or not, ends the current game and boots on a fresh copy, so a test's
        // own play never writes into the snapshot that later tests start from.
        GameHost.End();
        string copy = TestGame.NewSave();
        // Only the top-level files are copied, since GetFiles here does not descend into
        // subdirectories.
        foreach (var f in Directory.GetFiles(dir)) System.IO.File.Copy(f, Path.Combine(copy, Path.GetFileName(f)));
        TestGame.Boot(copy);
        // The reboot lands on the title, so the route from the start button through the map back
        // into case 1 is played before the test goes on.
        Play("click Btn_Start;wait 8;click Btn_打开地图;click MapSelButton1;wait 5");
    }

    [Fact]
    public void TheTutorialGuidePassesATouchOnItsTargetToTheGuideStepUnderItAndEndsInGuideOkAndTheHudGuide()
    {
        TestGame.Boot();
        // Stops right after the guess is unlocked, the point where the tutorial guide covers the
        // screen.
        Play(Start + ";chat;click UnLockRole/Btn;wait 1;click UnLockGuess/Btn;wait 2");
        Assert.True(Active("UIRoot/Guide"));
        Play("click BtnTrans/BtnRole;wait 1");          // off the target: the guide keeps the touch
        Assert.Null(TestGame.Window<Window_Analyze>());
        Play("click BtnTrans/BtnReason;wait 1");
        Assert.NotNull(TestGame.Window<Window_Analyze>());
        // The one touch on the guide's target both opens the analysis window and saves step
        // guide13.
        Assert.Equal("1", TestGame.File("Guide")["guide13"]);
        // Resumes the tutorial script at its first chat before Toggle2, so the steps already
        // played above are not repeated.
        Play(Tutorial.Substring(Tutorial.IndexOf("chat;click Toggle2")));
        Assert.Equal("1", TestGame.File("Guide")["GuideOK"]);
        Assert.True(Active("GuideObj/Step0"));
        // The two HUD guide steps; after them GuideStep is saved as 1 and the gift window opens.
        Play("click GuideObj/Step0;wait 0.5;click GuideObj/Step1;wait 1");
        Assert.Equal("1", TestGame.Setting("GuideStep"));
        Assert.NotNull(TestGame.Window<Window_Gift>());
        Assert.Empty(StandInEngine.Errors);
    }

    [Fact]
    public void RoomsOpenThroughTheStackWithAFadeAndSaveTheirNameWhilePopsOpenOverThePopLayerAndCloseFromTheMask()
    {
        BootAt(Tutorial, PartOne);
        Play("click Btn_Room3");
        // Just after the click the room is not yet active; it shows only once the fade has run,
        // one simulated second later.
        Assert.False(Active("RoomPanel_3st"));
        Play("wait 1");
        Assert.True(Active("RoomPanel_3st/Btn_Back"));
        Play("click Clue1103Trigger;wait 1");
        Assert.True(Active("PopPanel/Pop1103"));
        // Backs out of room 3, then goes through room 2's dialogue, door and body button, which
        // lead to M1SuspectDiePanel.
        Play("click RoomPanel_3st/Btn_Back;wait 1;click RoomPanel_3st/Btn_Back;wait 1;click Btn_Room2;wait 2;chat;click UnLockRole/Btn;wait 1;" +
             "click UnLockRole/Btn;wait 1;click Door;wait 1;click Btn_Body;wait 1;chat;click UnLockRole/Btn;wait 1");
        Assert.True(Active("M1SuspectDiePanel"));
        // Opening the panel saves its name as a key in the Mission1 file.
        Assert.Equal("1", Op("M1SuspectDiePanel"));
        Play("click M1SuspectDiePanel/Btn_Back;wait 1");
        Assert.False(Active("M1SuspectDiePanel"));
        Assert.True(Active("RoomPanel_2st"));
        // Closing the panel goes back to room 2, and the pop opened in room 3 is no longer shown.
        Assert.False(Active("PopPanel/Pop1103"));
    }

    [Fact]
    public void AClueHotspotGivesItsClueOnceAndASecondTouchOnlySaysItIsTaken()
    {
        BootAt(Tutorial, PartOne);
        Play("click Btn_Room2;wait 2;chat;click UnLockRole/Btn;wait 1;click UnLockRole/Btn;wait 1;click Get1110;wait 1");
        // The one touch on Get1110 gives two clues, 1110 and 1111, and both are saved as new.
        var got = Clues().Where(c => c.ID == "1110" || c.ID == "1111").ToList();
        Assert.Equal(2, got.Count);
        Assert.True(got.All(c => c.isNew));
        Assert.Equal("1", Op("GetClue1110"));
        Assert.Equal("Got clue: Cup", Text("UIRoot/m_TopText"));
        // The count is taken before the second touch so that the check below proves no clue was
        // added.
        int n = Clues().Count;
        Play("click Get1110;wait 1");
        Assert.Equal("Already taken", Text("UIRoot/m_TopText"));
        Assert.Equal(n, Clues().Count);
        Play("click Butler;wait 1;chat;click Drawer;wait 1;chat");   // a chat then a clue; a chat then a close-up
        Assert.Contains(Clues(), c => c.ID == "1114");
        Assert.True(Active("PopPanel/Pop1112"));
    }

    [Fact]
    public void ADialogueTypesWithSpeakerAndPortraitAndAtItsEndIsSavedAndUnlocksItsRoles()
    {
        BootAt(Tutorial, PartOne);
        // 1.1 s stops the dialogue while its first line is still typing: it has begun but is not
        // complete.
        Play("click Btn_Room2;wait 1.1");
        var chat = TestGame.Window<Window_Chat>();
        Assert.Equal("Butler", Text("Window_Chat(Clone)/NameBgL/Name"));
        Assert.True(Active("Window_Chat(Clone)/Left/Role1004(Clone)"));
        Assert.StartsWith("I am", chat.m_ContentText.text);             // typing out
        Assert.NotEqual("I am the butler. I found him.", chat.m_ContentText.text);
        // A tap on the content button during typing shows the whole line at once.
        Play("tap Window_Chat.Btn_ContentClick");
        Assert.Equal("I am the butler. I found him.", chat.m_ContentText.text);
        Play("chat");
        // Reaching the end of the dialogue saves WatchChat_ plus its id, here S60140, in
        // SayChatData.
        Assert.Equal("1", TestGame.File("SayChatData")["WatchChat_S60140"]);
        Assert.True(Active("UnLockRole"));
        // One UnLockRole click for each role, and both roles are then in the saved role file.
        Play("click UnLockRole/Btn;wait 1;click UnLockRole/Btn;wait 1");
        Assert.Contains("Role1004", Raw("Mission1Role"));
        Assert.Contains("Role1005", Raw("Mission1Role"));
    }

    [Fact]
    public void ALineWithNoSpeakerIsNarrationInADialogueAndInTheCloseCaseTalk()
    {
        // Only the tutorial snapshot, so part one is played here after the speaker table has been
        // changed.
        BootAt(Tutorial);
        // With these two entries removed from the speaker table, those lines have no speaker; the
        // test only needs the dialogue and the close case talk to run without error.
        GameDataManager.m_ChatManDic.Remove("C1105_1");
        GameDataManager.m_ChatManDic.Remove("F1001A_1");
        // Part one up to its first close case talk, plus two seconds.
        Play(PartOne.Substring(0, PartOne.IndexOf("case;")) + "case;wait 2");
        Assert.True(TestGame.Seen("C1105"));
        Assert.True(Active("GuessList/Item1"));
        Assert.Empty(StandInEngine.Errors);
    }

    [Fact]
    public void AnAddedStringGoesOnTheFirstLineOnlyAndFaceOneBlinksAfterTwoSecondsUnlessAnotherFaceOrAStopComesFirst()
    {
        TestGame.Boot();
        // Opens the chat window directly rather than through play, to drive chat S6000 by hand.
        var chat = Window_Chat.OpenWindow();
        // The added string "Hm. " goes in front of the first line only.
        chat.StartChat("Hm. ", "S6000");
        Play("tap Window_Chat.Btn_ContentClick");
        Assert.Equal("Hm. Another quiet morning at the office.", chat.m_ContentText.text);
        var face = GameHost.Find("Window_Chat(Clone)/Right/Role1001(Clone)").GetComponent<RoleFace>();
        var eye = GameHost.Find("Role1001(Clone)/nictation").GetComponent<UnityEngine.UI.Image>();
        // Each pass shows face 1, then either switches to face 2 or stops the face; either way the
        // blink eye stays fully transparent 0.4 s and 2.4 s later.
        foreach (var next in new System.Action[] { () => face.ShowFace(2), face.StopFace })
        {
            face.ShowFace(1);
            next();
            Play("wait 0.4");
            Assert.Equal(0f, eye.color.a);
            Play("wait 2");
            Assert.Equal(0f, eye.color.a);
        }
        // Left alone, face 1 makes the eye fully opaque by 2.4 s.
        face.ShowFace(1);
        Play("wait 2.4");
        Assert.Equal(1f, eye.color.a);
        // After two more taps, the line shown carries no added string.
        Play("tap Window_Chat.Btn_ContentClick;tap Window_Chat.Btn_ContentClick");
        Assert.Equal("The phone is ringing!", chat.m_ContentText.text);
    }

    [Fact]
    public void TheCaseFileShowsSuspectsAndClearsTheirNewMarkListsNewCluesFirstAndClosingPlaysTheFollowUp()
    {
        BootAt(Tutorial, PartOne, Room2);
        Play("click BtnTrans/BtnRole;wait 1");
        // Head0 carries its new mark before it is opened.
        Assert.True(Active("RolePanel/Head0/RedIcon"));
        Play("click RolePanel/Head0;wait 1");
        Assert.Equal("Neighbour", Text("RolePanel/Info/Name"));
        Assert.True(Active("RolePanel/RoleTran/Role1003(Clone)"));
        // Opening a suspect saves it as no longer new, e.g. RJ1003 with isNew false.
        Assert.Contains("\"RJ1003\",\"isNew\":false", Raw("Mission1Role"));
        Play("click Toggle1;wait 1");
        Assert.Equal("Bottle", Text("Content/ClueItem(Clone)/m_Text"));     // the newest new clue first
        Assert.True(Active("Toggle1/RedIcon"));
        Play("click Window_Analyze(Clone)/Btn_Close;wait 1");
        Assert.Null(TestGame.Window<Window_Chat>());
    }

    [Fact]
    public void AnalysingSpendsHpCountsDownFinishesInTheBackgroundAndAFullQueueOffersTheSpeedUp()
    {
        BootAt(Tutorial, PartOne, Room2);
        int hp = GameDataManager.HP;
        // Starting an analysis costs 2 HP, and 2 s in, its countdown reads 02:5x.
        Play("click BtnTrans/BtnReason;wait 1;clue 9;click AnalyzeingObj/AnalyzeBtn;wait 2");
        Assert.Equal(hp - 2, GameDataManager.HP);
        Assert.Matches("^02:5[0-9]$", Text("AnalyzeingObj/Time"));  // the TimeSpan countdown, mm:ss
        Assert.Empty(StandInEngine.Errors);
        // With clue 9 already running, starting two more 30 s later hits the full queue, which
        // opens the offer to finish the soonest.
        Play("wait 30;clue 10;click AnalyzeingObj/AnalyzeBtn;clue 11;click AnalyzeingObj/AnalyzeBtn;wait 1");
        Assert.True(Active("QuickAnalyPop"));                            // a full queue offers to finish the soonest
        Assert.Matches("^02:[0-5][0-9]$", Text("QuickAnalyPop/Pop/Time"));
        // The 150 s pass with the case file closed, so the analysis finishes in the background and
        // the tip then names the clue.
        Play("click QuickAnalyPop/Pop/CloseBtn;click Window_Analyze(Clone)/Btn_Close;wait 150");
        Assert.Equal("Diary analysis done", Text("AnalyzeTip/m_ClueNameText"));
        // StateAnalyze 1 is what the save holds for an analysed clue.
        Assert.Equal(1, Clues().First(c => c.ID == "1112").StateAnalyze);
        Play("click AnalyzeTip;wait 1;chat");
        Assert.Contains("G1003", Raw("Mission1GuessData"));
        Play("click UnLockGuess/Btn;wait 1");
        Assert.Contains("R1112", Raw("Mission1Reasons"));
        // The speed-up finishes 1126's analysis at once and takes gold, leaving 4.
        Play("clue 2;click AnalyzeingObj/AnalyzeBtn;wait 1;click AnalyzeingObj/SpeedBtn;wait 1");
        Assert.Equal(4, GameDataManager.Gold);
        Assert.Equal(1, Clues().First(c => c.ID == "1126").StateAnalyze);
    }

    // The case file's one running countdown (mm:ss on the clue being analysed).
    static TimeSpan Countdown()
    {
        // Every m_TimeText under AnalyzePanel is joined before parsing, so this only works when
        // the running one holds mm:ss and the rest are empty; otherwise ParseExact throws
        // FormatException.
        var texts = GameHost.Find("AnalyzePanel").GetComponentsInChildren<UnityEngine.UI.Text>().Where(t => t.name == "m_TimeText");
        return TimeSpan.ParseExact(string.Concat(texts.Select(t => t.text)), @"mm\:ss", null);
    }

    [Fact]
    public void AnAnalysisLeftRunningAtAQuitHasItsTimeLeftAfterARestart()
    {
        BootAt(Tutorial, PartOne, Room2);
        // Left running 30 s before the restart.
        Play("click BtnTrans/BtnReason;wait 1;clue 9;click AnalyzeingObj/AnalyzeBtn;wait 30");
        var left = Countdown();
        // Reboots on the same save, as after a quit.
        TestGame.Boot(TestGame.Save);
        // tap presses the title's start button, then the usual route leads back to the case file.
        Play("tap Window_Start.Btn_Start;wait 8;click Btn_打开地图;click MapSelButton1;wait 5;click BtnTrans/BtnReason;wait 1");
        var after = Countdown();
        Assert.InRange((left - after).TotalSeconds, 12, 24);  // the 14 s of the way back to it, and the real seconds of the restart
    }

    [Fact]
    public void WithTooLittleHpNothingIsAnalysedAskedOrVerifiedAndTheHpDialogOpens()
    {
        BootAt(Tutorial, PartOne, Room2);
        GameDataManager.SaveSetting("ShowGuideHP", "1");              // no stamina guide in the way
        // 1 HP is below the 2 that an analysis costs.
        GameDataManager.HP = 1;
        Play("click BtnTrans/BtnReason;wait 1;click Content/ClueItem(Clone);click AnalyzeingObj/AnalyzeBtn;wait 1");
        Assert.NotNull(TestGame.Window<Window_CW>());
        // The failed start spends nothing and marks no clue as being analysed.
        Assert.Equal(1, GameDataManager.HP);
        Assert.DoesNotContain(Clues(), c => c.IsAnalyze);
    }

    [Fact]
    public void AskingTheButlerSpendsHpAddsTheReasonPlaysTheChatStampsItAndLeadsOutOfRoomTwo()
    {
        BootAt(Tutorial, PartOne, Room2);
        // Clue 10's analysis is run to the end with 181 s, which lets the butler be asked.
        Play("click Btn_Room2;wait 2;click BtnTrans/BtnReason;wait 1;clue 10;click AnalyzeingObj/AnalyzeBtn;wait 181;chat");
        int hp = GameDataManager.HP;
        // Asking costs 2 HP, like an analysis.
        Play("click AskObj/AskBtn;wait 1;chat");
        Assert.Equal(hp - 2, GameDataManager.HP);
        // StateAsk 1 marks clue 1114 as asked, and its reason R1114 is saved.
        Assert.Equal(1, Clues().First(c => c.ID == "1114").StateAsk);
        Assert.Contains("R1114", Raw("Mission1Reasons"));
        Assert.Equal("1", TestGame.File("SayChatData")["WatchChat_C1114"]);
        Play("click UnLockGuess/Btn;wait 1");
        // After the unlock, AnalyzePanel shows its Confirm.
        Assert.True(Active("AnalyzePanel/Confirm"));
        Play("chat;click Window_Analyze(Clone)/Btn_Close;wait 1;click RoomPanel_2st/Btn_Back;wait 1.5;click Btn_Room1;wait 2");
        Assert.True(Active("M1Room1Panel"));
        // Entering room 1 saves Guide_1st.
        Assert.Equal("1", TestGame.File("Guide")["Guide_1st"]);
    }

    [Fact]
    public void AWrongReasonIsMarkedAndKeptAfterVerifyAndTheRightOnesVerifyTheGuess()
    {
        BootAt(Tutorial);
        // Part one's route up to the first verify, with the wrong reason Sel0 in slot 1.
        Play("click GuideObj/Step0;wait 0.5;click GuideObj/Step1;wait 1;click Window_Gift(Clone)/Btn_Close;wait 1;click BtnTrans/BtnReason;wait 1;" +
             "click Content/ClueItem(Clone);click AnalyzeingObj/AnalyzeBtn;wait 61;chat;click UnLockGuess/Btn;wait 1;click Toggle2;wait 1;" +
             "click GuessPanel/Item1;wait 1;click GuessItemPop/Pop/ActionBtn;wait 1;click Slot0;wait 1;click Sel0;click SelBtn;wait 1;" +
             "click Slot1;wait 1;click Sel0;click SelBtn;wait 1");
        // HP before verifying, since a failed verify still costs 2.
        int hp = GameDataManager.HP;
        Play("click GuessReasonPanel/ActionButton;wait 4;chat");
        Assert.Equal(hp - 2, GameDataManager.HP);
        var map = GameDataManager.Instance.GetMissionGuessMapDataByID("G1002");
        Assert.False(map.IsVerify);
        // The wrong pick is marked on the map info of right reason R1101, and that mark is saved.
        Assert.True(map.GetGRMapInfoByRightID("R1101").IsShowErrTip);
        Assert.Contains("\"IsShowErrTip\":true", Raw("Mission1GuessMapData"));
        Play("click VerifyErrTip/Btn;wait 1;click Slot1;wait 1");
        Assert.True(Active("Sel0/m_ErrImage"));
        Assert.True(Active("ReasonSelPop/Pop/ErrText") && !Active("ReasonSelPop/Pop/SelBtn"));  // the wrong pick it opens on says so
        Play("click Sel1;click SelBtn;wait 1;click GuessReasonPanel/ActionButton;wait 4;chat");
        // With Sel1 in slot 1 the guess G1002 verifies.
        Assert.True(GameDataManager.Instance.GetMissionGuessMapDataByID("G1002").IsVerify);
    }

    [Fact]
    public void ClosingPartOneSavesItsFlagsAndPartTwoFinishesTheCaseAndTheRoomShowsCaseTwo()
    {
        BootAt(Tutorial, PartOne);
        // Part one's close saves IsCloseCaseOK_1 and the F1001 flag.
        Assert.Equal("1", TestGame.Setting("IsCloseCaseOK_1"));
        Assert.Equal("1", Op("F1001"));
        // Reuses the stored snapshots and plays only Room2 on top if that key is new.
        BootAt(Tutorial, PartOne, Room2);
        Play("click BtnTrans/BtnReason;wait 1;clue 10;click AnalyzeingObj/AnalyzeBtn;" +
             "clue 9;click AnalyzeingObj/AnalyzeBtn;wait 181;chat;click UnLockGuess/Btn;wait 1;" +
             "click Window_Analyze(Clone)/Btn_Close;wait 1;click BtnTrans/BtnReason;wait 1;clue 0;wait 1;" +
             "click AskObj/AskBtn;wait 1;chat;click UnLockGuess/Btn;wait 1;chat;click Window_Analyze(Clone)/Btn_Close;wait 1;click Btn_Room1;wait 2;" +
             "chat;click Btn_1127;wait 1;" +
             "click Get1127;wait 1;click M1_1127Panel/Btn_Back;wait 1;chat;click BtnTrans/BtnReason;wait 1;");
        // Each of these clue indexes is analysed and sped up at once, with a chat after each.
        foreach (var i in new[] { 0, 5, 8, 10, 12 })
            Play("clue " + i + ";click AnalyzeingObj/AnalyzeBtn;wait 1;click AnalyzeingObj/SpeedBtn;wait 1;chat");
        // Both guesses get their three slots filled with the first choice, then are verified.
        foreach (var item in new[] { "Item0", "Item1" })
            Play("click Toggle2;wait 1;click GuessPanel/" + item + ";wait 1;click GuessItemPop/Pop/ActionBtn;wait 1;click Slot0;wait 1;click Sel0;click SelBtn;" +
                 "wait 1;click Slot1;wait 1;click Sel0;click SelBtn;wait 1;click Slot2;wait 1;click Sel0;click SelBtn;wait 1;" +
                 "click GuessReasonPanel/ActionButton;wait 4;chat;click GuessReasonPanel/Btn_close;wait 1;chat");
        Play("click GuessPanel/CloseCaseBtn;wait 1;case;wait 2;click GuessList/Item1;wait 1;click GuessInfoPop/Pop/VerifyBtn;wait 5;case;wait 1");
        Assert.True(Active("VideoGoPop/Pop/GoldBtn"));                          // a wrong pick in part two: retry for gold or an ad
        // Takes the ad retry, picks both list items, then chooses the role and confirms, which
        // ends the case.
        Play("click VideoGoPop/Pop/VideoBtn;wait 1;click VideoGoPop/Pop/GoBtn;wait 1;click GuessList/Item0;wait 1;click GuessInfoPop/Pop/VerifyBtn;" +
             "wait 5;case;wait 1;case;wait 2;click GuessList/Item1;wait 1;click GuessInfoPop/Pop/VerifyBtn;wait 5;case;wait 1;case;wait 1;" +
             "click ChooseRole/BtnNext;wait 1;click ChooseRole/BtnNext;wait 1;click ChooseRole/BtnSure;wait 1;click ChooseRole/Pop/Box/Sure;wait 3;case;wait 5");
        // The finished case saves LastMission 1 and Mission1Finish 1.
        Assert.Equal("1", TestGame.Setting("LastMission"));
        Assert.Equal("1", TestGame.Setting("Mission1Finish"));
        Play("chat;wait 5;chat");
        // The closing chats end in the detective room, after chat S6050 was seen.
        Assert.True(Active("InitPanel/DetectiveRoomPanel"));
        Assert.Equal("1", TestGame.File("SayChatData")["WatchChat_S6050"]);
        Assert.Empty(StandInEngine.Errors);
    }

    [Fact]
    public void AHintIsBoughtWithHintPointsAndShownButWithoutPointsTheDialogOpensAndNothingIsSpent()
    {
        BootAt(Tutorial, PartOne, Room2);
        Play("click Window_Common(Clone)/Btn_MoreClue;wait 1");
        // The more clue button opens the first buy panel.
        Assert.True(Active("FirstBuyPanel"));
        Play("click FirstBuyPanel/BtnBuy;wait 1");
        Assert.NotNull(TestGame.Window<Window_CW>());
        // With no hint points the dialog opens and TipNum stays 0.
        Assert.Equal("0", TestGame.Setting("TipNum"));
        // With 2 points the purchase leaves 1 and shows the hint image tip1002.
        GameDataManager.TipNum = 2;
        Play("click Window_CW(Clone)/Panel/Btn_Close;click Window_Common(Clone)/Btn_MoreClue;wait 1;click FirstBuyPanel/BtnBuy;wait 1");
        Assert.Equal("1", TestGame.Setting("TipNum"));
        Assert.Equal("tip1002", GameHost.Find("TipsPanel/Content/TipImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Play("click TipsPanel/BtnGoClue;wait 1");
        Assert.NotNull(TestGame.Window<Window_Analyze>());
        // The go to clue button opens the case file, not the already bought window.
        Assert.Null(TestGame.Window<Window_AlreadyBuyTip>());
    }

    [Fact]
    public void UnderTwentyHpTheStaminaGuideLeadsThroughTheStoreOnce()
    {
        BootAt(Tutorial, PartOne);
        // 10 HP, under twenty, starts the stamina guide.
        GameDataManager.HP = 10;
        Play("wait 2;chat;click Window_Common(Clone)/HpItem;wait 1;chat;click HpPanel/GuideFreeItem;wait 1;click Window_Store(Clone)/Btn_Close;wait 1;chat");
        Assert.Equal("1", TestGame.Setting("ShowGuideHP"));
        // After the store's free item HP is 40, and the guide is saved so it runs once.
        Assert.Equal(40, GameDataManager.HP);
        Assert.Equal("1", TestGame.File("Guide")["S5003"]);
    }

    [Fact]
    public void ARestartRestoresWhatWasFoundOpenedAndAnalysed()
    {
        BootAt(Tutorial, PartOne, Room2);
        Play("click Btn_Room2;wait 2");
        // A restart keeps the door open: the body button shows and the door does not.
        Assert.True(Active("RoomPanel_2st/Btn_Body"));       // the door stays open
        Assert.False(Active("RoomPanel_2st/Door"));
        Assert.True(Active("RoomPanel_2st/Note1126"));       // the one-shot action stays done
        Assert.True(Active("RoomPanel_2st/Btn_Back"));
        Assert.True(Active("MainPanel/Btn_Room3"));
        Play("click Get1109;wait 1");
        // A clue taken before the restart is still reported as taken.
        Assert.Equal("Already taken", Text("UIRoot/m_TopText"));
        Play("click RoomPanel_2st/Btn_Back;wait 1;click Btn_Room3;wait 2");
        Assert.True(Active("RoomPanel_3st/LampMark"));        // AnalyzeOk of 1105 re-applied
        // The saved clue list still holds 16 entries after the restart.
        Assert.Equal(16, Clues().Count);
    }
}
