/*
 * The game's side of the store: asks the store for the prices of the packs and offers, and gives
 * what was paid for (a pack's resources, an offer's rewards, the offer then bought) as rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class PurchasesGame : MonoBehaviour
{
	private static PurchasesGame _instance;

	public static PurchasesGame instance
	{
		get { return _instance; }
	}

	private readonly Dictionary<string, string> _prices = new Dictionary<string, string>();

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	private void OnEnable()
	{
		StoreKitManager.productListReceivedEvent += ProductListReceived;
		Messenger.AddListener<IRealPurchase>(Purchases.EventType.PurchaseSuccess, PurchaseSuccess);
	}

	private void OnDisable()
	{
		StoreKitManager.productListReceivedEvent -= ProductListReceived;
		Messenger.RemoveListener<IRealPurchase>(Purchases.EventType.PurchaseSuccess, PurchaseSuccess);
	}

	private void Start()
	{
		StoreKitBinding.requestProductData(Assets.GetItems<Asset>().SelectNotNull(a => a as IRealPurchase).Select(p => p.productId).ToArray());
	}

	private void ProductListReceived(List<StoreKitProduct> products)
	{
		products.ForEach(p => _prices[p.productIdentifier] = p.formattedPrice);
	}

	/// <summary>
	/// The store's price of the purchase, or null before the store has told it.
	/// </summary>
	public string GetPurchasePrice(IRealPurchase purchase)
	{
		return _prices.GetValue(purchase.productId);
	}

	private void PurchaseSuccess(IRealPurchase purchase)
	{
		var offer = purchase as SpecialOfferPurchase;
		var pack = purchase as PurchaseGameResourceInfo;
		var rewards = offer != null ? offer.rewards : new[] { new QuestInfo.PrizeInfo { asset = pack.resource, count = pack.count } };
		if (offer != null)
		{
			SpecialOffers.instance.Buy(offer);
		}
		UIGame.instance.ShowRewards(rewards, this, null, ShowOptions.None);
		Profile.instance.Save();
	}
}
