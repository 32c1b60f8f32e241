// Title screen, prologue, detective-room hub, settings window, reminders and the end window.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// These tests cover the title screen, prologue, hub, settings, reminders and end window, each on
/// its own seeded or fresh save.
/// </summary>
public class TitleHubTests
{
    // A new save folder holding the given files of the settings kind: Seed(("Setting", "LastMission=1"), ...).
    static string Seed(params (string file, string kv)[] files)
    {
        string dir = TestGame.NewSave();
        foreach (var f in files)
        {
            // The kv string holds space-separated key=value pairs; for example, "GuideOK=1
            // M2Start=1" gives two keys. An empty or trailing piece has no '=', so indexing [1]
            // throws IndexOutOfRangeException.
            var d = f.kv.Split(' ').ToDictionary(s => s.Split('=')[0], s => s.Split('=')[1]);
            System.IO.File.WriteAllText(Path.Combine(dir, f.file), JsonUtility.ToJson(new SerializationDictionary<string, string>(d)));
        }
        return dir;
    }

    // Past the prologue, at the room of case 2 with its intro done, so its map starts the case with no chat.
    static string AtCase2Room(string setting = "")
    {
        // Trim drops the trailing space left when setting is empty; without it Split(' ') would
        // end in an empty piece and Seed would throw. With "HP=50 SignDay=1 LastSignTime=n" the
        // file gets seven keys, and repeating a fixed key throws.
        return Seed(("Setting", ("LastMission=1 NarrativeOk=1 SaveInstallTime=1 OpenSound=1 " + setting).Trim()), ("Guide", "GuideOK=1 M2Start=1"),
            ("SayChatData", "WatchChat_S6051=1"), ("Mission2", "M2NarrativePanel=1"));
    }

    // Taps through the open dialogue and any chat that follows it.
    static void ReadChats()
    {
        // The loop makes at most 40 taps, one second apart, and stops once no chat window is
        // active, so a chat that never closes cannot hang the test.
        for (int i = 0; i < 40 && TestGame.Window<Window_Chat>() != null; i++) TestGame.Run("tap Window_Chat.Btn_ContentClick", "wait 1");
    }


    // What Debug printed while the commands ran.
    static List<string> Logged(params string[] commands)
    {
        var logs = new List<string>();
        // Only the message (the first callback argument) is kept, without the stack trace or log
        // type.
        Application.LogCallback cb = (c, s, t) => logs.Add(c);
        Application.logMessageReceived += cb;
        TestGame.Run(commands);
        // The handler is removed afterwards, so later commands and tests don't add to this list.
        Application.logMessageReceived -= cb;
        return logs;
    }

    [Fact]
    public void StartOnAFirstRunPlaysThePrologueThenTheRoomAndALaterRunGoesStraightToTheRoom()
    {
        TestGame.Boot();
        // On a fresh save, nine seconds after Start the prologue panel is up and the title window
        // is gone.
        TestGame.Run("click Btn_Start", "wait 9");
        Assert.True(Active("InitPanel/StartM1Panel"));
        Assert.Null(TestGame.Window<Window_Start>());
        TestGame.Run("click InitPanel/StartM1Panel", "wait 3");
        Assert.Equal("1", TestGame.Setting("NarrativeOk"));
        Assert.True(Active("InitPanel/DetectiveRoomPanel"));
        Assert.False(Active("InitPanel/StartM1Panel"));
        // Reaching the room after the prologue does not start a case.
        Assert.False(GameManager.Instance.IsGameStart);

        // Rebooting on the same save keeps NarrativeOk=1, so Start skips the prologue and reaches
        // the room within three seconds.
        TestGame.Boot(TestGame.Save);
        TestGame.Run("click Btn_Start", "wait 1");
        Assert.False(Active("InitPanel/StartM1Panel"));
        TestGame.Run("wait 2");
        Assert.True(Active("InitPanel/DetectiveRoomPanel"));
    }

    [Fact]
    public void WithNoNetworkStartOpensTheNoNetworkDialogAndItsOkClosesItWithNothingStarted()
    {
        TestGame.Boot(reachable: false);
        TestGame.Run("click Btn_Start", "wait 2");
        Assert.Equal("No network", TestGame.Window<Window_CW>().m_CWContent.text);
        // The error count is taken first, so the check below shows that the OK click itself logs
        // no new errors.
        int errors = StandInEngine.Errors.Count;
        TestGame.Run("click OkGo/Btn_OK", "wait 2");
        Assert.Equal(errors, StandInEngine.Errors.Count);
        Assert.Null(TestGame.Window<Window_CW>());
        Assert.NotNull(TestGame.Window<Window_Start>());
        Assert.False(Active("InitPanel/StartM1Panel"));
    }

