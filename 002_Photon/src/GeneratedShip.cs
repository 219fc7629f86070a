/*
 * A ship made up for a bot: its kind and the skills level it got.
 */
public class GeneratedShip
{
	public readonly ShipInfo shipInfo;
	public readonly int skillsLevel;

	public GeneratedShip(ShipInfo shipInfo, int skillsLevel)
	{
		this.shipInfo = shipInfo;
		this.skillsLevel = skillsLevel;
	}
}
