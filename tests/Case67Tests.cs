// Cases 6 and 7 played through their rooms, the flashlight, the keypad and tile-swap locks, and the game's end.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Each test starts from AfterCases, which writes only settings and guide keys; chats, clues and
/// operation keys come from play or from direct GameDataManager calls.
/// </summary>
public class Case67Tests
{
    // A save as after the first `done` cases (both paid cases unlocked), booted into the detective room.
    static void AfterCases(int done)
    {
        TestGame.Boot();
        GameDataManager.LastMission = done;
        // Both paid cases are unlocked alongside NarrativeOk and IsCloseCaseOK_1, all saved as
        // "1".
        foreach (var k in new[] { "NarrativeOk", "IsCloseCaseOK_1", "Mission6Unlock", "Mission7Unlock" }) GameDataManager.SaveSetting(k, "1");
        // These are the same guide keys as in the case 4 and 5 tests, without "推论1".
        var guide = new[] { "GuideOK", "guide7", "guide8", "guide8_5", "分析窗口关闭", "分析窗口关闭2", "猜想验证按钮" }.ToDictionary(k => k, k => "1");
        System.IO.File.WriteAllText(Path.Combine(TestGame.Save, "Guide"), JsonUtility.ToJson(new SerializationDictionary<string, string>(guide)));
        // Reboots so the game reads the settings and the Guide file, then starts it and plays
        // three talks.
        TestGame.Boot(TestGame.Save);
        TestGame.Run("click Btn_Start", "wait 5");
        Talk(3);
    }

    // The case's start from the room's map, through its start animation.
    static void Enter(int button)
    {
        // MapSelButton plus the case number picks the case; when ClickObj is shown after the wait,
        // it is clicked.
        TestGame.Run("click Btn_打开地图", "click MapSelButton" + button, "wait 8");
        if (Active("ClickObj")) TestGame.Run("click ClickObj", "wait 2");
    }


    // The case file: analyse the clues at the given list places, wait out the analysis and read each result.
    static void Analyse(params int[] places)
    {
        // Unlike the case 4 and 5 helper, this one opens and closes the analysis window itself and
        // sends every place to analysis at once, under one wait 181.
        Play("tap Window_Common.Btn_OpenReason", "wait 1");
        foreach (var p in places) Play("clue " + p, "click AnalyzeBtn", "wait 1");
        Play("wait 181", "talk", "tip");
        // Each result is then read in the given order.
        foreach (var p in places) Play("clue " + p, "talk", "tip");
        Play("click Btn_Close", "talk");
    }

    // Verifies the case's guess with its right reasons, then closes the case with it.
    static void VerifyAndCloseTheCase()
    {
        // Toggle2 and Item0 pick the guess, and Slot1 and Slot2 each take Sel0.
        Play("tap Window_Common.Btn_OpenReason", "wait 1", "click Toggle2", "wait 1", "click Item0", "wait 1", "click ActionBtn", "wait 1",
             "click Slot1", "wait 1", "click Sel0", "wait 1", "click SelBtn", "wait 1", "click Slot2", "wait 1", "click Sel0", "wait 1", "click SelBtn",
             "wait 1", "click ActionButton", "wait 5", "talk", "click Btn_close", "talk", "click CloseCaseBtn", "wait 2");
        // The close-case window runs through its "case" steps, with GuessList/Item0 verified
        // between them.
        Play("case", "wait 3", "case", "wait 2", "click GuessList/Item0", "wait 1",
             "click VerifyBtn", "wait 6", "case", "wait 3", "case", "wait 8");
        Talk(3);
    }

