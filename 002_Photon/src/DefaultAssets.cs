/*
 * The catalogue's one item of defaults: the quest the game starts with.
 */
public class DefaultAssets : Asset
{
	public QuestInfo startQuestInfo;

	public static QuestInfo startQuest
	{
		get { return Assets.GetSingleton<DefaultAssets>().startQuestInfo; }
	}
}
