/*
 * The store: buys a purchase through the billing plug-in. The store's answer comes as the message
 * PurchaseSuccess or PurchaseFailed (cancelled or failed) with the purchase.
 */
using UnityEngine;
using Prime31;

/// <summary>
/// Buys one product at a time through the StoreKit plug-in and turns the store's answer into a
/// message. Purchase keeps the pending purchase and asks for one unit, and the store events, hooked
/// only while this object is enabled, take and clear it. A second Purchase before an answer
/// replaces the first, and cancelled and failed both send PurchaseFailed.
/// </summary>
public class Purchases : MonoBehaviour
{
	public enum EventType
	{
		PurchaseSuccess,
		PurchaseFailed,
	}

	private static Purchases _instance;

	public static Purchases instance
	{
		get { return _instance; }
	}

	private IRealPurchase _purchase;

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	private void OnEnable()
	{
		StoreKitManager.purchaseSuccessfulEvent += PurchaseSuccessful;
		StoreKitManager.purchaseCancelledEvent += PurchaseFailed;
		StoreKitManager.purchaseFailedEvent += PurchaseFailed;
	}

	private void OnDisable()
	{
		StoreKitManager.purchaseSuccessfulEvent -= PurchaseSuccessful;
		StoreKitManager.purchaseCancelledEvent -= PurchaseFailed;
		StoreKitManager.purchaseFailedEvent -= PurchaseFailed;
	}

	public void Purchase(IRealPurchase purchase)
	{
		_purchase = purchase;
		StoreKitBinding.purchaseProduct(purchase.productId, 1);
	}

	private void PurchaseSuccessful(StoreKitTransaction transaction)
	{
		// The pending purchase is cleared before the check, so a success for another product still
		// drops it and sends nothing.
		IRealPurchase purchase = _purchase;
		_purchase = null;
		if (purchase != null && purchase.productId == transaction.productIdentifier)
		{
			Messenger.Invoke(EventType.PurchaseSuccess, purchase);
		}
	}

	private void PurchaseFailed(string error)
	{
		IRealPurchase purchase = _purchase;
		_purchase = null;
		Debug.Log("Purchase failed: " + error);
		// The purchase sent is null when no Purchase was pending.
		Messenger.Invoke(EventType.PurchaseFailed, purchase);
	}
}
