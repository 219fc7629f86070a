/*
 * A catalogue item: an achievement, completed when its progress (kept in its profile data)
 * reaches maxValue, rewarded with special resource.
 */
public class AAchievment : Asset
{
	public int maxValue = 1;
	public int specialResourceReward;

	public int currentValue
	{
		get { return GetInNode("value", n => int.Parse(n.text), 0); }
	}

	public bool isCompleted
	{
		get { return currentValue >= maxValue; }
	}
}
