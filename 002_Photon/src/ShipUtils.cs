/*
 * A ship's strength, its balance: the hull's level plus its skills level. The smooth balance is
 * ten times its square root, which averages and scales strengths more evenly.
 */
using UnityEngine;

public static class ShipUtils
{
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
