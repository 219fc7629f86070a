/*
 * Holds a computer-controlled room participant whose ships sit in a lookup keyed by shipGuid, and
 * which can be written to and read back from a JSON hash. Encode and Decode share three keys, so
 * only botIndex, party and data survive a round trip, while dieIndex, shipsRoot and the ships must
 * be set again.
 */
using Vellatix;

public class BattleRoomBot : ICodingJsonHash, IDecodingJsonHash, IBattleRoomPlayer
{
    public int                                              botIndex;
    private System.Collections.Generic.Dictionary<string, Ship>  _ships;

    public BattleRoomPlayerData   data         { get; set; }
    public string                 party        { get; set; }
    public int                    dieIndex     { get; set; }
    public UnityEngine.Transform  shipsRoot    { get; set; }
    public bool                   isBot        { get { return true; } }
    public bool                   hasShips     { get { return _ships != null; } }
    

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

    public void Decode(Hash hash)
    {
        // Missing keys fall back to 0 for botIndex and an empty string for party.
        botIndex = hash.GetInt32    ("botIndex", 0);
        party    = hash.GetString   ("party",   string.Empty);
        data     = JsonUtils.CreateInstance<BattleRoomPlayerData>(hash.GetChild("data"));
    }

    public void Encode(Hash hash)
    {
        hash.Set("botIndex", botIndex);
        hash.Set("party",    party);
        hash.Set("data",     JsonUtils.ToJsonHash(data));
    }
}
