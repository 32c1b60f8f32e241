// Cases 2 and 3 played from start to end, their saved progress, and the number-wheel locks.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Two tests start through BootAfter(Case3Part1); s_Snaps lets that script play once, and each test
/// then runs on its own copy of the save it left.
/// </summary>
public class Case23Tests
{
    /// <summary>
    /// Reads one key of a mission's data file through TestGame.File and gives null when the key is
    /// absent, so a test can assert that a flag was never set.
    /// </summary>
    static string Op(string mission, string key) { string v; return TestGame.File(mission).TryGetValue(key, out v) ? v : null; }
    /// <summary>
    /// A chat counts as watched when SayChatData holds the key "WatchChat_" plus its id, e.g.
    /// Watched("S6056") looks for "WatchChat_S6056"; the stored value is never read.
    /// </summary>
    static bool Watched(string chat) { return TestGame.File("SayChatData").ContainsKey("WatchChat_" + chat); }
    /// <summary>
    /// Returns the raw text of the file named mission + "Clues" in the current save folder; tests
    /// search it for a quoted id such as "\"1325\"" instead of parsing it.
    /// </summary>
    static string Clues(string mission) { return System.IO.File.ReadAllText(Path.Combine(TestGame.Save, mission + "Clues")); }
    /// <summary>
    /// Searches every object from StandInEngine.SceneObjects for a component whose type is exactly
    /// T, so a component of a derived type is skipped; First throws when nothing matches.
    /// </summary>
    static T Inactive<T>() where T : Component
    {
        return StandInEngine.SceneObjects().Select(g => g.GetComponent<T>()).First(c => c != null && c.GetType() == typeof(T));
    }

    // Analyses the clues at these places of the case file's list, two at a time, and views each result.
    static string Analyze(params int[] items)
    {
        string s = "click BtnTrans/BtnReason;wait 1;";
        // Rounds take two places each, and an odd count leaves a last round of one: Analyze(1) is
        // one round of [1], while Analyze(6, 7, 0, 1, 2, 3, 4, 5) is four rounds.
        for (int i = 0; i < items.Length; i += 2)
        {
            var pair = items.Skip(i).Take(2).ToArray();
            // Both clues of a round go to analysis before the one shared wait 186.
            foreach (var n in pair) s += "clue " + n + ";click AnalyzeingObj/AnalyzeBtn;";
            s += "wait 186;chat;wait 1;click UnLockGuess/Btn;wait 1;";
            // In a two-clue round the first clue is selected again and gets its own chat and
            // unlock.
            if (pair.Length > 1) s += "clue " + pair[0] + ";wait 1;chat;wait 1;click UnLockGuess/Btn;wait 1;";
        }
        // The script ends without a trailing separator, so callers join their next steps with a
        // leading ";".
        return s + "click Window_Analyze(Clone)/Btn_Close;wait 3;chat";
    }

    // Fills a guess's two slots with the choices at these places and has it checked.
    static string Verify(string guess, int item, int sel0, int sel1)
    {
        // For example Verify("G2005", 0, 0, 0) clicks GuessPanel/Item0, opens the guess, puts Sel0
        // in G2005(Clone)/Reason0 and Sel0 in Reason1, then presses ActionButton; this script also
        // ends without a separator.
        return "click GuessPanel/Item" + item + ";wait 1;click GuessItemPop/Pop/ActionBtn;wait 1;" +
            "click " + guess + "(Clone)/Reason0;wait 1;click Sel" + sel0 + ";click SelBtn;wait 1;click " + guess + "(Clone)/Reason1;wait 1;" +
            "click Sel" + sel1 + ";click SelBtn;wait 1;click GuessReasonPanel/ActionButton;wait 8;chat";
    }

