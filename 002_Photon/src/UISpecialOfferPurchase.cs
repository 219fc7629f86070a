/*
 * Displays the current purchase special offer and counts it down. OnShow fetches the offer into
 * _offer, which CoUpdateTime and Buy later read. With no offer it returns to the previous screen
 * at once. Child components receive the offer through SetOffer, and a positive time limit starts a
 * per-frame countdown that closes the screen once the offer's local end time passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISpecialOfferPurchase : MonoBehaviour
{
	[SerializeField]
	private UILabel _timerLabel;

	[SerializeField]
	private GameObject _descriptionRoot;

	[SerializeField]
	private GameObject _noDescriptionRoot;

	private SpecialOfferPurchase _offer;

	protected void OnShow()
	{
		_offer = SpecialOffers.instance.GetSpecialOffer<SpecialOfferPurchase>();
		if (_offer == null)
		{
			Debug.Log("No special offer");
			Close();
			return;
		}
		string description = _offer.description;
		GameObjectUtils.ChangeActive(_descriptionRoot, !string.IsNullOrEmpty(description));
		GameObjectUtils.ChangeActive(_noDescriptionRoot, string.IsNullOrEmpty(description));
		// Hands the offer to every SetOffer method on this object and its children.
		BroadcastMessage("SetOffer", _offer);
		int timeLimit = _offer.timeLimit;
		if (timeLimit <= 0)
		{
			_timerLabel.text = string.Empty;
		}
		else
		{
			MonoBehaviourUtils.StartCoroutine(this, CoUpdateTime);
		}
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
		_timerLabel.text = string.Empty;
		Close();
	}

	private void Close()
	{
		UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);
	}

	private void Buy()
	{
		if (_offer != null)
		{
			Purchases.instance.Purchase(_offer);
			Close();
		}
	}
}
