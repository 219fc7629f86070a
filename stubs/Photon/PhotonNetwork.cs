// Stand-in for Photon PUN (PhotonNetwork, PhotonHandler): a loopback server inside the process, with
// only what the game calls. Requests change the state at once; the server's answers (the callbacks
// OnConnectedToPhoton, OnJoinedLobby, OnCreatedRoom, OnJoinedRoom, ...) reach the message targets
// on a later frame, as the real client's do. PhotonServer is the stand-in's own API: other
// clients' rooms and players, for the host and tests. Not Photon's code.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

public enum PeerState { Disconnected, Connecting, JoinedLobby, Joining, Joined, Leaving, Disconnecting }

public static class PhotonNetwork
{
    internal static PeerState state;
    internal static readonly List<Room> rooms = new List<Room>();

    public static HashSet<GameObject> SendMonoMessageTargets;
    public static int sendRate = 20;
    public static int sendRateOnSerialize = 10;

    public static PhotonPlayer player { get; internal set; } = new PhotonPlayer(true, "");
    public static Room room => player.room;
    public static PhotonPlayer[] otherPlayers => room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray();
    public static bool isMasterClient => player.isMasterClient;
    public static string playerName { get => player.name; set => player.name = value; }

    public static PeerState connectionStateDetailed => state;
    public static ConnectionState connectionState =>
        state == PeerState.Disconnected ? ConnectionState.Disconnected :
        state == PeerState.Connecting ? ConnectionState.Connecting :
        state == PeerState.Disconnecting ? ConnectionState.Disconnecting : ConnectionState.Connected;
    public static bool connected => connectionState == ConnectionState.Connected;
    public static bool connectedAndReady => state == PeerState.JoinedLobby || state == PeerState.Joined;
    public static bool insideLobby => state == PeerState.JoinedLobby;
    public static bool inRoom => state == PeerState.Joined || state == PeerState.Leaving;

    /// <summary>
    /// The server's clock in seconds; it runs on while the game is paused.
    /// </summary>
    public static double time => Time.s_unscaledTime;

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != PeerState.Disconnected) return Refuse("ConnectUsingSettings: already " + state);
        state = PeerState.Connecting;
        PhotonHandler.Later(() =>
        {
            PhotonHandler.Send("OnConnectedToPhoton");
            JoinLobby();
        });
        return true;
    }

    public static void Disconnect()
    {
        if (state == PeerState.Disconnected) return;
        state = PeerState.Disconnecting;
        PhotonHandler.Later(() =>
        {
            bool wasInRoom = room != null;
            RemovePlayer(player);
            state = PeerState.Disconnected;
            if (wasInRoom) PhotonHandler.Send("OnLeftRoom");
            PhotonHandler.Send("OnDisconnectedFromPhoton");
        });
    }

    public static RoomInfo[] GetRoomList() => rooms.Where(r => r.visible).ToArray();

    public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
    {
        if (!connectedAndReady || inRoom) return Refuse("CreateRoom: not ready in the lobby, " + state);
        state = PeerState.Joining;
        PhotonHandler.Later(() =>
        {
            if (rooms.Any(r => r.name == roomName))
            {
                state = PeerState.JoinedLobby;
                PhotonHandler.Send("OnPhotonCreateRoomFailed");
                return;
            }
            rooms.Add(new Room { name = roomName, visible = isVisible, open = isOpen, maxPlayers = maxPlayers, customProperties = customRoomProperties ?? new Hashtable() });
            EnterRoom(rooms[rooms.Count - 1], "OnCreatedRoom");
        });
        return true;
    }

    /// <summary>
    /// A missing, closed or full room is refused with OnPhotonJoinRoomFailed.
    /// </summary>
    public static bool JoinRoom(string roomName)
    {
        if (!connectedAndReady || inRoom) return Refuse("JoinRoom: not ready in the lobby, " + state);
        state = PeerState.Joining;
        PhotonHandler.Later(() =>
        {
            var found = rooms.FirstOrDefault(r => r.name == roomName);
            if (found == null || !found.open || found.playerCount >= found.maxPlayers)
            {
                state = PeerState.JoinedLobby;
                PhotonHandler.Send("OnPhotonJoinRoomFailed");
                return;
            }
            EnterRoom(found, null);
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (state != PeerState.Joined) return Refuse("LeaveRoom: not in a room, " + state);
        state = PeerState.Leaving;
        PhotonHandler.Later(() =>
        {
            RemovePlayer(player);
            PhotonHandler.Send("OnLeftRoom");
            JoinLobby();
        });
        return true;
    }

    /// <summary>
    /// The master sends a player out of the room.
    /// </summary>
    public static void CloseConnection(PhotonPlayer kicked)
    {
        if (isMasterClient && kicked != player) PhotonServer.Leave(kicked);
    }

    static int s_lastViewID = 1000;

    /// <summary>
    /// A networked object from a prefab in Resources: a new view ID, the data for its copies and its
    /// OnPhotonInstantiate message; on the loopback that is the local copy only.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        var copy = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName, typeof(GameObject)), position, rotation);
        var view = copy.GetComponent<PhotonView>();
        view.viewID = ++s_lastViewID;
        view.instantiationData = data;
        copy.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo { sender = player }, SendMessageOptions.DontRequireReceiver);
        return copy;
    }

    /// <summary>
    /// Destroys a networked object; on the loopback that is the local copy only.
    /// </summary>
    public static void Destroy(GameObject target)
    {
        UnityEngine.Object.Destroy(target);
    }

    static bool Refuse(string message)
    {
        Debug.LogError(message);
        return false;
    }

    static void JoinLobby()
    {
        state = PeerState.JoinedLobby;
        PhotonHandler.Send("OnJoinedLobby");
        PhotonHandler.Send("OnReceivedRoomListUpdate");
    }

    // The local player enters: its callbacks, then the room's buffered RPCs to the views that are there by then.
    static void EnterRoom(Room entered, string created)
    {
        entered.players.Add(player);
        player.room = entered;
        state = PeerState.Joined;
        if (created != null) PhotonHandler.Send(created);
        PhotonHandler.Send("OnJoinedRoom");
        foreach (var rpc in entered.buffered.ToArray())
            foreach (var view in UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => v.viewID == rpc.viewID))
                view.Execute(rpc.method, rpc.parameters, rpc.sender);
    }

    // Takes a player out of its room; an empty room closes, and a leaving master hands over to the next player.
    internal static void RemovePlayer(PhotonPlayer leaving)
    {
        var left = leaving.room;
        if (left == null) return;
        bool wasMaster = leaving.isMasterClient;
        left.players.Remove(leaving);
        leaving.room = null;
        if (left.playerCount == 0) rooms.Remove(left);
        else if (left == room && wasMaster) PhotonHandler.Send("OnMasterClientSwitched", left.players[0]);
    }
}

