/// <summary>
/// The purchase utils.
/// </summary>
public static class PurchasesUtils
{
	/// <summary>
	/// Gets the purchase title.
	/// </summary>
	/// <returns>The purchase title.</returns>
	/// <param name="purchase">Purchase.</param>
	public static string GetPurchaseTitle(this IRealPurchase purchase)
	{
		Asset asset = purchase as Asset;
		// A purchase that is an Asset uses its own title; any other IRealPurchase, including null,
		// gets the fixed text "special offer".
		return asset != null ? asset.GetTitle() : "special offer";
	}
}
