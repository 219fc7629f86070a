/*
 * A catalogue item: the experience each level needs; 0 past the table.
 */
public class LevelGameResourceInfo : Asset
{
	public int[] experience = new int[0];

	public int GetExperience(int level)
	{
		return level >= 0 && level < experience.Length ? experience[level] : 0;
	}
}
