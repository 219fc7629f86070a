/*
 * Checks the in-app purchase screens: store prices, failed and paid purchases, and the timed
 * starter offer. Each test gets a started game and a list of Unity log messages captured through
 * Application.logMessageReceived, which the tests search for failure texts. Paid purchases are
 * simulated by BuyPaid, which raises the StoreKitManager's private static events through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    readonly List<string> _log = new List<string>();

    public StoreTests()
    {
        // The handler is attached before Program.Start, so messages logged during start-up are
        // captured too.
        Application.logMessageReceived += Log;
        Program.Start();
        Engine.Frame();
    }

    public override void Dispose()
    {
        // logMessageReceived is a static event, so without this removal the handler would stay
        // subscribed after the test ends.
        Application.logMessageReceived -= Log;
        base.Dispose();
    }

    void Log(string condition, string stackTrace, LogType type) { _log.Add(condition); }

    static void Run(string line) { Program.Run(line, TextWriter.Null); }

    static string Text(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

    static SpecialOfferPurchase Offer { get { return Assets.GetItem<SpecialOfferPurchase>("StarterOffer"); } }

    /// <summary>
    /// The store events are private static fields, read and written through reflection.
    /// </summary>
    static FieldInfo StoreEvent(string name) { return typeof(StoreKitManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic); }

    /// <summary>
    /// Buys the purchase and the store says it paid for productId, as the billing plug-in would:
    /// only the tests can.
    /// </summary>
    static void BuyPaid(IRealPurchase purchase, string productId)
    {
        // Purchase runs while the cancelled event is null, so no cancellation handler hears of it.
        // The handler is restored before the success event is raised with productId, and raising
        // that event throws if nothing is subscribed to it.
        var cancelled = StoreEvent("purchaseCancelledEvent");
        var answer = cancelled.GetValue(null);
        cancelled.SetValue(null, null);
        Purchases.instance.Purchase(purchase);
        cancelled.SetValue(null, answer);
        ((Action<StoreKitTransaction>)StoreEvent("purchaseSuccessfulEvent").GetValue(null))(new StoreKitTransaction { productIdentifier = productId });
    }

    [Fact]
    public void PacksShowTheirStorePriceAndAnUnpaidPurchaseGivesNothing()
    {
        int money = Profile.instance.money;
        Run("load Items/GetMoreMoney");
        Assert.Equal("$0.99", Text("UI/GetMoreMoney/Packs/GoldChest/Price"));
        Assert.True(Engine.FindPath("UI/GetMoreMoney/Packs/GoldChest/BestSeller").activeSelf);
        Assert.False(Engine.FindPath("UI/GetMoreMoney/Packs/GoldPouch/BestSeller").activeSelf);
        Assert.Null(Engine.FindPath("UI/GetMoreMoney/Packs/TrophyPack"));

        // Without a paid store answer the purchase fails, logs both failure messages and leaves
        // the money as it was.
        Run("click UI/GetMoreMoney/Packs/GoldChest/Buy");
        Assert.Contains("Purchase failed: unpaid", _log);
        Assert.Contains("Event Purchases.PurchaseFailed(GoldChest)", _log);
        Assert.Equal(money, Profile.instance.money);
    }

    [Fact]
    public void APurchaseIsTitledByItsAsset()
    {
        Assert.Equal("Chest of gold", Assets.GetItem<PurchaseGameResourceInfo>("GoldChest").GetPurchaseTitle());
        Assert.Equal("special offer", PurchasesUtils.GetPurchaseTitle(null));
    }

    [Fact]
    public void TheOfferCountsDownAndClosesWhenItsTimeRunsOut()
    {
        Run("load Items/MapMain");
        Run("load Items/SpecialOfferPurchase");
        // A timer starting at 71:59 means the offer has just begun a 72-hour run. Moving its start
        // four days back, past those 72 hours, closes the frame and hides the map button, and
        // later loads are refused with "No special offer".
        Assert.StartsWith("71:59:", Text("UI/SpecialOfferPurchase/Timer"));
        Assert.Equal("Gold and trophies for a fresh captain", Text("UI/SpecialOfferPurchase/Description"));
        Run("click UI/SpecialOfferPurchase/Buy");
        Assert.Contains("Event Purchases.PurchaseFailed(StarterOffer)", _log);
        Assert.Equal("MapMain", UI.instance.currentFrameInfo.name);
        Assert.True(Engine.FindPath("UI/MapMain/SpecialOffer/Button").activeSelf);
        Assert.StartsWith("71:59:", Text("UI/MapMain/SpecialOffer/Button/Limited/Timer"));

        Run("load Items/SpecialOfferPurchase");
        RegistryGame.GetAssetsData()["StarterOffer"]["start"].text = DateTime.Now.AddDays(-4).Ticks.ToString();
        Run("frame 2");
        Assert.Equal("MapMain", UI.instance.currentFrameInfo.name);
        Assert.False(Engine.FindPath("UI/MapMain/SpecialOffer/Button").activeSelf);

        Run("load Items/SpecialOfferPurchase");
        Assert.Contains("No special offer", _log);
        Assert.Equal("MapMain", UI.instance.currentFrameInfo.name);
    }

    [Fact]
    public void APaidOfferGivesItsRewardsAndIsGoneForGood()
    {
        int money = Profile.instance.money;
        Run("load Items/MapMain");
        // A success for a different product id leaves the money unchanged. Only the offer's own id
        // pays its 5000 gold.
        BuyPaid(Offer, "GoldChest");
        Assert.Equal(money, Profile.instance.money);

        BuyPaid(Offer, "StarterOffer");
        Assert.Equal(money + 5000, Profile.instance.money);
        Assert.False(Engine.FindPath("UI/MapMain/SpecialOffer/Button").activeSelf);

        // After a restart the 5000 gold is kept, and the offer is no longer returned.
        Restart();
        Program.Start();
        Engine.Frame();
        Assert.Equal(money + 5000, Profile.instance.money);
        Assert.Null(SpecialOffers.instance.GetSpecialOffer<SpecialOfferPurchase>());
    }
}
