/*
 * Wraps a networked human participant with loading, bot-setup and idle flags and a ping timestamp.
 * It keeps the same shipGuid-keyed ship lookup as the bot, so both can be handled through one
 * interface.
 */
using Vellatix.Photon;

public class BattleRoomPlayer : RoomPlayer, IBattleRoomPlayer
{
    public bool                            loaded;
    public bool                            botsInited;
    public bool                            isAfk;
    public double                          lastPingTime;
    private System.Collections.Generic.Dictionary<string, Ship>  _ships;

    public BattleRoomPlayer(PhotonPlayer photonPlayer) : base(photonPlayer)
    {
        // Starts at -1, before any elimination order has been assigned.
        dieIndex = -1;
    }

    public BattleRoomPlayerData   data       { get; set; }
    public int                    dieIndex   { get; set; }
    public string                 party      { get; set; }
    public UnityEngine.Transform  shipsRoot  { get; set; }
    public bool                   isBot      { get { return false; } }
    /// <summary>
    /// Reports whether InitShips has run; GetShip and GetShips read the lookup that InitShips
    /// builds.
    /// </summary>
    public bool                   hasShips   { get { return _ships != null; } }
    

    public void InitShips(System.Collections.Generic.IEnumerable<Ship> ships)
    {
        _ships = ships.ToDictionary(s => s.shipGuid);
    }

    public Ship GetShip(string guid)
    {
        return _ships.GetValue(guid);
    }

    public System.Collections.Generic.IEnumerable<Ship> GetShips()
    {
        return _ships.Select(p => p.Value);
    }
}
