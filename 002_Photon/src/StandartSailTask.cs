/*
 * A task of a sea battle, which fails once the player's fleet is sunk.
 */
public class StandartSailTask : GameTask
{
	public override bool IsFailed()
	{
		return !ProfileSailShips.instance.anyAliveShip;
	}
}
