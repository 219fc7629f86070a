/*
 * A catalogue item: a kind of ship, whose "prefab" resource is the ship, with its level, its group,
 * the battle supplies it carries and the time it takes to build.
 */
public class ShipInfo : Asset
{
	public int level = 1;
	public ShipGroupInfo groupInfo;
	public int battleRes;
	public int buildSeconds;

	/// <summary>
	/// The ship's prefab.
	/// </summary>
	public UnityEngine.GameObject GetShip()
	{
		return this.LoadPrefab();
	}
}
