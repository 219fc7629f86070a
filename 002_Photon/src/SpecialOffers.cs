/*
 * The special offers open to the player now; OfferChanged tells when they change.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialOffers : MonoBehaviour
{
	public enum EventType
	{
		OfferChanged,
	}

	private static SpecialOffers _instance;

	public static SpecialOffers instance
	{
		get { return _instance; }
	}

	private readonly List<SpecialOffer> _offers = new List<SpecialOffer>();

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	/// <summary>
	/// The open offer of that kind, or null.
	/// </summary>
	public T GetSpecialOffer<T>() where T : SpecialOffer
	{
		return (T)_offers.Find(o => o is T);
	}
}

public class SpecialOffer : Asset
{
}

public class SpecialOfferShip : SpecialOffer
{
	public ShipInfo targetShipInfo;
}
