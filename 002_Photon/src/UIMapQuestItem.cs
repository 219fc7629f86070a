/*
 * Map list entry for a quest. It shows the quest's title and its author's actor icon, or the
 * default icon when there is no author; clicking marks the entry selected.
 */
using UnityEngine;

public class UIMapQuestItem : UIListItem
{
	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UITexture _icon;

	protected override void UpdateItem()
	{
		QuestInfo questInfo = (QuestInfo)base.item;
		if (_titleLabel != null)
		{
			_titleLabel.text = questInfo.GetString("title");
		}
		if (_icon != null)
		{
			_icon.mainTexture = ((questInfo.author == null) ? Assets.defaultIcon : questInfo.author.GetActorIcon());
		}
	}

	private void OnClick()
	{
		selected = true;
	}
}
