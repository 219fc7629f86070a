/*
 * The profile's skill levels, kept in each skill item's profile data.
 */
using UnityEngine;

public class Skills : MonoBehaviour
{
	public int GetLevel(ASkill skill)
	{
		return RegistryGame.GetAssetsData()[skill.name].GetInChildOrDefault("level", n => int.Parse(n.text), 0);
	}
}