    [Fact]
    public void ABuildOtherThanGoogleAndIosStopsAtTheExpiryWindowUnlessDebugModeIsOn()
    {
        TestGame.Boot();
        // The payment type is changed after Boot, before Start is pressed, and is changed again
        // after the second Boot.
        NorvarioSDK.Instance.m_IAPtype = IAPTYPE.AiBei;
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_Start", "wait 3");
        Assert.NotNull(TestGame.Window<Window_TimeEnd>());
        Assert.NotNull(TestGame.Window<Window_Start>());
        Assert.False(Active("InitPanel/StartM1Panel"));
        // The expiry window stops the start before UserLevel2 is written.
        Assert.Null(TestGame.Setting("UserLevel2"));

        TestGame.Boot(TestGame.Save);
        NorvarioSDK.Instance.m_IAPtype = IAPTYPE.AiBei;
        // OpenDebug holds a hundred "click Btn_OpenDebug;" commands; Play splits the whole script
        // at ';', then Btn_DebugTest turns debug mode on, which lets Start reach the prologue.
        TestGame.Play(TestGame.OpenDebug + "click Btn_DebugTest;click Btn_Start;wait 3;click Btn_Start;wait 3");
        Assert.True(Active("InitPanel/StartM1Panel"));
    }

    [Fact]
    public void TheTitleSoundButtonSavesTheSwitchAndPausesOrPlaysTheMusic()
    {
        TestGame.Boot();
        TestGame.Run("wait 2");
        var bgm = SoundManager.Instance.m_ASBGM;
        Assert.True(bgm.isPlaying);
        TestGame.Run("click Btn_Sound");
        // Sound off is saved as an empty string and sound on as "1".
        Assert.Equal("", TestGame.Setting("OpenSound"));
        Assert.False(bgm.isPlaying);
        Assert.Equal("start_sound_off", TestGame.Window<Window_Start>().m_SoundImage.sprite.name);
        TestGame.Run("click Btn_Sound");
        Assert.Equal("1", TestGame.Setting("OpenSound"));
        Assert.True(bgm.isPlaying);
    }

    [Fact]
    public void TheTitleLinksAndMoreGamesOpenTheirAddresses()
    {
        TestGame.Boot();
        // Only the OpenURL log lines are kept. Substring(22) removes the 21-character
        // "[Application.OpenURL]" prefix and the space after it, leaving just the address.
        var urls = Logged("click BtnGroup/Btn_Link", "click Btn_TapTap", "click Btn_Weibo", "click Window_Link(Clone)/Panel/Btn_Close",
            "click Btn_MoreGame", "wait 4", "click Btn_BG", "click Game5",
            "click Btn_BG")
            .Where(l => l.StartsWith("[Application.OpenURL]")).Select(l => l.Substring(22)).ToList();
        // The logged addresses must match these four exactly and in this order.
        Assert.Equal(new[] { "https://games.example/developer/studio", "https://social.example/studio/home",
            "https://play.example/apps/game2", "https://play.example/apps/game5" }, urls);
        TestGame.Run("click Window_MoreGame(Clone)/Btn_Close", "wait 1");
        Assert.Null(TestGame.Window<Window_MoreGame>());
    }

