/*
 * Journal entry for a quest. It shows the quest's title, whether it is the quest tracked on the
 * map, and an icon for each reward kind whose amount is above zero. OnActivateMinimap makes this
 * quest the active one and redraws the whole list.
 */
using UnityEngine;

public class UIJournalItem : UIListItem
{
	[SerializeField]
	private UILabel _questName;

	[SerializeField]
	private GameObject _mapActive;

	[SerializeField]
	private GameObject _mapInactive;

	[SerializeField]
	private GameObject _specResIcon;

	[SerializeField]
	private GameObject _battleResIcon;

	[SerializeField]
	private GameObject _travelResIcon;

	[SerializeField]
	private GameObject _moneyIcon;

	protected override void UpdateItem()
	{
		QuestInfo questInfo = (QuestInfo)base.item;
		_questName.text = AssetUtils.GetTitle(questInfo);
		bool isActiveQuest = Storeline.instance.activeQuest == questInfo;
		GameObjectUtils.ChangeActive(_mapActive, isActiveQuest);
		GameObjectUtils.ChangeActive(_mapInactive, !isActiveQuest);
		_specResIcon.SetActive(questInfo.specRes > 0);
		_battleResIcon.SetActive(questInfo.battleRes > 0);
		_travelResIcon.SetActive(questInfo.travelRes > 0);
		_moneyIcon.SetActive(questInfo.money > 0);
	}

	private void OnActivateMinimap()
	{
		QuestInfo activeQuest = (QuestInfo)base.item;
		Storeline.instance.activeQuest = activeQuest;
		// Redraws all entries so that the previously active quest's map marker switches off too.
		list.UpdateViews();
		AnalyticsHelper.FireEventToAll(new GAClick
		{
			action = GAClick.ActionType.QuestScreen,
			label = $"Quest {activeQuest.name} turn on"
		});
	}
}
