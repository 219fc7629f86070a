/*
 * A catalogue item: a pack of a resource sold in the store, count of it for the store's price,
 * on the platforms named.
 */
public class PurchaseGameResourceInfo : Asset, IRealPurchase, IPlatformed
{
	public GameResourceInfo resource;
	public int count;
	public bool bestSeller;
	public PlatformsData platforms = new PlatformsData { all = true };

	public string productId
	{
		get { return name; }
	}

	public PlatformsData GetPlatformsData()
	{
		return platforms;
	}
}
