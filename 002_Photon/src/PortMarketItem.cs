/*
 * Holds one market entry: a good, its price, its count and a market flag.
 */
using UnityEngine;

public class PortMarketItem
{
	public GoodInfo good;
	public int price;
	public int count;
	public bool isMarket;
}
