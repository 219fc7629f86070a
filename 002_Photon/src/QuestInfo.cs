/*
 * A catalogue item: a quest, with its prizes. Its state is kept in the item's profile data.
 */
using System;

public enum QuestState
{
	Locked,
	Active,
	Completed,
}

public class QuestInfo : Asset
{
	public QuestState startState;

	public QuestState state
	{
		get { return GetInNode("state", n => (QuestState)Enum.Parse(typeof(QuestState), n.text), startState); }
		set { node["state"].text = value.ToString(); }
	}

	public bool isComplted
	{
		get { return state == QuestState.Completed; }
	}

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
