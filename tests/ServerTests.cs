/*
 * Exercises the game's online screens against a local GameWebServer, whose address reaches the
 * game through the GAME_SERVER_URL variable. Tests seed records by posting through the same
 * GameServer.Query the game uses, then start the game, open a frame and read its labels. Query
 * blocks by stepping frames until its reply arrives, while Run steps a fixed number of frames. The
 * server lives for one test instance and is disposed with it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's server screens against the host's game server stand-in.
/// </summary>
public class ServerTests : GameTest
{
    readonly GameWebServer _server = new GameWebServer();

    /// <summary>
    /// Set in the constructor so the address is in place before any test starts the game.
    /// </summary>
    public ServerTests()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", _server.url);
    }

    /// <summary>
    /// Steps up to 2000 frames waiting for the callback and fails the test if it never comes. A
    /// rejected query comes back as a null reply, as BadQueriesAreErrors expects.
    /// </summary>
    static JsonHash Query(string path, bool post, params object[] args)
    {
        JsonHash reply = null;
        bool done = false;
        GameServer.Query(path, post, h => { reply = h; done = true; }, args);
        Assert.True(Engine.FramesUntil(() => done, 2000));
        return reply;
    }

    static void Run(string command, int frames = 40)
    {
        Program.Run(command, TextWriter.Null);
        // The condition never holds, so this always runs the full count of frames.
        Engine.FramesUntil(() => false, frames);
    }

    static GameObject Find(string path) { return Engine.FindPath(path); }
    static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

    void Start(string frame)
    {
        Program.Start();
        Engine.Frames(40);
        Run("load Items/" + frame);
    }

    [Fact]
    public void RecordsPostedAreListedTopFirst()
    {
        // Player a posts 120 and then 50, and is listed with 120, so a lower later score does not
        // replace the best one. Player j's 300 puts j first.
        Query("scores", true, "board", "infinite", "id", "a", "userName", "Anne", "score", 120);
        Query("scores", true, "board", "infinite", "id", "j", "userName", "Jack", "score", 300);
        Query("scores", true, "board", "infinite", "id", "a", "userName", "Anne", "score", 50);
        Query("profiles", true, "id", "j", "userName", "Jack", "level", 3, "experience", 50);
        // Both profiles are level 3, and b's 80 experience puts b above j's 50. On this tab the
        // Score column shows the level.
        Query("profiles", true, "id", "b", "userName", "Bonny", "level", 3, "experience", 80);
        Start("OnlineLeaderboards");

        const string list = "UI/OnlineLeaderboards/InfiniteBattles/List";
        Assert.Equal(new[] { "Jack", "Anne" }, Enumerable.Range(0, 2).Select(i => Text(list + "/" + i + "/UserName")));
        Assert.Equal("120", Text(list + "/1/Score"));
        Assert.False(Find("Waiting").activeSelf);

        Run("click UI/OnlineLeaderboards/BestPiratesTab");
        const string pirates = "UI/OnlineLeaderboards/BestPirates/List/";
        Assert.False(Find("UI/OnlineLeaderboards/InfiniteBattles").activeSelf);
        Assert.Equal(new[] { "Bonny", "Jack", "3" }, new[] { Text(pirates + "0/UserName"), Text(pirates + "1/UserName"), Text(pirates + "1/Score") });
    }

    [Fact]
    public void FriendsLeaderboardWithoutFriendsIsEmpty()
    {
        Query("scores", true, "board", "infinite", "id", "j", "userName", "Jack", "score", 300);
        Start("OnlineLeaderboards");
        Run("click UI/OnlineLeaderboards/InfiniteBattles/Friends");

        Assert.Equal(0, Find("UI/OnlineLeaderboards/InfiniteBattles/List").transform.childCount);
        Assert.True(Find("UI/OnlineLeaderboards/InfiniteBattles/NoFriends").activeSelf);
        Assert.False(Find("UI/OnlineLeaderboards/InfiniteBattles/FriendsExist").activeSelf);

        // Once the player's server profile names j as a friend, a restart and reload show the
        // friends view.
        Query("profiles", true, "id", GameServer.playerId, "friends", "j");
        Restart();
        Start("OnlineLeaderboards");
        Run("click UI/OnlineLeaderboards/InfiniteBattles/Friends");
        Assert.True(Find("UI/OnlineLeaderboards/InfiniteBattles/FriendsExist").activeSelf);
    }

    [Fact]
    public void RevengeRewardsHalfAgainTheGoldLostAndDeleteRemovesTheEvent()
    {
        Query("profiles", true, "id", "s", "userName", "Blackbeard", "countryCode", "gb", "money", 2000, "specRes", 40);
        // The sender took 101 gold. The revenge reward shown is half again, 101 + 50.5 = 151.5,
        // and the sender's 40 special resources appear as 4.
        Query("events", true, "receiverId", GameServer.playerId, "senderId", "s", "amount", 101);
        Program.Start();
        new GameObject("Map").AddComponent<MapGameServer>();
        Assert.True(Engine.FramesUntil(() => GameServerManager.instance.profileEvents.Any(), 2000));
        Run("load Items/ServerEvents");
        Assert.Equal("Blackbeard", Text("UI/ServerEvents/List/0/Title"));
        Assert.NotNull(Find("UI/ServerEvents/List/0/Flag").GetComponent<UITexture>().mainTexture);

        // Called directly so that no frames pass. The waiting state, with its placeholder money
        // and blocked event loading, is checked before the profile arrives.
        Program.Run("click UI/ServerEvents/List/0", TextWriter.Null);
        Assert.True(Find("Waiting").activeSelf);
        Assert.Equal("---", Text("UI/StartBattleServerEvent/Money"));
        Assert.True(MapGameServer.instance.blockEventsLoading);
        Engine.FramesUntil(() => !Find("Waiting").activeSelf, 2000);
        Assert.Equal("151.5", Text("UI/StartBattleServerEvent/Money"));
        Assert.Equal("Blackbeard", Text("UI/StartBattleServerEvent/Captain"));
        Assert.Equal("4", Text("UI/StartBattleServerEvent/SpecResources"));

        // Delete empties both the local and the server event lists, lifts the block and closes the
        // frame.
        Run("click UI/StartBattleServerEvent/Delete");
        Assert.Empty(GameServerManager.instance.profileEvents);
        Assert.Empty(Query("events", false, "id", GameServer.playerId).GetChildren("events"));
        Assert.False(MapGameServer.instance.blockEventsLoading);
        Assert.Null(UI.instance.currentFrameInfo);
    }

    [Fact]
    public void ProfileTheServerLacksSendsThePlayerBack()
    {
        Start("MenuMain");
        new GameObject("Map").AddComponent<MapGameServer>();
        // No profile has this sender id, so the player is sent back to the main menu with no
        // sender profile and with the waiting indicator hidden.
        var ev = new ServerEventBattle { senderId = "nobody", amount = 10 };
        UIGame.instance.ShowStartBattleServerEvent(ev, ShowOptions.None);
        Engine.FramesUntil(() => UI.instance.currentFrameInfo.name == "MenuMain", 2000);

        Assert.Equal("MenuMain", UI.instance.currentFrameInfo.name);
        Assert.Null(ev.senderProfile);
        Assert.False(Find("Waiting").activeSelf);
    }

    [Fact]
    public void SocialBattleShowsTheProfilesRewards()
    {
        Start("MenuMain");
        UI.instance.Show(Assets.GetItem<UIFrameInfo>("StartBattleServerProfile"), (object)new ServerProfile { maxSteelMoney = 200, maxSteelSpecResources = 3 });
        Assert.Equal("200", Text("UI/StartBattleServerProfile/Money"));
        Assert.Equal("3", Text("UI/StartBattleServerProfile/SpecResources"));
        Run("click UI/StartBattleServerProfile/Discard");
        Assert.Equal("MenuMain", UI.instance.currentFrameInfo.name);
    }

    [Fact]
    public void BadQueriesAreErrors()
    {
        // A non-numeric score, an unknown sender and an unknown path each get a null reply.
        // GetChildren of a null hash yields an empty sequence.
        Assert.Null(Query("scores", true, "board", "pvp", "id", "a", "score", "many"));
        Assert.Null(Query("events", true, "receiverId", "a", "senderId", "nobody", "amount", 5));
        Assert.Null(Query("nowhere", false));
        Assert.Empty(GameServer.GetChildren(null, "records"));
    }

    [Fact]
    public void RowsReadThemselvesFromJson()
    {
        // The _id key fills id, and a missing identities list becomes an empty array. For a
        // country, a missing image stays null while the link is read from the nested ad object.
        var item = JsonUtils.CreateInstance<LeaderboardItem>(JsonHash.FromString("{\"_id\":\"7\",\"userName\":\"Anne\",\"level\":3}"));
        Assert.Equal(new object[] { "7", "Anne", 3, 0 }, new object[] { item.id, item.userName, item.level, item.identities.Length });
        var country = new CountrySettings(JsonHash.FromString("{\"country\":\"gb\",\"deemedyaAd\":{\"linkURL\":\"x\"}}"));
        Assert.Equal(new[] { "gb", null, "x" }, new[] { country.country, country.imageURL, country.linkURL });
    }

    public override void Dispose()
    {
        _server.Dispose();
        base.Dispose();
    }
}
