/*
 * Exercises the networking layer against a local Photon test server: connecting and disconnecting,
 * creating, joining and leaving rooms, and the game room object each room spawns. The constructor
 * swaps the room prefab's GameRoom component for TestRoom, so each room a test enters starts and
 * inits its game synchronously and finishes on request. Each test starts an operation, reads the
 * matching Check…Error string while it is pending, then pumps Engine frames so the server's answer
 * arrives. Callbacks made by Result append "name outcome" strings to results, and the tests assert
 * their order.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Vellatix.Photon;
using Xunit;

/// <summary>
/// The plainest room: a game starts and inits at once, and finishes when asked.
/// </summary>
public class TestRoom : GameRoom
{
    /// <summary>
    /// Values delivered to Mark, in arrival order; the buffered-call test reads it after a rejoin
    /// to see how often a buffered call reached the room.
    /// </summary>
    public readonly List<int> marks = new List<int>();

    /// <summary>
    /// Both callbacks fire inside StartGame, so isGameStarted and isGameInited are already true
    /// when it returns, with the current network time as the init time.
    /// </summary>
    protected override void OnStartGame()
    {
        OnGameStarted();
        OnGameInited(PhotonNetwork.time);
    }

    /// <summary>
    /// Records the network time at finish, which the lifecycle test compares with the init time.
    /// </summary>
    protected override void OnFinishGame()
    {
        OnGameFinished(PhotonNetwork.time);
    }

    [RPC]
    public void Mark(int mark, PhotonMessageInfo info)
    {
        // The tests only send Mark from this client, so any other sender fails the test.
        Assert.True(info.sender.isLocal);
        marks.Add(mark);
    }
}

public class NetworkTests : GameTest
{
    readonly GameNetwork network;
    readonly GameRoomInfo info;
    /// <summary>
    /// Callback log: each entry is an operation name plus its bool outcome, appended only when the
    /// network reports the operation done.
    /// </summary>
    readonly List<string> results = new List<string>();

    public NetworkTests()
    {
        // Here, not as the field's initializer, which runs before GameTest sets the Resources folder.
        info = Assets.GetItem<GameRoomInfo>("Room");
        // Removes the prefab's room component and adds TestRoom, so every room spawned for this
        // room kind runs the simplified lifecycle above.
        var prefab = info.Load<GameObject>("prefab");
        Object.DestroyImmediate(prefab.GetComponent<GameRoom>());
        prefab.AddComponent<TestRoom>();
        network = new GameObject("GameNetwork").AddComponent<GameNetwork>();
        // These frames let GameNetwork connect by itself; the first test expects it connected and
        // in the lobby without calling Connect.
        Engine.Frames(3);
    }

    System.Action<bool> Result(string name)
    {
        // Returns a callback that logs entries such as "create True".
        return r => results.Add(name + " " + r);
    }

    static Room Other(string name, int maxPlayers, bool open)
    {
        // Every room made here carries RID 1, unlike the RID 99 room, which the join test shows is
        // left again as an unknown kind.
        return PhotonServer.CreateRoom(name, maxPlayers, open, new Hashtable { { "RID", 1 } });
    }

    static TestRoom room
    {
        // Valid only while in a room; the cast holds because the constructor swapped the prefab's
        // component.
        get { return (TestRoom)GameRoom.instance; }
    }

    [Fact]
    public void ConnectsOnStartThenDisconnectsAndConnectsOnlyWhenTheStateAllows()
    {
        Assert.True(network.photonConnectedAndReady && network.inLobby);
        Assert.Equal("Can't connect: already connected", network.CheckConnectError());

        // An accepted request returns true, but its callback waits for a frame, which is why
        // results is still empty right after.
        Assert.True(network.Disconnect(Result("disconnect")));
        Assert.Equal("Can't disconnect: disconnecting", network.CheckDisconnectError());
        Assert.Equal("Can't connect: disconnecting", network.CheckConnectError());
        Assert.Empty(results);
        Engine.Frame();
        Assert.Equal(new[] { "disconnect True" }, results);
        Assert.Equal("Can't disconnect: already disconnected", network.CheckDisconnectError());
        Assert.Equal("Can't create room: you not in lobby", network.CheckCreateRoomError());

        Assert.True(network.Connect(Result("connect")));
        // A second Connect while connecting returns false, and its callback never shows up in
        // results.
        Assert.False(network.Connect(Result("second connect")));
        Assert.Equal("Can't connect: connecting", network.CheckConnectError());
        Assert.Equal("Can't disconnect: connecting", network.CheckDisconnectError());
        Engine.Frame();
        // results keeps both outcomes in completion order.
        Assert.Equal(new[] { "disconnect True", "connect True" }, results);
        Assert.True(network.inLobby);
    }

    [Fact]
    public void CreatedRoomRunsItsGameRoomUntilLeft()
    {
        Assert.Equal("Can't leave room: you already not in room", network.CheckLeaveRoomError());
        // CreateRoom with the info asset; the second identical call while creating is refused with
        // false.
        Assert.True(network.CreateRoom(info, true, true, Result("create")));
        Assert.Equal("Can't join room: room creating", network.CheckJoinRoomError());
        Assert.Equal("Can't leave room: room creating", network.CheckLeaveRoomError());
        Assert.False(network.CreateRoom(info, true, true, Result("second create")));
        Engine.Frame();

        Assert.Equal(new[] { "create True" }, results);
        Assert.True(room.connected && room.isMaster && room.localPlayer.isMaster);
        Assert.Equal(1, room.playersCount);
        Assert.Equal(4, room.maxPlayersCount);
        // The room info comes back from the Photon room's properties as the same asset instance.
        Assert.Same(info, PhotonUtils.GetRoomInfo(PhotonNetwork.room));
        Assert.Equal("Can't create room: you not in lobby", network.CheckCreateRoomError());

        // PhotonServer.Join simulates another client; this room sees the new player only after a
        // frame.
        var anne = PhotonServer.Join(PhotonNetwork.room, "Anne");
        Engine.Frame();
        Assert.Equal(2, room.playersCount);
        Assert.False(room.GetPlayer(anne).isMaster);
        room.KickPlayer(room.GetPlayer(anne));
        Engine.Frame();
        Assert.Equal(1, room.playersCount);

        // Starting the game closes the Photon room to further joins.
        room.StartGame();
        Assert.False(PhotonNetwork.room.open);
        Assert.True(room.isGameStarted && room.isGameInited && room.gameInitTime >= 0);
        Assert.False(room.isGameFinished);
        Engine.Frame();
        var initTime = room.gameInitTime;
        // A second StartGame on a started game leaves the init time unchanged.
        room.StartGame();
        Assert.Equal(initTime, room.gameInitTime);
        room.FinishGame();
        // The frame pumped between start and finish lets network time advance, so the finish time
        // is strictly later.
        Assert.True(room.isGameFinished && room.gameFinishTime > room.gameInitTime);

        // Held so the test can check, once the room is left, that the object was destroyed (a
        // destroyed Unity object tests false).
        var gameObject = room.gameObject;
        Assert.True(network.LeaveRoom(Result("leave")));
        Assert.Equal("Can't leave room: leaving room", network.CheckLeaveRoomError());
        Engine.Frames(2);
        Assert.Equal(new[] { "create True", "leave True" }, results);
        Assert.True(GameRoom.instance == null);
        Assert.False(gameObject);
        Assert.True(network.inLobby);
        // The room just left, whose only player was this client, no longer appears in the
        // found-room list.
        Assert.Empty(network.GetFindedRooms());
    }

    [Fact]
    public void FullOrClosedRoomsRefuseAJoin()
    {
        // Server-made rooms already hold their creator, so a capacity of 1 makes this room full.
        var full = Other("Full", 1, true);
        Other("Closed", 4, false);
        // The full room gets the same closed-room error, and JoinRoom refuses it at once with
        // false and no callback.
        Assert.Equal("Can't join room: room is closed", network.CheckJoinRoomError(full));
        Assert.False(network.JoinRoom(full, Result("full")));

        // Joining by name is accepted locally; the refusal for the closed room only arrives a
        // frame later, as a false callback.
        Assert.True(network.JoinRoom("Closed", Result("closed")));
        Assert.Equal("Can't join room: room joining", network.CheckJoinRoomError());
        Engine.Frame();
        Assert.Equal(new[] { "closed False" }, results);
        Assert.True(GameRoom.instance == null);
        // After the failed join no game room exists and joining is possible again.
        Assert.True(network.CanJoinRoom());

        // A room of an unknown kind is left again, the join failed.
        PhotonServer.CreateRoom("Unknown", 4, true, new Hashtable { { "RID", 99 } });
        // The server join itself succeeds, but the client leaves the room of unknown kind, so the
        // callback reports false after two frames.
        Assert.True(network.JoinRoom("Unknown", Result("unknown")));
        Engine.Frames(2);
        Assert.Equal(new[] { "closed False", "unknown False" }, results);
        Assert.False(network.inRoom);
    }

    [Fact]
    public void JoinedRoomFollowsItsPlayersAndReplaysBufferedCalls()
    {
        var other = Other("Other", 4, true);
        // The server-made room is this client's only found room.
        Assert.Same(other, Assert.Single(network.GetFindedRooms()));
        Assert.True(network.JoinRoom(other, Result("join")));
        Engine.Frame();
        Assert.Equal(new[] { "join True" }, results);
        // Two players: the room's creator and this client.
        Assert.Equal(2, room.playersCount);
        Assert.False(room.isMaster);
        // This client is not master, so StartGame has no effect.
        room.StartGame();
        Assert.False(room.isGameStarted);

        // When the creator leaves, master passes to this client, and the other joined player keeps
        // the count at 2.
        var creator = Assert.Single(PhotonNetwork.otherPlayers);
        PhotonServer.Join(other, "Bob");
        Engine.Frame();
        PhotonServer.Leave(creator);
        Engine.Frame();
        Assert.Equal(2, room.playersCount);
        Assert.True(room.isMaster);

        // AllBuffered runs the call locally at once, as the immediate check shows, and also keeps
        // it on the server for later joiners.
        room.GetComponent<PhotonView>().RPC(room.Mark, PhotonTargets.AllBuffered, 7);
        Assert.Equal(new[] { 7 }, room.marks);
        network.LeaveRoom(null);
        Engine.Frames(2);
        // After leaving and rejoining, room refers to the rejoined room's instance, and a single 7
        // in its list shows the buffered call was replayed exactly once.
        network.JoinRoom("Other", null);
        Engine.Frame();
        Assert.Equal(new[] { 7 }, room.marks);
    }
}
