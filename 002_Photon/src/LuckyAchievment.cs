/*
 * The achievement for luck at the tavern dice; a won game is announced with the gold taken.
 */
public class LuckyAchievment : AAchievment
{
	public enum EventType
	{
		MiniGameWin,
	}
}