    [Fact]
    public void TenTapsOpenTheGiftKeyWindowAndAHundredShowTheDebugButtonWhoseToolsClearAndResetBuyQuits()
    {
        TestGame.Boot();
        // Nine taps leave the gift-key window closed and the tenth opens it.
        TestGame.Run(Enumerable.Repeat("click Btn_OpenGiftKey", 9).ToArray());
        Assert.Null(TestGame.Window<Window_GiftKey>());
        TestGame.Run("click Btn_OpenGiftKey");
        Assert.NotNull(TestGame.Window<Window_GiftKey>());
        TestGame.Run("click Window_GiftKey(Clone)/Panel/Btn_Close");
        Assert.Null(TestGame.Window<Window_GiftKey>());

        // Ninety-nine taps don't show the debug buttons; the hundredth shows them, and
        // Btn_DebugTest sets IsDebugTest.
        TestGame.Run(Enumerable.Repeat("click Btn_OpenDebug", 99).ToArray());
        Assert.False(Active("Window_Start(Clone)/DebugBtn"));
        TestGame.Run("click Btn_OpenDebug", "click Btn_DebugTest");
        Assert.True(Active("Window_Start(Clone)/DebugBtn"));
        Assert.True(GameDataManager.IsDebugTest);

        // This tool saves LastMission 2 and leaves GuideOK as the only key in Guide.
        TestGame.Run("click Btn_ClearLvData3");
        Assert.Equal("2", TestGame.Setting("LastMission"));
        Assert.Equal(new[] { "GuideOK" }, TestGame.File("Guide").Keys);
        TestGame.Run("click Btn_ClearData");
        // After clearing, the save holds Gold 150.
        Assert.Equal("150", TestGame.Setting("Gold"));

        // Quitting is asked for only after more than nine seconds and by eleven, and leaves
        // Language as the only Setting key.
        TestGame.Run("click Btn_ResetBuy", "wait 9");
        Assert.False(StandInEngine.QuitRequested);
        TestGame.Run("wait 2");
        Assert.True(StandInEngine.QuitRequested);
        Assert.Equal(new[] { "Language" }, TestGame.File("Setting").Keys);
    }

    [Fact]
    public void TheDeleteSaveDialogsCancelKeepsTheSaveAndItsYesDeletesIt()
    {
        TestGame.Boot(AtCase2Room());
        // The dialog is opened directly, with the title window passed in.
        Window_CW.OpenWindow().ShowDeleteSave(TestGame.Window<Window_Start>());
        TestGame.Run("click YNGo/Btn_Cancel");
        Assert.Equal("1", TestGame.Setting("LastMission"));
        Window_CW.OpenWindow().ShowDeleteSave(TestGame.Window<Window_Start>());
        TestGame.Run("click YNGo/Btn_Yes");
        Assert.Null(TestGame.Setting("LastMission"));
        // Yes removes LastMission and empties the Guide file.
        Assert.Empty(TestGame.File("Guide"));
    }

    [Fact]
    public void ThePrologueClipEventShowsTheTapPromptAndOnlyThenDoesATapLeaveThePrologue()
    {
        TestGame.Boot();
        // Seven seconds in, the tap prompt is still empty, and a tap then does not leave the
        // prologue.
        TestGame.Run("click Btn_Start", "wait 7");
        Assert.Equal("", UIRoot.Instance.m_RightBottomText.text);
        TestGame.Run("click InitPanel/StartM1Panel", "wait 1");
        Assert.Null(TestGame.Setting("NarrativeOk"));
        // The prompt shows one second later, and only the next tap sets NarrativeOk.
        Assert.Equal("Tap to continue", UIRoot.Instance.m_RightBottomText.text);
        TestGame.Run("click InitPanel/StartM1Panel");
        Assert.Equal("1", TestGame.Setting("NarrativeOk"));
    }

    [Fact]
    public void ThePhoneStepSavesItsGuideFlagsAndWhileItRingsAnotherButtonPlaysS5004()
    {
        TestGame.Boot(Seed(("Setting", "LastMission=1 NarrativeOk=1 SaveInstallTime=1"), ("Guide", "GuideOK=1")));
        TestGame.Run("click Btn_Start", "wait 3");
        ReadChats();
        TestGame.Run("click Btn_NewsPaper", "wait 1");
        ReadChats();
        Assert.False(Active("NewspaperPanel"));
        // Reading the newspaper's chats records WatchChat_S5004 in SayChatData and closes the
        // newspaper.
        Assert.Equal("1", TestGame.File("SayChatData")["WatchChat_S5004"]);

        // A save with only NarrativeOk puts the phone guide in charge, so the newspaper click
        // opens no chat.
        TestGame.Boot(Seed(("Setting", "NarrativeOk=1")));
        TestGame.Run("click Btn_Start", "wait 3");
        ReadChats();
        TestGame.Run("click Btn_NewsPaper", "wait 1");   // the phone guide keeps the touch
        Assert.Null(TestGame.Window<Window_Chat>());
        TestGame.Run("click Btn_Phone", "wait 1");
        ReadChats();
        TestGame.Run("click Btn_打开地图", "wait 1");
        ReadChats();
        // After the phone and map steps, Guide holds OpenPhoneBtn and guide1 in that order, and
        // the guide's next step is guide2.
        Assert.Equal(new[] { "OpenPhoneBtn", "guide1" }, TestGame.File("Guide").Keys);
        Assert.True(Active("MapImage/MapSelButton1"));
        Assert.Equal("guide2", Guide.Instance.m_OperationName);
    }

