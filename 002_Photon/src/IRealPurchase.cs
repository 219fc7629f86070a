/*
 * Something bought for real money in the store (a resource pack, a special offer): the store's
 * product id.
 */
public interface IRealPurchase
{
	string productId { get; }
}
