/*
 * A ship's strength, its balance: the hull's level plus its skills level. The smooth balance is
 * ten times its square root, which averages and scales strengths more evenly. Its life in battle.
 */
using UnityEngine;

public static class ShipUtils
{
	/// <summary>
	/// A ship in battle takes as much as its Life skill gives.
	/// </summary>
	public static Life AddLife(Ship ship)
	{
		Life life = ship.gameObject.AddComponent<Life>();
		life.life = ASkill.Life.GetK(ship);
		return life;
	}

	public static int GetShipBalance(ShipInfo shipInfo, int skillsLevel)
	{
		return shipInfo.level + skillsLevel;
	}

	public static int GetSmoothShipBalance(ShipInfo shipInfo, int skillsLevel)
	{
		return Mathf.RoundToInt(Mathf.Sqrt(GetShipBalance(shipInfo, skillsLevel)) * 10f);
	}

	public static int FromSmoothBalance(int smoothBalance)
	{
		return Mathf.RoundToInt(smoothBalance * smoothBalance / 100f);
	}
}
