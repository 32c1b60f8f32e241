// Store, purchases, restore, stamina and currencies, daily gift, rewarded ads, rating reward, case unlocks.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static TestGame;

/// <summary>
/// Each test boots the game on its own save folder, drives it with player commands, then checks the
/// Setting file that TestGame.Setting reads back and the UI found by path.
/// </summary>
public class StoreTests
{
    // A new save folder holding the given files, each of the settings kind: Seed(("Setting", "HP=70", ...), ...).
    static string Seed(params (string file, string[] kv)[] files)
    {
        // NewSave returns an empty folder, so a seeded boot starts with only the files listed
        // here.
        string dir = TestGame.NewSave();
        foreach (var f in files)
        {
            // Each entry is split at '=': the key is the part before the first '=' and the value
            // the part after it, up to any second '='. For example, "HP=70" gives key HP and value
            // 70. Two entries with the same key make ToDictionary throw.
            var d = new SerializationDictionary<string, string>(f.kv.ToDictionary(s => s.Split('=')[0], s => s.Split('=')[1]));
            // The file is written in the same JSON form that TestGame.File parses back, so the
            // game and the assertions read one format.
            System.IO.File.WriteAllText(Path.Combine(dir, f.file), JsonUtility.ToJson(d));
        }
        return dir;
    }

    // A save past the prologue and the first-case intro, at the hub of case LastMission.
    static string AtHub(params string[] setting)
    {
        // NarrativeOk=1 is appended after the caller's pairs, so passing it again would throw as a
        // duplicate key. AtHub("LastMission=5", "TicketsNum=2") gives a Setting file with three
        // keys.
        return Seed(("Setting", setting.Concat(new[] { "NarrativeOk=1" }).ToArray()), ("Guide", new[] { "GuideOK=1" }),
            ("SayChatData", new[] { "WatchChat_S6177=1" }));
    }