    [Fact]
    public void Case6PlaysFromTheMapToItsEndWithCase7Next()
    {
        // A save after case 5, whose opening talks must leave S6177 and S6178 watched.
        AfterCases(5);
        Assert.True(Seen("S6177") && Seen("S6178"));
        Enter(6);
        Assert.True(GameDataManager.GetOperationData("M6StartAnimPanel"));

        Play("click Btn_Corridor", "wait 3");
        Talk(20);
        Assert.True(new[] { "S7026", "S7004", "S7005", "S7006", "S7007" }.All(Seen));
        Play("click Btn_BedRoom", "talk");
        Assert.True(Active("M6卧室Panel"));
        Play("click Btn_Fog", "wait 1", "chat", "click M6FogPop/Close", "talk", "wait 3", "talk");
        Assert.True(Seen("S7010") && Seen("S7028") && Seen("S7011") && Active("OutScene") && Active("Btn_Road"));

        Play("click Btn_Road", "wait 2", "click Btn_Car", "wait 8", "talk", "talk", "click Clue1610", "wait 1", "click M6CarPanel/Back", "wait 1",
             "click Clue1623", "wait 1", "click M6河边Panel/Back", "click M6RoadPanel/Back", "wait 3", "talk");
        Assert.True(Seen("S7014") && Seen("S7015") && Seen("S7020") && GameDataManager.GetOperationData("M6RoadPanel"));
        Play("click Btn_Corridor", "wait 3", "talk");
        Assert.True(Seen("S7029") && Active("RingBell"));
        // The test expects RingBell hidden after Clue1601 and the walk back.
        Play("click Btn_Phone", "talk", "click Btn_BedRoom", "wait 1", "click Clue1601", "wait 1", "click M6卧室Panel/Back", "click M6CorridorPanel/Back", "wait 2");
        Assert.True(Seen("S7017") && !Active("RingBell"));
        // Keys 1, 8, 6, 2 are the code the keypad test shows opening the safe.
        Play("click Btn_Kitchen", "click Btn_Safe", "talk", "click Key1", "click Key8", "click Key6", "click Key2", "talk", "click M6KitchenPanel/Back");
        Assert.True(Seen("S7025"));

        // Places 3 and 2 are analysed together before the trunk's flashlight is reached.
        Analyse(3, 2);
        Play("click Btn_Road", "wait 2", "talk");
        Assert.True(Seen("S7016"));
        Play("click Btn_Car", "wait 2", "click Btn_Trunk", "wait 2", "click Btn_Flashlight", "wait 1");
        Assert.True(GameDataManager.GetOperationData("FlashlightGuide") && Active("FlashlightRoot"));
        Play("click M6CarTrunkPanel/Back", "click M6CarPanel/Back", "click M6河边Panel/Back", "click M6RoadPanel/Back", "wait 2");

        VerifyAndCloseTheCase();
        Talk(8);
        Assert.True(Seen("SA6020"));
        Assert.Equal("1", TestGame.Setting("Mission6Finish"));
        Assert.Equal("6", TestGame.Setting("LastMission"));
        // S8001 must be watched once back in the detective room.
        Assert.True(Seen("S8001") && Active("DetectiveRoomPanel"));
    }

    [Fact]
    public void TheFlashlightFindsTheBloodOnlyUnderItsLensAndRemembersIt()
    {
        AfterCases(5);
        Enter(6);
        // The chats and the analysed clue 1610 are written straight into the game data and saved,
        // replacing the play up to the trunk.
        GameDataManager.SaveWatchChatData("S7015");
        GameDataManager.SaveWatchChatData("S7016");
        GameDataManager.Instance.AddClue("1610");
        GameDataManager.Instance.GetMissionClue("1610").StateAnalyze = 1;
        GameDataManager.Instance.SaveMissionClues();
        // Rebooting makes the case load that state from disk.
        TestGame.Boot(TestGame.Save);
        Play("click Btn_Start", "wait 5");
        Enter(6);
        Talk();
        // The trunk panel is opened by name rather than by walking there.
        MissionManager.Instance.OpenPanelByName("M6CarTrunkPanel");
        Play("wait 2", "click Btn_Flashlight", "wait 1");
        Assert.True(Active("Flashlight") && Active("Blood"));
        // A drag of -200, 0 must not find clue 1625.
        Play("drag Flashlight -200 0");
        Assert.False(Has("1625"));
        // A drag of -285, 266 reaches the blood, which adds 1625 and watches S7019.
        Play("drag Flashlight -285 266", "talk");
        Assert.True(Has("1625") && Seen("S7019") && GameDataManager.GetOperationData("GetClue1625"));
        // Clicking Btn_Flashlight again hides the flashlight root.
        Play("click Btn_Flashlight");
        Assert.False(Active("FlashlightRoot"));

        // After a reboot with GetClue1625 saved, the flashlight still shows but Blood stays
        // hidden.
        TestGame.Boot(TestGame.Save);
        Play("click Btn_Start", "wait 5");
        Enter(6);
        MissionManager.Instance.OpenPanelByName("M6CarTrunkPanel");
        Play("wait 2", "click Btn_Flashlight", "wait 1");
        Assert.True(Active("Flashlight"));
        Assert.False(Active("Blood"));
    }

