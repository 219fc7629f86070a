/*
 * The port's market: the goods on sale at their price, and the player's hold at the price the
 * market pays. Picking a market good buys one (when the money is there), picking a held good
 * sells one.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPortMarket : MonoBehaviour
{
	[SerializeField] private UIListBase _marketList;
	[SerializeField] private UIListBase _playerList;
	[SerializeField] private UILabel _moneyLabel;

	private void OnShow()
	{
		Refresh();
	}

	private void Refresh()
	{
		var cargo = Profile.instance.GetComponent<ProfileCargo>();
		var market = new List<PortMarketItem>();
		var player = new List<PortMarketItem>();
		foreach (var good in Assets.GetItems<GoodInfo>())
		{
			market.Add(new PortMarketItem { good = good, price = good.price, count = good.marketCount, isMarket = true });
			int count = cargo.GetCount(good);
			if (count > 0)
			{
				player.Add(new PortMarketItem { good = good, price = good.sellPrice, count = count });
			}
		}
		_marketList.UpdateList(market);
		_playerList.UpdateList(player);
		_moneyLabel.text = Profile.instance.money.ToString();
	}

	private void SelectedItemChanged(UIListBase list)
	{
		var item = (PortMarketItem)list.selectedItem;
		if (item == null)
		{
			return;
		}

		var profile = Profile.instance;
		var cargo = profile.GetComponent<ProfileCargo>();
		if (item.isMarket)
		{
			if (profile.money < item.price)
			{
				UIGame.instance.ShowGetMoreMoney(ShowOptions.None);
				return;
			}
			profile.money -= item.price;
			cargo.Add(item.good, 1);
		}
		else
		{
			profile.money += item.price;
			cargo.Remove(item.good, 1);
		}
		Refresh();
	}
}