    /// <summary>
    /// This is the last message shown in the floating text, which the purchase, restore and gift
    /// tests compare against.
    /// </summary>
    static string Floating() { return UIRoot.Instance.m_FloatingText.text; }
    /// <summary>
    /// If the path finds nothing, GetComponent is called on null and the test fails with an
    /// exception rather than a false assertion.
    /// </summary>
    static string Text(string path) { return GameHost.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

    [Fact]
    public void StoreOpensFromTheTitleOnTheHintTabAndItsCountersSwitchTabs()
    {
        TestGame.Boot();
        TestGame.Run("click Btn_Shop", "wait 1");
        Assert.True(Active("TipPanel/Item5"));
        Assert.Equal("购买3个金币", Text("TipPanel/Item5/TitleText"));
        // On a fresh save the stamina counter shows 110 against a cap of 80.
        Assert.Equal("110/80", Text("HpItem/Text"));
        TestGame.Run("click TicketsItem");
        Assert.True(Active("TicketsPanel/Item8"));
        Assert.False(Active("TipPanel"));
        TestGame.Run("click GoldItem");
        // The gold tab's items carry ids 12 to 16, in child order.
        Assert.Equal(new[] { 12, 13, 14, 15, 16 }, GameHost.Find("GoldPanel").GetComponentsInChildren<StoreItemTest>().Select(i => i.m_ID));
        TestGame.Run("click HpItem");
        Assert.True(Active("HpPanel/Item11"));
        Assert.False(Active("HpPanel/GuideFreeItem"));
    }

    [Fact]
    public void AnUnpaidPurchaseShowsPurchaseFailedGrantsNothingAndStopsTheSpinner()
    {
        TestGame.Boot();
        // No PaidStore is installed here, so the purchase started by Item5 is never paid.
        TestGame.Run("click Btn_Shop", "wait 1", "click Item5");
        // The loading spinner is up while the purchase waits for an answer.
        Assert.True(IAPLoading.Instance.LoadBgImage.gameObject.activeSelf);
        TestGame.Run("wait 1");
        Assert.Equal("Purchase failed", Floating());
        Assert.False(IAPLoading.Instance.LoadBgImage.gameObject.activeSelf);
        // The failed purchase leaves TipNum saved as "0".
        Assert.Equal("0", TestGame.Setting("TipNum"));
        // The guide's free stamina has no button outside the guide.
        TestGame.Run("click Btn_TabHP", "tap Window_Store.SetGuideBuyFree", "tap StoreGuideFreeItem.Btn_BuyFree");
        // Invoking both guide handlers directly, outside the guide, leaves HP at 110.
        Assert.Equal("110", TestGame.Setting("HP"));
        Assert.True(StandInEngine.Errors.Count == 0, string.Join("\n", StandInEngine.Errors));
    }

    // A store that takes the payment, in the tests alone: it takes the stand-in's place behind the game's store
    // listener and, on Pay, hands the product the game asked for to the listener, as a store does on success.
    class PaidStore : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// This is the controller the game's listener held before, read out so that products and
        /// extensions can still come from it.
        /// </summary>
        readonly IStoreController m_Store;
        /// <summary>
        /// This holds the id from the last InitiatePurchase. Pay reads it, so calling Pay before
        /// any click makes First throw.
        /// </summary>
        string m_Asked;

        public PaidStore()
        {
            IStoreListener listener = Unity_IAP.Instance;
            // The private m_controller field is read through reflection before OnInitialized below
            // hands this object to the listener.
            m_Store = (IStoreController)typeof(Unity_IAP).GetField("m_controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(listener);
            // The object passes itself as both the controller and the extension provider.
            listener.OnInitialized(this, this);
        }

        public ProductCollection products { get { return m_Store.products; } }
        /// <summary>
        /// Recording the id is all that happens here, so between a click and Pay a test can see the
        /// unanswered state.
        /// </summary>
        public void InitiatePurchase(string productId) { m_Asked = productId; }
        /// <summary>
        /// The cast assumes the earlier controller also provides extensions; otherwise it throws
        /// InvalidCastException.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension { return ((IExtensionProvider)m_Store).GetExtension<T>(); }

        public void Pay()
        {
            // First throws if no product carries the requested id.
            var product = products.all.First(p => p.definition.id == m_Asked);
            // PurchaseEventArgs has a non-public constructor, so it is built by reflection around
            // the product.
            var paid = (PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { product }, null);
            ((IStoreListener)Unity_IAP.Instance).ProcessPurchase(paid);
            // The one-second wait lets the game show its message and hide the spinner before the
            // test asserts.
            TestGame.Run("wait 1");
        }
    }

    [Fact]
    public void APaidPurchaseGrantsItsAmountAndIds4And11UnlockUnlimitedHintsAndStamina()
    {
        TestGame.Boot();
        // The store is built after Boot, because it needs Unity_IAP.Instance and its controller to
        // exist.
        var store = new PaidStore();
        TestGame.Run("click Btn_Shop", "wait 1", "click Item5");
        store.Pay();
        // Item5 takes TipNum from 0 to 3.
        Assert.Equal("3", TestGame.Setting("TipNum"));
        Assert.Equal("Purchase done", Floating());
        TestGame.Run("click Item4");
        store.Pay();
        TestGame.Run("click Btn_TabHP", "wait 1", "click Item11");
        store.Pay();
        Assert.Equal("1", TestGame.Setting("BuyAllTip"));
        Assert.Equal("1", TestGame.Setting("BuyAllHP"));
        Assert.Equal("∞", Text("TipItem/Text"));
        Assert.Equal("∞", Text("HpItem/Text"));
        // With unlimited stamina bought, a paid Item1 saves HP as 999999.
        TestGame.Run("click Item1");
        store.Pay();
        Assert.Equal("999999", TestGame.Setting("HP"));
    }

    [Fact]
    public void OnceAPurchaseInACaseIsAnsweredAPauseSchedulesRemindersAgain()
    {
        TestGame.Boot(Seed(("Setting", new[] { "LastMission=1", "NarrativeOk=1", "SaveInstallTime=1", "HP=50" }),
            ("Guide", new[] { "GuideOK=1", "M2Start=1" }), ("SayChatData", new[] { "WatchChat_S6051=1" }), ("Mission2", new[] { "M2NarrativePanel=1" })));
        // The run enters case 2, opens the store from the HUD's stamina counter, starts an unpaid
        // Item1 purchase and pauses once it has failed.
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_打开地图", "click MapSelButton2", "wait 5",
            "click Window_Common(Clone)/HpItem", "wait 1", "click Item1", "wait 1", "pause");
        Assert.Equal("Purchase failed", Floating());
        Assert.Contains(2, LocalNotification.Scheduled);
    }

    [Fact]
    public void RestoreWithNothingOwnedEndsWithRestoreFailedAfterItsTimeout()
    {
        TestGame.Boot();
        // With nothing owned there is no message after one second; "Restore failed" only shows
        // once 60 more seconds have passed.
        TestGame.Run("click Btn_RestorePurchases", "wait 1");
        Assert.Equal("", Floating());
        TestGame.Run("wait 60");
        Assert.Equal("Restore failed", Floating());
        Assert.Null(TestGame.Setting("BuyAllHP"));
    }

    [Fact]
    public void StaminaIsCaughtUpAtLaunchAndAfterAPause()
    {
        string save = Seed(("Setting", new[] { "SaveInstallTime=1", "HP=70" }));
        // OutGameTime is set 900 seconds before now, as if the game had been closed for fifteen
        // minutes.
        System.IO.File.WriteAllText(Path.Combine(save, "PlayerPrefs"), "{\"OutGameTime\":\"" + (Norvario.SDK.Tools.Timestamp() - 900) + "\"}");
        TestGame.Boot(save);
        // 900 seconds raise HP from 70 to 73, one point per 300 seconds.
        Assert.Equal("73", TestGame.Setting("HP"));
        TestGame.Run("pause", "wait 600", "resume");
        // A 600-second pause adds two more points, 73 to 75, and the store shows 75/80.
        Assert.Equal("75", TestGame.Setting("HP"));
        TestGame.Run("click Btn_Shop", "wait 2");
        Assert.Equal("75/80", Text("HpItem/Text"));
    }

