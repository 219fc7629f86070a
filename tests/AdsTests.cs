/*
 * Checks ad and notification behaviour by driving the game through Program and Engine and reading
 * Unity's log. The constructor adds a handler that records every logged message text in _log, and
 * Dispose removes it. Most tests start the game with the first profile ship still being built, so
 * a pause or quit has a build to announce. They then inspect what the notification, ad and demo
 * code logged or stored in app data. One test swaps the scene's Ads object for a provider that is
 * always ready, to reach the quest path that needs a shown advert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Holds only the condition text of each message, in arrival order, so tests can search it with
    /// Contains, Single and Where.
    /// </summary>
    readonly List<string> _log = new List<string>();

    public AdsTests() { Application.logMessageReceived += Log; }

    public override void Dispose()
    {
        // logMessageReceived is a static event, so the handler is removed before base.Dispose to
        // keep later tests' messages out of this list.
        Application.logMessageReceived -= Log;
        base.Dispose();
    }

    void Log(string condition, string stackTrace, LogType type) { _log.Add(condition); }

    /// <summary>
    /// Runs one console command and returns what it wrote; an empty string means the command
    /// printed nothing.
    /// </summary>
    static string Run(string line)
    {
        var output = new StringWriter();
        Program.Run(line, output);
        return output.ToString();
    }

    static void StartWithShipBuilding()
    {
        Program.Start();
        Engine.Frame();
        // Moves the first ship's completion 100 seconds ahead, so a pause has a build in progress
        // to remind about and a quit stores a notification id.
        Profile.instance.ships.First().createTime = new WaitTime(DateTime.UtcNow.AddSeconds(100));
    }

    /// <summary>
    /// Reads the notification ids saved under NOTIFICATION/List in app data.
    /// </summary>
    static int[] StoredIds() { return RegistryGame.LoadAppData()["NOTIFICATION"]["List"].int32Array; }

    [Fact]
    public void PauseRemindsOfShipsBuildingAndARemoteInviteNamesItsSender()
    {
        StartWithShipBuilding();
        Run("send Notifications OnApplicationPause true");
        // Exactly one notification may mention the sloop; a second one would be a duplicate.
        Assert.Single(_log, l => l.StartsWith("Etcetera: notification") && l.Contains("Sloop is built and ready to sail"));
        Assert.Contains("No DailyBonus", _log);

        string sender = null;
        Action<string> invited = s => sender = s;
        // The handler is added only around the send and removed after it, so the static event
        // holds no reference to this lambda afterwards.
        GameNotifications.notifiedMultiplayerInvitation += invited;
        Engine.FindPath("Notifications").SendMessage("OnNotificationReceivedEvent",
            new Dictionary<string, object> { { "mpInvite", "1" }, { "senderName", "Blackbeard" } });
        GameNotifications.notifiedMultiplayerInvitation -= invited;
        Assert.Equal("Blackbeard", sender);
    }

    [Fact]
    public void NotificationIdsAreCancelledAtALaterStart()
    {
        StartWithShipBuilding();
        Run("quit");
        var id = Assert.Single(StoredIds());

        // The test relies on app data surviving Restart, so the next start can find the id saved
        // at quit, cancel it and clear the list.
        Restart();
        Program.Start();
        Assert.Contains("Etcetera: cancel notification " + id, _log);
        Assert.Empty(StoredIds());
    }

    /// <summary>
    /// Reports a fullscreen ad as always ready and counts how many times one is shown.
    /// </summary>
    class ReadyAds : AdsProvider
    {
        public int shown;
        public override void InitProvider() { }
        public override void PreloadFullscreen() { }
        public override void ShowFullscreen() { shown++; }
        public override bool IsFullscreenReady() { return true; }
    }

    [Fact]
    public void VideoQuestAsksTheAdMobModuleAndIsWonOnlyByAnAdvertShown()
    {
        Program.Start();
        Engine.Frame();
        var quest = Assets.GetItem<QuestInfo>("MessageInABottle");
        Storeline.instance.StartPlayQuest(quest);
        // With the scene's own ads module, exactly these two advert lines are expected, in this
        // order: an AdMob request, then the quest's refusal.
        Assert.Equal(new[] { "AdMob: interstitial requested for interstitial-key", "No video advert ready for MessageInABottle" },
            _log.Where(l => l.Contains("AdMob") || l.Contains("advert")));
        Assert.False(quest.isComplted);

        // DestroyImmediate removes the old Ads object at once, without waiting for a frame, so
        // only the new one exists when the quest starts again.
        UnityEngine.Object.DestroyImmediate(Engine.FindPath("Ads"));
        var ads = new GameObject("Ads").AddComponent<ReadyAds>();
        Storeline.instance.StartPlayQuest(quest);
        Assert.Equal(1, ads.shown);
        Assert.True(quest.isComplted);
    }

    [Fact]
    public void FacebookAdsReachNoJavaOffAndroid()
    {
        Vellatix.VellatixFacebookAdBindingAndroid.Init("id", "Ads", "OnFail");
        Vellatix.VellatixFacebookAdBindingAndroid.SetTestDeviceHash("hash");
        Vellatix.VellatixFacebookAdBindingAndroid.ShowInterstitial();
        // Off Android these binding calls must not log anything.
        Assert.Empty(_log);
    }

    [Fact]
    public void MobileCoreDemoButtonsAnswerAPlayer()
    {
        Program.Start();
        Engine.Frame();
        Run("send Scenes LoadScene MobileCoreIOSDemo");
        // Forty frames give the demo scene time to load before its GUI commands are run.
        Engine.Frames(40);
        // None of the three commands may print to the console output; the player's answer appears
        // in the log instead, where a False is expected.
        Assert.Equal("", Run("gui Init") + Run("gui isReady") + Run("gui Show"));
        Assert.Contains("False", _log);
    }
}
