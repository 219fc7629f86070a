/// <summary>
/// Player helpers. A dieIndex of -1 means alive. IsLocal needs non-null data. CanUpdate allows the
/// local player, or a bot when this client is the room master.
/// </summary>
public static class IBattleRoomPlayerUtils {
    public static bool IsAlive(this IBattleRoomPlayer player) {
        return player.dieIndex == -1;
    }

    public static bool HasData(this IBattleRoomPlayer player) {
        return player.data != null;
    }

    public static bool IsLocal(this IBattleRoomPlayer player) {
        return player.data.isLocal;
    }

    public static bool CanUpdate(this IBattleRoomPlayer player) {
        if (player.IsLocal()) {
            return true;
        }
        if (BattleRoom.instance == null) {
            return false;
        }
        return BattleRoom.instance.isMaster && player.isBot;
    }
}
