/*
 * Shows or hides the entry button for the purchase special offer, using a limited variant with a
 * countdown or an unlimited variant. RefreshView runs on enable and on every OfferChanged message.
 * Each run stops the previous countdown before choosing which root to show. The countdown hides
 * the whole button once the offer's local end time passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISpecialOfferPurchaseButton : MonoBehaviour
{
	[SerializeField]
	private GameObject _root;

	[SerializeField]
	private GameObject _limitedRoot;

	[SerializeField]
	private GameObject _unlimitedRoot;

	[SerializeField]
	private UILabel _timerLabel;

	private SpecialOffer _offer;

	private void OnEnable()
	{
		Messenger.AddListener(SpecialOffers.EventType.OfferChanged, RefreshView);
		RefreshView();
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(SpecialOffers.EventType.OfferChanged, RefreshView);
		base.StopAllCoroutines();
	}

	private void OnPurchaseSuccess(IRealPurchase purchase)
	{
		// This is a reference comparison, so only the purchase of this very offer refreshes the
		// view.
		if ((object)purchase == (object)_offer)
		{
			RefreshView();
		}
	}

	private void RefreshView()
	{
		// Stops a countdown that is still running, so two coroutines never update the label at
		// once.
		base.StopAllCoroutines();
		_offer = SpecialOffers.instance.GetSpecialOffer<SpecialOfferPurchase>();
		if (_offer == null)
		{
			GameObjectUtils.ChangeActive(_root, false);
			return;
		}
		GameObjectUtils.ChangeActive(_root, true);
		if (_offer.timeLimit <= 0)
		{
			GameObjectUtils.ChangeActive(_limitedRoot, false);
			GameObjectUtils.ChangeActive(_unlimitedRoot, true);
			return;
		}
		GameObjectUtils.ChangeActive(_limitedRoot, true);
		GameObjectUtils.ChangeActive(_unlimitedRoot, false);
		StartCoroutine(CoUpdateTime());
	}

	private IEnumerator CoUpdateTime()
	{
		DateTime now = DateTime.Now;
		while (now < _offer.localEndAt)
		{
			now = DateTime.Now;
			TimeSpan time = _offer.localEndAt - now;
			_timerLabel.text = UIPortShipBuildView.TimeToText(time);
			yield return null;
		}
		GameObjectUtils.ChangeActive(_root, false);
	}
}