    [Fact]
    public void Case7PlaysToItsEndAndThenTheRoomsMapOpensTheEndWindow()
    {
        // A save after case 6, where the phone's talk sets S8002 and the M7Start guide key.
        AfterCases(6);
        Play("click Btn_Phone", "talk");
        Assert.True(Seen("S8002") && GameDataManager.GetGuideData("M7Start"));
        Enter(7);
        Play("click Btn_Tip", "talk", "click Btn_PrayerRoom", "wait 1", "click Btn_BedRoom", "wait 1", "click Btn_Corpse", "wait 1");
        // Outside stays hidden until the player backs out of the corpse, bed room and prayer room.
        Assert.False(Active("Outside"));
        Play("click M7CorpsePanel/Back", "talk", "click M7BedRoomPanel/Back", "click M7PrayerRoomPanel/Back", "talk");
        Assert.True(Seen("S6012") && Seen("S8007") && Seen("S8008") && Active("Outside") && GameDataManager.GetOperationData("M7BedRoomPanelOut"));

        Play("click Btn_Grave", "wait 1", "click M7GravePanel/Btn_Grave", "talk");
        // Without clue 1714, the grave gives S8017 and not S8010.
        Assert.True(Seen("S8017") && !Seen("S8010"));
        Play("click M7GravePanel/Back", "click Btn_TentLeft", "wait 1", "click Btn_Say", "talk", "talk");
        Assert.True(Seen("S8012") && Seen("S8013"));
        Play("click Btn_Say", "wait 1");
        Assert.Contains("The first tile", GameHost.Show());
        Play("talk", "click M7TentLeftPanel/Back");

        // Clue 1714 is added directly here; the last test earns it through the swap lock.
        GameDataManager.Instance.AddClues("1714");
        Play("click Btn_Grave", "wait 1", "click M7GravePanel/Btn_Grave", "talk", "wait 4", "click Clue1719", "wait 1", "click M7GravePanel/Back",
             "click Btn_Altar", "wait 1", "click Clue1718", "wait 1", "click M7AltarPanel/Back");
        Assert.True(Seen("S8010") && Has("1719") && Has("1718"));

        // Two calls: places 0 and 1 together, then place 0 again in a newly opened window.
        Analyse(0, 1);
        Analyse(0);
        Assert.True(Seen("S8020"));
        VerifyAndCloseTheCase();
        // Case 7 ends on its own map panel instead of the detective room.
        Assert.True(Seen("SA7017") && Active("M7地图Panel"));
        Assert.Equal("7", TestGame.Setting("LastMission"));
        Assert.Equal("1", TestGame.Setting("Mission7Finish"));

        Play("click Btn_GoEnd", "talk", "click Btn_End", "wait 8");
        Assert.True(Seen("S8021") && Active("DetectiveRoomPanel"));
        // Once the end is reached, the room's map opens Window_End.
        Play("click Btn_打开地图", "wait 2");
        Assert.NotNull(TestGame.Window<Window_End>());
    }

    [Fact]
    public void TheKeypadAndTheTileSwapOpenOnlyOnTheirRightAnswers()
    {
        AfterCases(5);
        Enter(6);
        // After Key1 and Key8 the display reads "18", and Delete removes the last digit.
        Play("click Btn_Kitchen", "click Btn_Safe", "talk", "click Key1", "click Key8");
        Assert.True(Seen("S7024"));
        Assert.Contains("Display: \"18\"", GameHost.Show());
        Play("click Delete");
        Assert.Contains("Display: \"1\"", GameHost.Show());
        // Clear and a wrong 5555 leave the display empty and add no clue.
        Play("click Clear", "click Key5", "click Key5", "click Key5", "click Key5");
        Assert.DoesNotContain("Display: \"", GameHost.Show());
        Assert.False(Has("1620"));
        // Entering 1862 adds 1620, sets M6PasswordLock and closes the pop.
        Play("click Key1", "click Key8", "click Key6", "click Key2", "wait 2");
        Assert.True(Has("1620") && GameDataManager.GetOperationData("M6PasswordLock") && !Active("M6PasswordPop"));

        // A new save after case 6 for the swap lock.
        AfterCases(6);
        Play("click Btn_Phone", "talk");
        Enter(7);
        MissionManager.Instance.OpenPanelByName("M7SBagPanel");
        // Clicking TileA then TileB keeps M7SwapLock unset; the TileA–TileC and TileB–TileC clicks
        // that follow open it.
        Play("wait 2", "click Btn_Box", "click TileA", "click TileB");
        Assert.False(GameDataManager.GetOperationData("M7SwapLock"));
        Play("click TileA", "click TileC", "click TileB", "click TileC", "talk", "wait 1");
        Assert.True(Seen("S8014") && Has("1714") && GameDataManager.GetOperationData("M7SwapLock") && !Active("SwapOperationPop"));
    }
}
