/*
 * Packs a finished battle's room, outcome, rewards, players, bots and custom data into a Hash, and
 * rebuilds them from one. The local player is not stored as a separate object. Encode writes only
 * its owner GUID, and Decode picks the matching entry out of the decoded players.
 */
using System.Linq;
using Vellatix;
using Vellatix.Photon;
using Vellatix.Social;
using UnityEngine;

public class BattleRoomResult : ICodingJsonHash, IDecodingJsonHash {
    public BattleRoomInfo roomInfo;
    public bool localPlayerWin;
    public QuestInfo.PrizeInfo[] rewards;

    public BattleRoomPlayerData localPlayer;
    public BattleRoomPlayerData[] players;
    public BattleRoomPlayerData[] bots;
    public Hash customData;

    public void Decode(Hash hash) {
        roomInfo = hash.GetDBItem<BattleRoomInfo>("room");
        localPlayerWin = hash.GetBool("localPlayerWin");

        rewards = hash.GetChildren("rewards").Select(h => JsonUtils.CreateInstance<QuestInfo.PrizeInfo>(h)).ToArray();
        players = hash.GetChildren("players").Select(h => JsonUtils.CreateInstance<BattleRoomPlayerData>(h)).ToArray();
        bots = hash.GetChildren("bots").Select(h => JsonUtils.CreateInstance<BattleRoomPlayerData>(h)).ToArray();
        var localPlayerGuid = hash.GetString("localPlayerGuid", string.Empty);
        // When no GUID matches, the first player is used, so players must hold at least one entry.
        localPlayer = players.FirstOrDefault(p => p.ownerGuid == localPlayerGuid);
        if (localPlayer == null) {
            localPlayer = players.First();
        }
        customData = hash.GetChild("customData");
    }

    public void Encode(Hash hash) {
        hash.Set("room", roomInfo);
        hash.Set("localPlayerWin", localPlayerWin);
        hash.Set("rewards", rewards.Select(r => r.ToJsonHash()).ToArray());

        hash.Set("players", players.Select(r => r.ToJsonHash()).ToArray());
        hash.Set("bots", bots.Select(r => r.ToJsonHash()).ToArray());
        // Must name an entry of players, or Decode restores the first player in its place.
        hash.Set("localPlayerGuid", localPlayer.ownerGuid);
        hash.Set("customData", customData);
    }
}
