/*
 * List entry for a quest that shows only the quest's title in its header label.
 */
using UnityEngine;

[UIListItemType(typeof(QuestInfo))]
public class UIAbilityQuestItem : UIListItem
{
	[SerializeField]
	private UILabel _header;

	protected override void UpdateItem()
	{
		QuestInfo quest = (QuestInfo)base.item;
		_header.text = AssetUtils.GetTitle(quest);
	}
}
