/*
 * Ships made up for a sea battle's bots from a balance to spend, and where they may appear.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SailUtils
{
	/// <summary>
	/// Spends the balance on count ships, an even share each: a random hull the share affords (the
	/// lowest when none), then skills.
	/// </summary>
	public static IEnumerable<GeneratedShip> GenerateShips(int balance, int count, IEnumerable<ShipInfo> sourceShips)
	{
		var ships = sourceShips.ToArray();
		for (var i = 0; i < count; ++i)
		{
			var share = balance / (count - i);
			var affordable = ships.Where(s => s.level <= share).ToArray();
			var shipInfo = affordable.Length > 0 ? affordable.RandomItem() : ships.MinElement(s => s.level);
			balance -= share;
			share -= shipInfo.level;
			var skillsLevel = GenerateShipSkillsLevel(shipInfo, ref share);
			balance += share;
			yield return new GeneratedShip(shipInfo, skillsLevel);
		}
	}

	/// <summary>
	/// A random point of the sailing area.
	/// </summary>
	public static void RandomSpawnPoint(out Vector3 point)
	{
		point = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f) * Vector3.forward * Random.Range(0f, SailController.instance.radius);
	}

	/// <summary>
	/// Takes from the balance a skills level up to the hull's level.
	/// </summary>
	public static int GenerateShipSkillsLevel(ShipInfo shipInfo, ref int balance)
	{
		var skillsLevel = Mathf.Clamp(balance, 0, shipInfo.level);
		balance -= skillsLevel;
		return skillsLevel;
	}
}
