/*
 * A quest's start screen: its title and description; Play starts it through Storeline.
 */
using UnityEngine;

public class UIStartQuest : MonoBehaviour
{
	[SerializeField] private UILabel _title;
	[SerializeField] private UILabel _description;

	private QuestInfo _quest;

	private void OnParams(object[] args)
	{
		_quest = (QuestInfo)args[0];
		_title.text = _quest.GetTitle();
		_description.text = _quest.GetDescription();
	}

	private void Play()
	{
		UI.instance.ShowPrev(true);
		Storeline.instance.StartPlayQuest(_quest);
	}
}
