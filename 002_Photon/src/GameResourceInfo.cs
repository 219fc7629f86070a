/*
 * A catalogue item: one of the player's resources (money, special resource, supplies). Its count
 * is kept in the item's profile data, starting at startCount; a change raises ResourceCountChange.
 */
public class GameResourceInfo : Asset
{
	public enum EventType
	{
		ResourceCountChange,
	}

	public int startCount;
	public int max;

	public int count
	{
		get { return GetInNode("count", n => int.Parse(n.text), startCount); }
		set
		{
			node["count"].text = value.ToString();
			Messenger.Invoke(EventType.ResourceCountChange, this);
		}
	}
}
