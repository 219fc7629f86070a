/*
 * A catalogue item: a way to share the game, with the reward for sharing.
 */
public class SharingInfo : Asset
{
	public QuestInfo.PrizeInfo reward;
}
