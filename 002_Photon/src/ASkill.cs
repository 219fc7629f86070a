/*
 * A catalogue item: a skill of the player's ships (sails, life, damage, ...). Its coefficient for
 * a ship follows its curve k over the levels, the ship's level plus the player's level in the
 * skill plus any extra levels, out of maxLevel.
 */
using UnityEngine;

public class ASkill : Asset
{
	public FuncData k = new FuncData();
	public int maxLevel = 10;

	public static ASkill Sails
	{
		get { return Assets.GetItem<ASkill>("Sails"); }
	}

	public static ASkill Life
	{
		get { return Assets.GetItem<ASkill>("Life"); }
	}

	public static ASkill Damage
	{
		get { return Assets.GetItem<ASkill>("Damage"); }
	}

	public static ASkill CannonRange
	{
		get { return Assets.GetItem<ASkill>("CannonRange"); }
	}

	public float GetK(Ship ship, float extraLevels = 0f)
	{
		int level = ship.GetComponent<ShipSkills>().shipLevel + Profile.instance.GetComponent<Skills>().GetLevel(this);
		return k.GetValue(Mathf.Clamp01((level + extraLevels) / maxLevel));
	}

	public string GetPrint(float value)
	{
		return value.ToString("0.##");
	}
}