    /// <summary>
    /// Ends at "MapSelButton" with no digit, so callers append the case number: Relaunch + "3;wait
    /// 6" becomes "click MapSelButton3;wait 6".
    /// </summary>
    const string Relaunch = "click Btn_Start;wait 5;click Btn_打开地图;click MapSelButton";
    /// <summary>
    /// Opens the debug panel and clicks Btn_ClearLvData2 before starting, then plays from the phone
    /// and the map through the lobby and the aisle to Clue1216 in the study.
    /// </summary>
    static readonly string Case2Part1 = OpenDebug + "click Btn_ClearLvData2;click Btn_Start;wait 5;chat;click Btn_Phone;wait 1;chat;" +
        "click Btn_打开地图;click MapSelButton2;wait 6;click MainPanel/NarrativePanel;wait 7;click MainPanel/NarrativePanel;wait 5;chat;" +
        "click Btn_Lobby;wait 2;chat;click Btn_Aisle;wait 2;chat;wait 3;chat;click Clue1216;wait 3;click StudyRoomPanel/Btn_Back;wait 1";
    /// <summary>
    /// Plays case 3 through the roof, infirmary, corridor and super ward, including the LockWheel
    /// lock (Wheel0 twice, Wheel2 once) and Clue1324; the whole string is also BootAfter's key for
    /// its snapshot.
    /// </summary>
    static readonly string Case3Part1 = OpenDebug + "click Btn_ClearLvData3;click Btn_Start;wait 5;chat;click Btn_Phone;wait 1;chat;" +
        "click Btn_CloseNewsPaper;click Btn_打开地图;click MapSelButton3;wait 6;click MainPanel/NarrativePanel;wait 7;" +
        "click MainPanel/NarrativePanel;wait 5;chat;wait 4;chat;click Window_Appraise(Clone)/Group/Btn_Close;click Btn_Roof;wait 2;chat;" +
        "click Clue1303;wait 3;click Talk6106;wait 2;chat;click RoofPanel/Btn_Back;click Btn_Infirmary;wait 2;chat;" +
        "click InfirmaryPanel/Btn_Back;click Btn_Corridor;wait 4;chat;click Clue1307;wait 3;click 过道/Btn_Back;wait 3;chat;" +
        "click Btn_SuperWard;wait 2;chat;click Clue1301;wait 3;click Clue1302;wait 3;click Clue1305;wait 3;click Clue1306;wait 3;" +
        "click Btn_Bed;click Clue1321;wait 3;click Btn_Lock;wait 1;click LockWheel/Wheel0;click LockWheel/Wheel0;click LockWheel/Wheel2;" +
        "wait 1;chat;click LockWheel/Btn_Close;click Clue1324;wait 4;chat;wait 2";

    /// <summary>
    /// Maps a script to the save folder it produced; because the field is static, it outlives each
    /// test instance, so later tests in the run reuse that folder.
    /// </summary>
    static readonly Dictionary<string, string> s_Snaps = new Dictionary<string, string>();
    // Boots on a copy of the save the script reaches (played once from a first install, then kept).
    static void BootAfter(string script)
    {
        string dir;
        // On a miss, the script is played once on a fresh install, and that save folder becomes
        // its snapshot.
        if (!s_Snaps.TryGetValue(script, out dir))
        {
            TestGame.Boot();
            Play(script);
            s_Snaps[script] = dir = TestGame.Save;
        }
        // Ends the running game on both paths, including the one just played, before a new boot on
        // the copy.
        GameHost.End();
        string copy = TestGame.NewSave();
        // Copies only the top-level files of the snapshot into a new save; the test changes just
        // the copy, so the snapshot stays as the script left it for later callers.
        foreach (var f in Directory.GetFiles(dir)) System.IO.File.Copy(f, Path.Combine(copy, Path.GetFileName(f)));
        TestGame.Boot(copy);
    }

