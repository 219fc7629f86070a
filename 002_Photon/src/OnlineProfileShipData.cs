/*
 * Ship entry of an online profile: ship type, skill level and GUID, written and read under the
 * same three keys. Decode reads each key with a TryGet call.
 */
using Vellatix;

public class OnlineProfileShipData : ICodingJsonHash, IDecodingJsonHash {
    public ShipInfo shipInfo;
    public int skillsLevel;
    public string shipGuid;

    public void Decode(Hash jsonHash) {
        jsonHash.TryGetDBItem("shipInfo", out shipInfo);
        jsonHash.TryGet("skillsLevel", out skillsLevel);
        jsonHash.TryGet("shipGuid", out shipGuid);
    }
    public void Encode(Hash jsonHash) {
        jsonHash.Set("shipInfo", shipInfo);
        jsonHash.Set("skillsLevel", skillsLevel);
        jsonHash.Set("shipGuid", shipGuid);
    }
}
