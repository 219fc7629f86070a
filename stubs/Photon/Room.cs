// Stand-in for Photon PUN (and ExitGames.Client.Photon): rooms, players and the property table of
// the in-process loopback server, with only what the game calls. Not Photon's code.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}

/// <summary>
/// A room as the lobby lists it. The loopback server lists its rooms themselves, so the counts are live.
/// </summary>
public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

    public string name { get; internal set; }
    public bool open { get; internal set; }
    public bool visible { get; internal set; }
    public int maxPlayers { get; internal set; }
    public Hashtable customProperties { get; internal set; }
    public int playerCount => players.Count;
}

/// <summary>
/// The room the local player is in; the first player in it is the master.
/// </summary>
public class Room : RoomInfo
{
    // RPCs sent with a buffered target, replayed to a player of this process who joins later.
    internal readonly List<(int viewID, string method, object[] parameters, PhotonPlayer sender)> buffered =
        new List<(int, string, object[], PhotonPlayer)>();

    public new bool open { get => base.open; set => base.open = value; }
}

public class PhotonPlayer
{
    internal PhotonPlayer(bool isLocal, string name)
    {
        this.isLocal = isLocal;
        this.name = name;
    }

    internal Room room;

    public string name { get; set; }
    public bool isLocal { get; }
    public bool isMasterClient => room != null && room.players[0] == this;
}

public class RoomOptions
{
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
    public int maxPlayers;
    public bool isVisible = true;
    public bool isOpen = true;
}
