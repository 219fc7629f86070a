/*
 * The kinds of quest Storeline plays: a battle, sailing somewhere, paying, a mini-game scene and
 * watching a video advert.
 */
public class BattleInfo : QuestInfo
{
	/// <summary>
	/// The online room the battle is played in; none for a battle of one's own.
	/// </summary>
	public Vellatix.Photon.GameRoomInfo room;
}

public class QuestNavigationInfo : QuestInfo
{
}

public class QuestPayInfo : QuestInfo
{
	public int payMoney;
	public int paySpecialResource;
}

public class QuestMiniGameInfo : QuestInfo
{
	public int moneyPrice;
	public int specResPrice;
	public string scene;
}

public class QuestVideoAdvertInfo : QuestInfo
{
}
