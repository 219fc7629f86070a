/*
 * A catalogue item: a special offer sold in the store once, its rewards for the store's price.
 */
public class SpecialOfferPurchase : SpecialOffer, IRealPurchase
{
	public QuestInfo.PrizeInfo[] rewards = new QuestInfo.PrizeInfo[0];

	public string productId
	{
		get { return name; }
	}

	/// <summary>
	/// The offer's text, or null when it has none.
	/// </summary>
	public string description
	{
		get
		{
			string key = GetTextKey("description");
			return key.HasLocale() ? key.Localize() : null;
		}
	}
}