/// <summary>
/// The stand-in's own API: the other clients of the loopback server, which the host and tests play.
/// Their changes reach the local player's message targets on a later frame.
/// </summary>
public static class PhotonServer
{
    /// <summary>
    /// Another client's room, listed in the lobby; its creator is its first player.
    /// </summary>
    public static Room CreateRoom(string name, int maxPlayers, bool open, Hashtable customProperties)
    {
        var created = new Room { name = name, visible = true, open = open, maxPlayers = maxPlayers, customProperties = customProperties ?? new Hashtable() };
        PhotonNetwork.rooms.Add(created);
        Join(created, "Creator of " + name);
        return created;
    }

    public static PhotonPlayer Join(Room joined, string playerName)
    {
        var other = new PhotonPlayer(false, playerName) { room = joined };
        joined.players.Add(other);
        if (joined == PhotonNetwork.room) PhotonHandler.Send("OnPhotonPlayerConnected", other);
        return other;
    }

    public static void Leave(PhotonPlayer other)
    {
        bool seen = other.room != null && other.room == PhotonNetwork.room;
        PhotonNetwork.RemovePlayer(other);
        if (seen) PhotonHandler.Send("OnPhotonPlayerDisconnected", other);
    }

    /// <summary>
    /// Back to a fresh start (for tests): no rooms, disconnected, nothing pending.
    /// </summary>
    public static void Reset()
    {
        PhotonNetwork.rooms.Clear();
        PhotonNetwork.state = PeerState.Disconnected;
        PhotonNetwork.player = new PhotonPlayer(true, "");
        PhotonNetwork.SendMonoMessageTargets = null;
        PhotonHandler.Clear();
    }
}

/// <summary>
/// The client's hidden object: it delivers the server's answers a frame after the requests.
/// </summary>
public class PhotonHandler : MonoBehaviour
{
    static PhotonHandler s_instance;
    static readonly List<(int frame, Action answer)> s_pending = new List<(int, Action)>();
    static bool s_delivering;

    /// <summary>
    /// Acknowledges the server while the main loop stalls; the loopback needs no acks.
    /// </summary>
    public static void FallbackSendAckThread()
    {
    }

    internal static void Later(Action answer)
    {
        if (!s_instance)
        {
            s_instance = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
            DontDestroyOnLoad(s_instance.gameObject);
        }
        s_pending.Add((Time.frameCount, answer));
    }

    // Callbacks are sent at once while an answer is delivered, else on a later frame.
    internal static void Send(string message, object argument = null)
    {
        if (!s_delivering)
        {
            Later(() => Send(message, argument));
            return;
        }
        if (PhotonNetwork.SendMonoMessageTargets == null) return;
        foreach (var target in PhotonNetwork.SendMonoMessageTargets.ToArray())
            if (target) target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
    }

    internal static void Clear() => s_pending.Clear();

    void Update()
    {
        var due = s_pending.Where(p => p.frame < Time.frameCount).ToArray();
        s_pending.RemoveAll(p => p.frame < Time.frameCount);
        s_delivering = true;
        try
        {
            foreach (var p in due) p.answer();
        }
        finally { s_delivering = false; }
    }
}