    [Fact]
    public void TheRoomButtonsWorkAndTheMapStartsTheCaseThroughTheLoadingScreen()
    {
        TestGame.Boot(AtCase2Room());
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_Light");
        Assert.True(Active("DetectiveRoomPanel/LightImage"));
        TestGame.Run("click Btn_Light");
        Assert.False(Active("DetectiveRoomPanel/LightImage"));
        TestGame.Run("click Btn_NextBGM");
        // The next background track is one whose clip name starts with "zhentanshi".
        Assert.StartsWith("zhentanshi", SoundManager.Instance.m_ASBGM.clip.name);
        TestGame.Run("click Btn_NewsPaper");
        // In case 2's room the newspaper sprite is NewpaperM2.
        Assert.Equal("NewpaperM2", GameHost.Find("NewspaperPanel/Newspaper").GetComponent<UnityEngine.UI.Image>().sprite.name);
        TestGame.Run("click Btn_CloseNewsPaper", "click Btn_Like");
        Assert.NotNull(TestGame.Window<Window_Link>());
        TestGame.Run("click Window_Link(Clone)/Panel/Btn_Close", "click Btn_打开地图", "click MapSelButton2", "wait 1");
        // One second after the map button, the loading screen's alpha is above zero; four seconds
        // later the case is loaded, the HUD is open and the room is closed.
        Assert.True(GameLoading.Instance.GetComponent<CanvasGroup>().alpha > 0);
        TestGame.Run("wait 4");
        Assert.True(Active("MissionPanel/Mission2(Clone)"));
        Assert.NotNull(TestGame.Window<Window_Common>());
        Assert.True(GameManager.Instance.IsGameStart);
        Assert.False(Active("InitPanel/DetectiveRoomPanel"));
        // Starting case 2 leaves LastMission at 1.
        Assert.Equal("1", TestGame.Setting("LastMission"));
    }