    [Fact]
    public void NotEnoughDialogsOpenTheStoreOnTheirTab()
    {
        TestGame.Boot();
        // The dialog is opened directly, and its OK must open the store on the matching tab.
        Window_CW.OpenWindow().ShowHpNotEnough();
        TestGame.Run("click OkGo/Btn_OK");
        Assert.True(Active("HpPanel"));
        Window_CW.OpenWindow().ShowTipNumNotEnough();
        TestGame.Run("click OkGo/Btn_OK");
        Assert.True(Active("TipPanel"));
    }

    [Fact]
    public void TheDailyGiftIsGrantedOnceADay()
    {
        TestGame.Boot(AtHub());
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_Gift", "wait 1");
        Assert.True(Active("Day1/m_CanGetImg"));
        TestGame.Run("click Btn_Get");
        // The first claim of the day sets Gold 10, SignDay 1 and LastSignTime.
        Assert.Equal("10", TestGame.Setting("Gold"));
        Assert.Equal("1", TestGame.Setting("SignDay"));
        Assert.NotNull(TestGame.Setting("LastSignTime"));
        Assert.True(Active("Day1/m_ImageGet"));
        // A second claim on the same day is refused and Gold stays at 10.
        TestGame.Run("click Btn_Get");
        Assert.Equal("Not yet, come back tomorrow", Floating());
        Assert.Equal("10", TestGame.Setting("Gold"));
    }

    [Fact]
    public void AWatchedAdCountsAndUnlocksTheRetryUntilTheHourlyCap()
    {
        TestGame.Boot();
        // The close-case window is opened only to reach its video popup.
        var pop = WindowManager.Instance.OpenWindow<Window_CloseCase>(WindowName.Window_CloseCase).m_VideoGoPop;
        pop.ShowVideoPop(null, true);
        TestGame.Run("wait 1", "tap VideoGoPop.Btn_WatchVideo", "wait 1");
        // One watched ad saves AdCount 1 and shows the retry (m_GoGame).
        Assert.Equal("1", TestGame.Setting("AdCount"));
        Assert.True(pop.m_GoGame.activeSelf);
        // With AdCount set to 20 directly, a further watch keeps it at 20 and opens the wait
        // dialog instead.
        GameDataManager.AdCount = 20;
        pop.ShowVideoPop(null, true);
        TestGame.Run("wait 1", "tap VideoGoPop.Btn_WatchVideo", "wait 1");
        Assert.Equal("20", TestGame.Setting("AdCount"));
        Assert.StartsWith("Next ad in", TestGame.Window<Window_CW>().m_CWContent.text);
        TestGame.Run("click OkGo/Btn_OK", "tap VideoGoPop.Btn_Glod");
        // After the wait dialog is dismissed, the gold button with no gold leaves Gold at 0.
        Assert.Equal("0", TestGame.Setting("Gold"));
        Assert.True(pop.m_GoGame.activeSelf);
    }

    [Fact]
    public void RatingGrantsFiveGoldOnceWhenTheGameIsLeftForMoreThanFiveSeconds()
    {
        TestGame.Boot(Seed(("Setting", new[] { "LastMission=2" })));
        TestGame.Run("click Btn_Shop", "wait 1", "click Btn_Appraise", "wait 1", "click Group/Btn_Appraise",
            "pause", "wait 2", "resume");
        Assert.Equal("5", TestGame.Setting("Gold"));
        // A second rating with a six-second pause brings Gold to 10, sets Appraise 1 and closes
        // the store; reopened, the store has no rating button.
        TestGame.Run("click Group/Btn_Appraise", "pause", "wait 6", "resume");
        Assert.Equal("10", TestGame.Setting("Gold"));
        Assert.Equal("1", TestGame.Setting("Appraise"));
        Assert.Null(TestGame.Window<Window_Store>());
        TestGame.Run("click Btn_Shop", "wait 1");
        Assert.False(Active("Btn_Appraise"));
    }

    [Fact]
    public void ACaseIsUnlockedWithThreeTicketsAndFewerLeadToTheTicketTab()
    {
        // Case 6 is still locked and two tickets are one short of the three it costs, so OK leads
        // to the ticket tab and nothing is unlocked.
        TestGame.Boot(AtHub("LastMission=5", "TicketsNum=2"));
        TestGame.Run("click Btn_Start", "wait 3", "click Btn_打开地图", "click MapSelButton6", "wait 1",
            "click Btn_Unlock", "click OkGo/Btn_OK");
        Assert.True(Active("TicketsPanel/Item8"));
        Assert.Null(TestGame.Setting("Mission6Unlock"));
        // With Tickets set to 3 directly, closing the store and unlocking again spends all three:
        // TicketsNum goes to 0, Mission6Unlock is set and case 6 becomes the current case.
        GameDataManager.Tickets = 3;
        TestGame.Run("click Window_Store(Clone)/Btn_Close", "wait 1", "click Btn_Unlock", "wait 5");
        Assert.Equal("1", TestGame.Setting("Mission6Unlock"));
        Assert.Equal("0", TestGame.Setting("TicketsNum"));
        Assert.Equal(MissionName.Mission6, MissionManager.Instance.GetNowMissionName());
    }
}
