/*
 * A catalogue item: a quest, with its prizes.
 */
using System;

public class QuestInfo : Asset
{
	/// <summary>
	/// A prize: a count of an item (a resource, an ability, ...).
	/// </summary>
	[Serializable]
	public class PrizeInfo
	{
		public Asset asset;
		public int count;
	}
}
