/*
 * A kind of online room in the catalogue: how many players it takes, the id that marks its rooms
 * (the room property "RID") and, under the key "prefab", the GameRoom that runs it.
 */
namespace Vellatix.Photon
{
	public class GameRoomInfo : Asset
	{
		public int maxPlayers;
		public int roomTypeId;
	}
}