    [Fact]
    public void InCase4sRoomTheNewspaperIsTheOneTheRoomShows()
    {
        // LastMission=3 with M4Start set makes the room show NewpaperM3.
        TestGame.Boot(Seed(("Setting", "LastMission=3 NarrativeOk=1 SaveInstallTime=1"), ("Guide", "GuideOK=1 M4Start=1")));
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_NewsPaper");
        Assert.Equal("NewpaperM3", GameHost.Find("NewspaperPanel/Newspaper").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void TheCaseButtonsCloseAndOpenEveryTime()
    {
        TestGame.Boot(AtCase2Room());
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_打开地图", "click MapSelButton2", "wait 5");
        var hud = TestGame.Window<Window_Common>();
        // Close and show alternate twice, to check that each button works again after the other
        // has been used.
        foreach (var handler in new[] { "Btn_CloseButton", "Btn_ShowButton", "Btn_CloseButton", "Btn_ShowButton" })
        {
            TestGame.Run("tap Window_Common." + handler, "wait 1");
            // Closed, the button bar sits at y 200; shown, it sits at y 0.
            Assert.Equal(handler == "Btn_ShowButton" ? 0f : 200f, hud.m_ButtonTrans.anchoredPosition.y);
        }
    }

    [Fact]
    public void TheSettingsWindowSwitchesSoundAndTheLanguageOfItsTextsAndGoesBackToTheTitle()
    {
        TestGame.Boot(AtCase2Room());
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_打开地图");
        // The map label is captured before the case starts, so the same Text can be checked after
        // each language switch.
        var mapLabel = GameHost.Find("MapSelButton2/Text").GetComponent<UnityEngine.UI.Text>();
        TestGame.Run("click MapSelButton2", "wait 5", "tap Window_Common.Btn_Setting");
        var w = TestGame.Window<Window_Setting>();
        Assert.Equal("Settings", w.m_TitleText.text);
        string soundOn = w.m_SoundText.text;
        TestGame.Run("click Window_Setting(Clone)/Panel/Btn_Sound");
        // Turning sound off saves OpenSound as an empty string and changes the sound label.
        Assert.Equal("", TestGame.Setting("OpenSound"));
        Assert.NotEqual(soundOn, w.m_SoundText.text);

        var seen = new List<string>();
        foreach (var step in new[] { "6", "1", "2" })
        {
            TestGame.Run("click Btn_Language");
            // Each press records the saved Language, the settings title and the map label.
            seen.Add(TestGame.Setting("Language") + " " + w.m_TitleText.text + " " + mapLabel.text);
        }
        // The three presses move Language through 6, 1 and 2, and both texts follow.
        Assert.Equal(new[] { "6 設定 事件2", "1 设置 案件2", "2 Settings Case 2" }, seen);

        // Back at the title, a pause schedules no reminders and case 2's object is gone.
        TestGame.Run("click Btn_BackToStart", "wait 2", "pause");
        Assert.NotNull(TestGame.Window<Window_Start>());
        Assert.Null(TestGame.Window<Window_Common>());
        Assert.False(Active("MissionPanel/Mission2(Clone)"));
        Assert.Empty(LocalNotification.Scheduled);
    }

    [Fact]
    public void PausingInACaseSchedulesRemindersOneToSixAndResumingCancelsThemButOutsideACaseNothingIsScheduled()
    {
        long now = Norvario.SDK.Tools.Timestamp();
        // LastSignTime is set to now, so the daily gift is already claimed today.
        TestGame.Boot(AtCase2Room("HP=50 SignDay=1 LastSignTime=" + now));
        TestGame.Run("click Btn_Start", "wait 3", "pause");
        Assert.Empty(LocalNotification.Scheduled);
        TestGame.Run("resume", "click Btn_打开地图", "click MapSelButton2", "wait 5");
        // The clue is added directly, then opened in the reasoning panel and analysed before
        // pausing.
        GameDataManager.Instance.AddClue("1216");
        TestGame.Run("tap Window_Common.Btn_OpenReason", "wait 1", "click ClueItem(Clone)", "click AnalyzeBtn", "click Btn_Close", "wait 1");
        // The third space-separated token, after its first three characters, gives the reminder
        // id; the fourth, after its first eight, gives the delay in milliseconds. A repeated id
        // would make ToDictionary throw.
        var delays = Logged("pause").Where(l => l.StartsWith("[LocalNotification] schedule"))
            .ToDictionary(l => int.Parse(l.Split(' ')[2].Substring(3)), l => long.Parse(l.Split(' ')[3].Substring(8)));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, LocalNotification.Scheduled);
        // Reminder 1 fires after 170 to 180 seconds.
        Assert.InRange(delays[1], 170000, 180000);
        // Reminder 2's delay is 80 × 300 × 1000 = 24,000,000 ms.
        Assert.Equal(80 * 300 * 1000, delays[2]);
        // Reminder 3 fires between 86,000 and 86,400 seconds, just under a day; reminder 4 fires
        // after 172,800,000 ms, which is 48 hours.
        Assert.InRange(delays[3], 86000000, 86400000);
        Assert.Equal(172800000, delays[4]);
        // The music stops while paused and plays again on resume, which also clears every
        // reminder.
        Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
        TestGame.Run("resume");
        Assert.Empty(LocalNotification.Scheduled);
        Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
    }

    [Fact]
    public void PastTheLastCaseTheMapOpensTheEndWindowWhoseButtonsOpenAddressesAnAdAndClose()
    {
        // LastMission=7 makes the map open the end window instead of the map.
        TestGame.Boot(Seed(("Setting", "LastMission=7 NarrativeOk=1"), ("Guide", "GuideOK=1")));
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_打开地图", "wait 2");
        Assert.NotNull(TestGame.Window<Window_End>());
        Assert.False(Active("MapImage"));
        var logs = Logged("click Btn_Taptap", "click Btn_Weibo", "click Window_End(Clone)/Btn_Link", "click Btn_ShowAd", "wait 1");
        // The three link buttons log three https addresses; the ad button logs none.
        Assert.Equal(3, logs.Count(l => l.StartsWith("[Application.OpenURL] https://")));
        TestGame.Run("click Window_End(Clone)/Btn_Close", "wait 1");
        Assert.Null(TestGame.Window<Window_End>());
        // Closing the end window returns to the room.
        Assert.True(Active("InitPanel/DetectiveRoomPanel"));
    }
}
