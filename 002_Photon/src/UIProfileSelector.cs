/*
 * The profile-sync screens' data: where a synced profile's ship is on the map, and its ships.
 */
using UnityEngine;

public class UIProfileSelector : MonoBehaviour
{
	public class UIProfileSyncHelper
	{
		public int mapCellColumn;
		public int mapCellRow;
	}
}

public static class ProfileSyncShips
{
	public class ShipData
	{
		public Asset shipInfo;
		public int skillLevel;
	}
}
