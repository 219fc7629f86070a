/*
 * The special offers open to the player now; OfferChanged tells when they change. An offer's time
 * starts at the first start of the game (kept in the profile); one with a time limit is open until
 * then, on the device's clock. A bought offer (kept for the device) is open no more.
 */
using System;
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

	private void Start()
	{
		Node bought = RegistryGame.GetSpecialOffersData();
		foreach (var offer in Assets.GetItems<SpecialOffer>())
		{
			if (!bought.HaveChildren(offer.name))
			{
				offer.Begin();
				_offers.Add(offer);
			}
		}
		RegistryGame.SaveProfileData();
		Messenger.Invoke(EventType.OfferChanged);
	}

	public void Buy(SpecialOffer offer)
	{
		Node data = RegistryGame.LoadGlobalGameData();
		data["boughtSpecialOffers"][offer.name].text = DateTime.Now.ToString("o");
		RegistryGame.SaveGlobalData(data);
		_offers.Remove(offer);
		Messenger.Invoke(EventType.OfferChanged);
	}

	/// <summary>
	/// The open offer of that kind, or null.
	/// </summary>
	public T GetSpecialOffer<T>() where T : SpecialOffer
	{
		return (T)_offers.Find(o => o is T && (o.timeLimit <= 0 || DateTime.Now < o.localEndAt));
	}
}

public class SpecialOffer : Asset
{
	/// <summary>
	/// Seconds the offer lasts from its start; 0: it doesn't end.
	/// </summary>
	public int timeLimit;

	public DateTime localEndAt
	{
		get { return new DateTime(GetInNode("start", n => long.Parse(n.text), DateTime.Now.Ticks)).AddSeconds(timeLimit); }
	}

	/// <summary>
	/// Starts the offer's time, unless it has started before.
	/// </summary>
	public void Begin()
	{
		if (GetInNode<string>("start", n => n.text) == null)
		{
			node["start"].text = DateTime.Now.Ticks.ToString();
		}
	}
}

public class SpecialOfferShip : SpecialOffer
{
	public ShipInfo targetShipInfo;
}
