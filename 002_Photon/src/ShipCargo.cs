/*
 * A ship's hold: how many goods it carries, and what (a bot's is filled at random).
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipCargo : MonoBehaviour
{
	public int capacity;

	public readonly Dictionary<GoodInfo, int> goods = new Dictionary<GoodInfo, int>();

	/// <summary>
	/// Adds count goods, each of a random kind.
	/// </summary>
	public void FillRandom(int count)
	{
		var kinds = Assets.GetItems<GoodInfo>().ToArray();
		for (int i = 0; i < count; ++i)
		{
			GoodInfo good = kinds.RandomItem();
			goods[good] = goods.GetValueOrDefault(good) + 1;
		}
	}
}
