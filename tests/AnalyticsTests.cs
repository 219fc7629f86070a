/*
 * Checks how analytics events fan out to the game's tracking wrappers by capturing every message
 * Unity logs while an action runs. Each test starts the game or creates wrappers. It then fires
 * events through UI clicks, the Messenger or a wrapper's static method, and compares the captured
 * lines with the calls each service should receive, including their order and filtering. Private
 * fields are set by reflection where a test needs a list prefab or a signed-in Facebook session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AnalyticsTests : GameTest
{
    /// <summary>
    /// Captures only messages logged while act runs; the finally removes the handler even if act
    /// throws, so later captures stay separate.
    /// </summary>
    static List<string> Log(Action act)
    {
        var lines = new List<string>();
        Application.LogCallback log = (c, s, t) => lines.Add(c);
        Application.logMessageReceived += log;
        try { act(); } finally { Application.logMessageReceived -= log; }
        return lines;
    }

    [Fact]
    public void SavedNameGoesToGoogleThenGameAnalyticsOnlyWithACategory()
    {
        Program.Start();
        Engine.Frames(40);
        Program.Run("load Items/ChangeUsername", TextWriter.Null);
        var log = Log(() => Program.Run("click UI/ChangeUsername/Save", TextWriter.Null));
        // The Google hit must come first and the GameAnalytics event after it in the same capture;
        // a missing line gives -1 and fails the check.
        int hit = log.IndexOf("Analytics.gua.sendEventHit(Click, Tavern, Save name, 0)");
        Assert.True(hit >= 0 && log.IndexOf("Event AnalyticsHelper.GameAnalyticsEvent(Click.Tavern Save name)") > hit);

        // An event with no category must produce a single line, not the pair logged above.
        log = Log(() => AnalyticsHelper.FireGoogleAnalyticEvent(new GAEvent { action = "Nothing" }));
        Assert.Single(log);
    }

    [Fact]
    public void TrackedQuestReachesFlurryAppsFlyerAndGoogleButNotFacebookLoggedOut()
    {
        // Start is captured too, because the user ids and the launch call are sent during it.
        var start = Log(() => { Program.Start(); Engine.Frames(40); });
        Assert.Contains("FlurryAndroid.setUserID(" + SystemInfo.deviceName + ")", start);
        Assert.Contains("AppsFlyer.setCustomerUserID(" + SystemInfo.deviceUniqueIdentifier + ")", start);
        Assert.Contains("AppsFlyer.trackAppLaunch()", start);

        var list = new GameObject("Journal").AddComponent<UIListGrid>();
        // The grid is built in code rather than from a scene, so its private item prefab is set by
        // reflection.
        typeof(UIListBase).GetField("_itemPrefab", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(list, Resources.Load<UIListItem>("Frames/Items/Journal"));
        list.UpdateList(new[] { Assets.GetItem<QuestInfo>("SeaBattle") });
        // One click on the item's Track button should produce the four service lines checked
        // below.
        var log = Log(() => list.transform.Find("SeaBattle/Track").SendMessage("OnClick"));

        Assert.Contains("Analytics.gua.sendEventHit(Click, QuestScreen, Quest SeaBattle turn on, 0)", log);
        Assert.Contains("FlurryAndroid.logEvent(Click.QuestScreen, label=Quest SeaBattle turn on, value=0)", log);
        Assert.Contains("AppsFlyer.trackEvent(Click:QuestScreen:Quest SeaBattle turn on, 0)", log);
        Assert.Contains("Event AnalyticsHelper.FacebookEvent(Click.QuestScreen Quest SeaBattle turn on)", log);
        // The Facebook event is raised, but with no signed-in session no FacebookAndroid call is
        // made.
        Assert.DoesNotContain(log, l => l.StartsWith("FacebookAndroid"));
    }

    [Fact]
    public void FlurryNamesTutorialsAndLeavesOutFirstHits()
    {
        Program.Start();
        var log = Log(() =>
        {
            // A tutorial event is logged as Tutorial plus its label; the value 3 does not appear
            // in it.
            FlurryWrapper.FireFlurryEvent(new GATutorial { action = GATutorial.ActionType.Tutorial, label = "Sail", value = 3 });
            // Category and action are joined with a dot; with no label, the call carries no label
            // or value.
            FlurryWrapper.FireFlurryEvent(new GAEvent { category = "Go", action = "Sea", value = -1 });
        });
        Assert.Contains("FlurryAndroid.logEvent(Tutorial Sail)", log);
        Assert.Contains("FlurryAndroid.logEvent(Go.Sea)", log);
    }

    [Fact]
    public void AppsFlyerNeedsCategoryAndActionNotLabel()
    {
        Program.Start();
        var log = Log(() =>
        {
            AppsFlyerWrapper.FireAppsFlyerEvent(new GAEvent { category = "Shop", action = "Buy", value = 5 });
            // The first call has category and action; this one lacks an action and the next lacks
            // a category, so only the first may be tracked.
            AppsFlyerWrapper.FireAppsFlyerEvent(new GAEvent { category = "Shop", label = "Gold" });
            AppsFlyerWrapper.FireAppsFlyerEvent(new GAEvent { action = "Buy", label = "Gold" });
        });
        Assert.Single(log, l => l.StartsWith("AppsFlyer.trackEvent"));
        Assert.Contains("AppsFlyer.trackEvent(Shop:Buy, 5)", log);
    }

    [Fact]
    public void FacebookTakesOnlyPurchasesWhileLoggedIn()
    {
        Program.Start();
        var wrapper = UnityEngine.Object.FindObjectOfType<FacebookAnalyticsWrapper>();
        // Every purchase carries value 5, which the expected lines below show as a price of 4.99
        // in USD.
        Func<string, GAEvent> purchase = label => new GAFacebookEvent { action = GAFacebookEvent.ActionType.fb_mobile_purchase, label = label, value = 5 };
        Action fire = () =>
        {
            Messenger.Invoke(AnalyticsHelper.EventType.FacebookEvent, purchase("Money pack"));
            // A settings click is not a purchase, so it must not appear among the Facebook calls
            // even while signed in.
            AnalyticsHelper.FireEventToAll(new GAClick { action = GAClick.ActionType.Settings, label = "x" });
            Messenger.Invoke(AnalyticsHelper.EventType.FacebookEvent, purchase("Trophy pack"));
        };
        Assert.DoesNotContain(Log(fire), l => l.StartsWith("FacebookAndroid"));

        // A session opened by the test alone: this player has no Facebook sign-in.
        var facebook = new Vellatix.Social.FacebookSocial();
        // isLoggedIn is set by reflection, and the session is then put into the wrapper's private
        // field so the wrapper sees a signed-in player.
        typeof(Vellatix.Social.FacebookSocial).GetProperty("isLoggedIn").SetValue(facebook, true);
        typeof(FacebookAnalyticsWrapper).GetField("_facebook", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrapper, facebook);
        var sent = Log(fire).FindAll(l => l.StartsWith("FacebookAndroid"));
        // Only the two purchases appear, in firing order; the content type follows the pack: Gold
        // for the money pack, Trophies for the trophy pack.
        Assert.Equal(new[] {
            "FacebookAndroid.logEvent(fb_mobile_purchase, 4.99, NumItems=1, ContentType=Gold, ContentID=Money pack, Currency=USD)",
            "FacebookAndroid.logEvent(fb_mobile_purchase, 4.99, NumItems=1, ContentType=Trophies, ContentID=Trophy pack, Currency=USD)" }, sent);
    }

    [Fact]
    public void QualityEventsGoToTheQueueScaledByTheGrid()
    {
        // The level name gives the area of the first event; CustomArea, set later, gives the area
        // of the second.
        Engine.loadedLevelName = "Battle";
        // A grid size of 2 on x doubles x, so 2.5 becomes 5 and 1 becomes 2; y and z keep their
        // values because the grid is 1 on those axes.
        GA.SettingsGA.HeatmapGridSize = new Vector3(2, 1, 1);
        try
        {
            var log = Log(() =>
            {
                new GA_Quality().NewEvent("Slow", "", new Vector3(2.5f, 1, 0));
                GA.SettingsGA.CustomArea = "Sea";
                new GA_Quality().NewErrorEvent("Crash", "null ship", 1, 2, 3);
            });
            // The error event is queued with stack True and its message; the plain quality event
            // is queued with stack False.
            Assert.Equal(new[] {
                "GA_Queue.AddItem(GA_Log, stack False: area=Battle, event_id=Slow, x=5, y=1, z=0)",
                "GA_Queue.AddItem(GA_Log, stack True: area=Sea, event_id=Crash, message=null ship, x=2, y=2, z=3)" }, log);
        }
        finally { GA.SettingsGA.HeatmapGridSize = Vector3.one; GA.SettingsGA.CustomArea = ""; }
    }

    [Fact]
    public void AppSeeAndFlurryTakeTheirEventsAndDropThem()
    {
        new GameObject("AppSee").AddComponent<AppSeeWrapper>();
        new GameObject("Flurry").AddComponent<FlurryAnalytics>();
        var log = Log(() =>
        {
            Messenger.Invoke(AnalyticsHelper.EventType.AppSee, new GAEvent { category = "Screen", action = "Map" });
            Messenger.Invoke(FlurryAnalytics.EventType.Event, new FAEvent { value = "Map" });
        });
        // Every captured line must be a generic Event line, so neither wrapper makes a service
        // call; an empty capture also passes.
        Assert.All(log, l => Assert.StartsWith("Event ", l));
    }
}
