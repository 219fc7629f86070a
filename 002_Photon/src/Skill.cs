/*
 * A skill a ship has beside its level, such as a bot's extra life or damage: a child object of the
 * ship with the skill, its level and value.
 */
using UnityEngine;

public class Skill : MonoBehaviour
{
	public ASkill skill;
	public int level;
	public float value;

	public static Skill CreateSkill(Transform parent, ASkill skill, int level, float value)
	{
		var skillObject = new GameObject(skill.name);
		skillObject.transform.parent = parent;
		var result = skillObject.AddComponent<Skill>();
		result.skill = skill;
		result.level = level;
		result.value = value;
		return result;
	}
}
