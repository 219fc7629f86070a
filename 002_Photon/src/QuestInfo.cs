/*
 * A catalogue item: a quest offered at a map object's cell once the quests before it are
 * completed, with its prizes and the resources it gives. Its state and whether the player has
 * viewed it are kept in the item's profile data.
 */
using System;
using System.Collections.Generic;

public enum QuestState
{
	Locked,
	Active,
	Completed,
}

public class QuestInfo : Asset
{
	public enum EventType
	{
		QuestLose,
		QuestWin,
		QuestActivate,
	}

	/// <summary>
	/// A cell of the map.
	/// </summary>
	[Serializable]
	public class Cell
	{
		public int col;
		public int row;
	}

	public QuestState startState;
	public QuestInfo[] prev = new QuestInfo[0];
	public MapObjectInfo mapObject;
	public Cell cell = new Cell();
	public bool viewActiveDefault;
	public ActorInfo author;
	public PrizeInfo[] rewards = new PrizeInfo[0];
	public int money;
	public int specRes;
	public int battleRes;
	public int travelRes;

	public QuestState state
	{
		get { return GetInNode("state", n => (QuestState)Enum.Parse(typeof(QuestState), n.text), startState); }
		set { node["state"].text = value.ToString(); }
	}

	public bool isComplted
	{
		get { return state == QuestState.Completed; }
	}

	public bool isViewed
	{
		get { return GetInNode("viewed", n => n.boolean, false); }
		set { node["viewed"].boolean = value; }
	}

	/// <summary>
	/// A quest can be played while it isn't completed and every quest before it is.
	/// </summary>
	public bool canPlay
	{
		get { return !isComplted && Array.TrueForAll(prev, q => q.isComplted); }
	}

	public IEnumerable<QuestInfo> GetPrevQuests()
	{
		return prev;
	}

	public void Activate()
	{
		state = QuestState.Active;
		Messenger.Invoke(EventType.QuestActivate, this);
	}

	/// <summary>
	/// The player starts the quest: it counts as viewed.
	/// </summary>
	public void Play()
	{
		isViewed = true;
	}

	/// <summary>
	/// The active quests offered at a map object, only those that can be played when asked.
	/// </summary>
	public static IEnumerable<QuestInfo> GetActiveQuests(MapObjectInfo mapObject, bool playable)
	{
		return Assets.GetItems<QuestInfo>().Where(q => q.mapObject == mapObject && q.state == QuestState.Active && (!playable || q.canPlay));
	}

	/// <summary>
	/// A prize: a count of an item (a resource, an ability, ...); a battle's result carries its prizes
	/// as JSON.
	/// </summary>
	[Serializable]
	public class PrizeInfo : IDecodingJsonHash
	{
		public Asset asset;
		public int count;

		public void Encode(Hash hash)
		{
			hash.Set("asset", asset);
			hash.Set("count", count);
		}

		public void Decode(Hash hash)
		{
			hash.TryGetAsset("asset", out asset);
			hash.TryGet("count", out count);
		}
	}
}
