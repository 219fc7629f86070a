/*
 * Checks that battle-room data survives a round trip through JSON, and runs battle rooms in the
 * Battle scene against the local test server. Player builds a player record whose ship guids join
 * ship name and owner guid, and Decoded sends an item through its JSON text and back. JoinRoom
 * enters a room of a given kind with other server-side players; StartRoom also sends the local
 * player's Brig data and starts the game. The battle tests then cover bots filling free seats,
 * leaving before the start, the online win and the endless battle's waves, score and continue.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Vellatix.Photon;
using Vellatix.Social;
using Xunit;

public class RoomTests : GameTest
{
    /// <summary>
    /// Each ship gets skills level 2, the level the bot balance comments below assume.
    /// </summary>
    static BattleRoomPlayerData Player(string guid, params string[] ships)
    {
        return new BattleRoomPlayerData
        {
            ownerGuid = guid,
            userName = "Captain " + guid,
            userAvatar = Assets.GetItem<ProfileAvatarInfo>("AvatarParrot"),
            ships = ships.Select(s => new OnlineProfileShipData { shipInfo = Assets.GetItem<ShipInfo>(s), skillsLevel = 2, shipGuid = s + guid }).ToArray(),
        };
    }

    /// <summary>
    /// The item through JSON text, as the room sends it.
    /// </summary>
    static T Decoded<T>(JsonHash hash) where T : IDecodingJsonHash, new()
    {
        return JsonUtils.CreateInstance<T>(JsonHash.FromString(hash.ToString()));
    }

    [Fact]
    public void PlayerDataComesBackFromJson()
    {
        var player = Player("a", "Brig", "Sloop");
        // Only the platform id that was set comes back; another platform's id reads as null.
        player.SetSocialPlatformId(SocialController.GetFacebookPlatform(), "fb1");
        var copy = Decoded<BattleRoomPlayerData>(player.ToJsonHash());

        Assert.Equal(new object[] { "a", "Captain a", player.userAvatar, "fb1" },
            new object[] { copy.ownerGuid, copy.userName, copy.userAvatar, copy.facebookId });
        // Ships are compared as name, skills level and guid joined into one string each.
        Assert.Equal(player.ships.Select(s => s.shipInfo.name + s.skillsLevel + s.shipGuid),
            copy.ships.Select(s => s.shipInfo.name + s.skillsLevel + s.shipGuid));
        Assert.Null(copy.GetSocialPlatformId(SocialController.GetGameCenterPlatform()));
    }

    [Fact]
    public void ResultWithoutALocalGuidFallsBackToTheFirstPlayer()
    {
        var result = new BattleRoomResult
        {
            roomInfo = Assets.GetItem<BattleRoomInfo>("Room"),
            localPlayerWin = true,
            rewards = new[] { new QuestInfo.PrizeInfo { asset = Assets.GetItem<Asset>("Money"), count = 5 } },
            players = new[] { Player("a", "Brig"), Player("b", "Sloop") },
            bots = new[] { Player("Bot_c", "Sloop") },
            customData = new JsonHash(),
        };
        // The local player is written as a guid and resolved back among the decoded players.
        result.localPlayer = result.players[1];
        var hash = result.ToJsonHash();
        Assert.Equal("b", Decoded<BattleRoomResult>(hash).localPlayer.ownerGuid);

        // Without that guid, decoding falls back to the first player.
        hash.Remove("localPlayerGuid");
        var copy = Decoded<BattleRoomResult>(hash);
        Assert.Equal("a", copy.localPlayer.ownerGuid);
        // Asset references decode to the same loaded asset instances.
        Assert.Same(result.roomInfo, copy.roomInfo);
        Assert.True(copy.localPlayerWin);
        Assert.Equal("Money 5", copy.rewards[0].asset.name + " " + copy.rewards[0].count);
        Assert.Equal("Bot_c", copy.bots.Single().ownerGuid);
    }

    /// <summary>
    /// A room of the kind in the Battle scene, the others joined; started, the local player's with its Brig.
    /// </summary>
    static BattleRoom JoinRoom(string kind, params string[] others)
    {
        Program.Start();
        Engine.Frames(30);
        Program.Run("send Scenes LoadScene Battle", TextWriter.Null);
        Engine.Frames(40);
        // No callback is passed; the following frame lets the room be created.
        GameNetwork.instance.CreateRoom(Assets.GetItem<GameRoomInfo>(kind), true, true, null);
        Engine.Frame();
        // The others join on the server side once the room exists.
        foreach (var other in others)
            PhotonServer.Join(PhotonNetwork.room, other);
        Engine.Frame();
        return BattleRoom.instance;
    }

    static BattleRoom StartRoom(string kind, params string[] others)
    {
        var room = JoinRoom(kind, others);
        // The local data carries this session's guid, which the room matches to the local player.
        room.SendLocalData(Player(GameNetworkHelper.instance.sessionGuid, "Brig"));
        room.StartGame();
        return room;
    }

    [Fact]
    public void MasterAddsBotsToThePlayersStrengthForTheFreeSeats()
    {
        var room = StartRoom("Room");
        // Only the local player has joined, so the wait text reads 1 of the room's 4 seats.
        Assert.Equal("Waiting for captains: 1 of 4", OnlineTextGame.WaitForPlayers(room.playersCount, room.maxPlayersCount));

        // The three free seats go to bots, and each of the four has its own party.
        var bots = room.playersAndBots.Where(p => p.isBot).ToArray();
        Assert.Equal(3, bots.Length);
        Assert.Equal(4, room.parties.Count());
        foreach (var bot in bots)
        {
            // Each bot is alive and can be looked up by its owner guid.
            Assert.True(bot.IsAlive() && room.GetBattlePlayer(bot.data.ownerGuid) == bot);
            // The player's Brig with skills 2 is a balance of 4; a bot gets it give or take 15 %.
            Assert.InRange(bot.data.ships.Sum(s => ShipUtils.GetShipBalance(s.shipInfo, s.skillsLevel)), 3, 5);
            // Its ships sail in its party, with the skills of the player's smooth balance of 20.
            foreach (var ship in bot.GetShips())
            {
                var sail = ship.GetComponentInChildren<OnlineSailShip>();
                Assert.True(sail.owner == bot && !sail.isTaskBot && sail.GetComponent<SailShip>().enabled && sail.GetComponent<Target>().party == bot.party);
                Assert.Equal(new[] { "Life 1", "Damage 1" }, ship.GetComponentsInChildren<Skill>().Select(s => s.skill.name + " " + s.value));
            }
        }

        // A task ship created with a wave name is parented under an object of that name.
        room.GetComponent<OnlineTasksShips>().CreateShip(Assets.GetItem<ShipInfo>("Sloop"), 3, "g", "Wave");
        Assert.Equal("Wave", room.GetComponent<OnlineTasksShips>().GetShip("g").transform.parent.name);

        // With no skills, the player's Brig is a smooth balance of 14: a bot's 12 to 16 gives it at most 1 skill.
        room.localBattlePlayer.data.ships[0].skillsLevel = 0;
        // Added after the skills change, so its Init sees the zeroed level.
        var mirror = room.gameObject.AddComponent<BotDataGenerator2>();
        mirror.Init();
        Assert.All(mirror.GenerateShipsData(), s => Assert.True(s.shipInfo.name == "Brig" && s.skillsLevel <= 1));

        // The first to die gets index 0, and with the only human out the game finishes.
        room.LocalPlayerDefeat();
        Assert.Equal(0, room.localBattlePlayer.dieIndex);
        Assert.True(room.isGameFinished);
    }

    [Fact]
    public void LeavingTheBattleBeforeTheStartLeavesTheRoom()
    {
        // Loading another scene before the start leaves the room and destroys the room object; the
        // 200 frames leave time for both.
        var room = JoinRoom("Room");
        Program.Run("send Scenes LoadScene Map", TextWriter.Null);
        Engine.Frames(200);
        Assert.False(GameNetwork.instance.inRoom || room || room.isGameStarted);
    }

    [Fact]
    public void OnlineTasksWinOnceTheOtherPartiesAreSunk()
    {
        var room = StartRoom("OnlineRoom", "Anne");
        // No party has been sunk, so after 90 frames the game still runs.
        Engine.Frames(90);
        Assert.False(room.isGameFinished);
        // The border shrinks with the sailing area, by 1 a second.
        Assert.InRange(Engine.FindPath("Battle/Border").GetComponent<Circle>().radius, 96, 99);

        var me = ProfileSailShips.instance.currentPlayerShip;
        // The stun effect is added as the ship's last child, with a name starting with Stun.
        OnlineSailWorld.instance.StartStunEffect(me, 2);
        Assert.StartsWith("Stun", me.transform.GetChild(me.transform.childCount - 1).name);

        // Anne is sunk on her client; the bots' ships by the player.
        room.battlePlayers.Single(p => p != room.localBattlePlayer).dieIndex = 0;
        // Every online ship takes 1000 damage credited to the player's ship.
        foreach (var sail in Object.FindObjectsOfType<OnlineSailShip>())
            sail.SendMessageUpwards("OnDamage", new Damage { power = 1000, sender = me.me });
        // Two frames let the room see the other parties gone and finish with a win.
        Engine.Frames(2);
        Assert.True(room.isGameFinished && room.currentResult.localPlayerWin && SailController.instance.isWin);
    }

    [Fact]
    public void EndlessBattleSendsBiggerWavesAndScoresTheSunk()
    {
        var room = (InfiniteBattleRoom)StartRoom("Room", "Anne");
        var task = room.GetComponentInChildren<InfiniteBattleOnlineTask>();
        var score = room.GetComponentInChildren<SmoothLabelValue>();
        Engine.Frames(3);
        // After three frames exactly one task bot exists.
        var sail = Object.FindObjectsOfType<OnlineSailShip>().Single(s => s.isTaskBot);
        var ship = sail.GetComponent<SailShip>().info;
        // The bot's SailShip stays enabled, it sits under the ship info's transform, and that
        // parent is named after the task.
        Assert.True(sail.GetComponent<SailShip>().enabled && sail.transform.parent == ship.transform);
        Assert.Equal("InfiniteBattle Pirates", ship.transform.parent.name + " " + sail.GetComponent<Target>().party);
        // The bot carries at least two goods in its cargo.
        Assert.True(ship.GetComponent<ShipCargo>().goods.Values.Sum() >= 2);

        // Sunk by the player's cannon, its state goes through the stream and back: it dies once, gone 2 s later.
        var me = ProfileSailShips.instance.currentPlayerShip;
        // The others' ships, held in the sailing area beside it, are kept out of the volleys.
        foreach (var other in Object.FindObjectsOfType<Target>().Where(t => t.party != me.me.party && t != sail.GetComponent<Target>()))
            other.enabled = false;
        // Up to 30 volleys, 130 frames apart; before each, the player is moved so the target lies
        // 10 units off its right side.
        for (int i = 0; i < 30 && ship.GetComponent<Life>().isAlive; i++, Engine.Frames(130))
        {
            me.transform.position = sail.transform.position - me.transform.right * 10;
            Messenger.Invoke(SailInput.EventType.Fire);
        }
        // Writing the state to a stream and reading it back restores Player as the last damage
        // sender's party.
        var stream = new PhotonStream(true);
        sail.OnPhotonSerializeView(stream, null);
        stream.isWriting = false;
        sail.OnPhotonSerializeView(stream, null);
        Assert.Equal("Player", sail.lastDamageSenderParty);
        // After 250 frames the score is 1 in both the result data and the label.
        Engine.Frames(250);
        Assert.Equal(1, room.currentResult.customData.GetInt32("infiniteBattleScores"));
        Assert.Equal("1", score.GetComponent<UILabel>().text);
        // The next wave has two level-2 task bots, the sunk one is destroyed and the task is not
        // failed.
        Assert.Equal(2, Object.FindObjectsOfType<OnlineSailShip>().Count(s => s.isTaskBot && s.GetComponent<SailShip>().info.GetComponent<ShipSkills>().shipLevel == 2));
        Assert.False(sail || task.IsFailed());

        // Anne still sails, so the sunk player may go on, for 5 of 9.
        Profile.instance.specRes = 9;
        // Defeat with another player still sailing pauses time and offers a continue priced at 5.
        room.LocalPlayerDefeat();
        Assert.True(room.waitForContinue && Time.timeScale == 0);
        Assert.Equal("5", Engine.FindPath("UI/OnlineInfiniteBattleLose/Continue/Price").GetComponent<UILabel>().text);
        // Accepting revives the player, restores time scale, uses up the continue and spends 9 − 5
        // = 4.
        Program.Run("click UI/OnlineInfiniteBattleLose/Continue/Accept", TextWriter.Null);
        Assert.True(room.localBattlePlayer.IsAlive() && Time.timeScale == 1 && !room.canUseContinue);
        Assert.Equal(4, Profile.instance.specRes);
    }
}
