/*
 * Shows the offer its frame hands over (SetOffer): its text and store price.
 */
using UnityEngine;

public class UISpecialOfferInfo : MonoBehaviour
{
	[SerializeField] private UILabel _description;
	[SerializeField] private UILabel _price;

	private void SetOffer(SpecialOfferPurchase offer)
	{
		_description.text = offer.description;
		_price.text = PurchasesGame.instance.GetPurchasePrice(offer);
	}
}