    [Fact]
    public void Case2PlaysFromTheMapToItsEndAndARestartKeepsEachRoomsState()
    {
        TestGame.Boot();
        Play(Case2Part1);
        Assert.True(Watched("S60531") && Watched("S6054"));            // the kicked door opened the study
        Assert.Equal("我还不能离开这里!", GameHost.Find("m_TopText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Active("StudyRoomPanel"));                                // no leaving before 1216 is analysed
        Play("click Btn_Earl;wait 2;chat;wait 1;chat");
        Assert.False(Active("EarlDiePanel"));                                 // the earl's chat closes his panel, then S6056
        Assert.True(Watched("S6056"));
        Play("click Btn_Earl;wait 1;click Clue1212;wait 3;click EarlDiePanel/Btn_Back;" + Analyze(1) +
            ";click StudyRoomPanel/Btn_Back;wait 1;click Btn_BedRoom;wait 2;chat");
        Assert.True(Watched("S6057") && Watched("S6058"));
        Assert.False(Active("BedRoomPanel"));                                 // 1212 not yet analysed

        // Reboots on the same save folder, not a copy, so the room checks that follow see only
        // what was written to disk.
        TestGame.Boot(TestGame.Save);
        Play(Relaunch + "2;wait 6;click Btn_Lobby;click Btn_Aisle");
        Assert.True(Active("AislePanel/Btn_Study"));                          // Complete replayed from the saved flags
        Assert.False(Active("AislePanel/Door"));
        Assert.True(Active("LobbyPanel/Btn_Car"));                            // AnalyzeOk("1216") replayed
        // Place 0 is analysed now, then the remaining rooms are visited and G2005 is verified with
        // Sel0 in both slots.
        Play(Analyze(0) + ";click Btn_BedRoom;wait 2;chat;click Clue1217;wait 3;click BedRoomPanel/Btn_Back;" +
            "click AislePanel/Btn_Back;click Btn_Dining;wait 2;chat;click DiningRoomPanel/Btn_Back;click Btn_Car;wait 2;chat;" +
            "click CarPanel/Btn_Back;click BtnTrans/BtnConclusion;wait 1;" + Verify("G2005", 0, 0, 0) +
            ";click GuessReasonPanel/Btn_close;wait 1;click Window_Analyze(Clone)/Btn_Close;wait 3;chat");
        Assert.True(Watched("S6059") && Watched("S6060") && Watched("S6061") && Watched("S6073"));
        Play("click BtnTrans/BtnConclusion;wait 1;click GuessPanel/CloseCaseBtn;wait 1;case;wait 2;click GuessList/Item0;wait 1;" +
            "click GuessInfoPop/Pop/VerifyBtn;wait 6;case;wait 8;chat;wait 10");
        Assert.Equal("2", TestGame.Setting("LastMission"));
        Assert.Equal("1", TestGame.Setting("Mission2Finish"));
        Assert.True(Watched("SA1056") && Active("DetectiveRoomPanel"));
        Assert.Empty(StandInEngine.Errors);
    }

    [Fact]
    public void Case3PlaysFromTheNarrativeToItsEndingAndItsGatesWaitForTheirFlags()
    {
        // Starts from a copy of the Case3Part1 snapshot, so the checks up to the relaunch look at
        // what that script left on disk.
        BootAfter(Case3Part1);
        Assert.Equal("1", Op("Mission3", "M3ShowGoDieGirl"));              // the start animation's event, then S6103
        Assert.True(Watched("S6122"));                                    // the corridor's back refused before ChatS6123Ok
        Assert.Equal("1", Op("Mission3", "SuperWardClueAll"));
        Assert.True(Watched("S6125") && Watched("SS2032"));
        Play(Relaunch + "3;wait 6;click Btn_Corridor;wait 3;click Btn_SuperWard;wait 1");
        Assert.True(Active("SuperWardPanel/Btn_Back") && Active("SuperWardPanel/Btn_AWard"));
        Assert.False(Active("过道/Talk6123"));
        // Four rounds, (6, 7), (0, 1), (2, 3) and (4, 5), analyse all eight places.
        Play("click SuperWardPanel/Btn_Back;" + Analyze(6, 7, 0, 1, 2, 3, 4, 5));
        Assert.True(Watched("S6105") && Active("过道/Talk6123"));               // 1307 analysed: AnalyzeOk("13071")
        Play("click Talk6123;wait 2;chat;click 过道/Btn_AWard;wait 2;chat");
        Assert.Equal("1", Op("Mission3", "ChatS6123Ok"));
        Assert.True(Active("AWardPanel"));
        // G3001 is verified from Item0 and G3005 from Item1, each with Sel0 in both slots, and the
        // reason panel is closed between them.
        Play("click AWardPanel/Btn_Back;click BtnTrans/BtnConclusion;wait 1;" + Verify("G3001", 0, 0, 0) +
            ";click GuessReasonPanel/Btn_close;wait 1;" + Verify("G3005", 1, 0, 0) + ";wait 2;chat;wait 1");
        Assert.True(Watched("SS2014") && Active("过道"));                       // both guesses verified
        // The close-case talk verifies GuessList/Item0 and then Item1 before the ending's chats.
        Play("click GuessReasonPanel/Btn_close;wait 1;click GuessPanel/CloseCaseBtn;wait 1;case;wait 2;click GuessList/Item0;wait 1;" +
            "click GuessInfoPop/Pop/VerifyBtn;wait 6;case;wait 3;click GuessList/Item1;wait 1;click GuessInfoPop/Pop/VerifyBtn;" +
            "wait 6;case;wait 8;chat;wait 3;chat;wait 3;chat;wait 3;chat;wait 3");
        Assert.True(Active("PanelEnd1"));
        Play("wait 5;chat;wait 10");
        Assert.True(Watched("S6133"));                                    // M3EndAnim.AnimEnd
        Assert.Equal("3", TestGame.Setting("LastMission"));
        Assert.Equal("1", TestGame.Setting("Mission3Finish"));
        Assert.True(Active("DetectiveRoomPanel"));
        Assert.Empty(StandInEngine.Errors);
    }

    [Fact]
    public void AWheelLockOpensOnlyOnItsCodeAndStaysOpenAfterARestart()
    {
        BootAfter(Case3Part1);
        Play(Relaunch + "3;wait 6");
        Inactive<LockSliderTextGetClube>().Btn_Open();                    // what the A-ward's drawer button does
        Play("click LockWheelClue/Wheel1;click LockWheelClue/Wheel0;wait 1");
        Assert.Null(Op("Mission3", "M3LockWheelClue"));                   // 1 1 0: shut
        Assert.DoesNotContain("\"1325\"", Clues("Mission3"));
        // Two more Wheel1 clicks, three in all, come before the checks that expect both operation
        // keys and clue 1325 in the clue file.
        Play("click LockWheelClue/Wheel1;click LockWheelClue/Wheel1;wait 1");
        Assert.Equal("1", Op("Mission3", "M3LockWheelClue"));
        Assert.Equal("1", Op("Mission3", "GetClue1325"));
        Assert.Contains("\"1325\"", Clues("Mission3"));
        Assert.Null(TestGame.Window<Window_Chat>());                      // no SS2032 for the clue lock
        // After its three clicks, Wheel1's strip must rest at y 300.
        Assert.Equal(300f, GameHost.Find("LockWheelClue/Wheel1/Strip").GetComponent<RectTransform>().anchoredPosition.y);

        TestGame.Boot(TestGame.Save);
        Play(Relaunch + "3;wait 6");
        // Asking for the exact type LockSliderText leaves out the LockSliderTextGetClube used
        // earlier.
        var wheel = Inactive<LockSliderText>();
        Assert.False(wheel.m_Triggers[0].raycastTarget);                  // OpenInit: solved, strips on the key
        Assert.Equal(200f, wheel.m_ContentTrans[0].anchoredPosition.y);
        Assert.Empty(StandInEngine.Errors);
    }
}
