using System;
using UnityEngine;

/// <summary>
/// A row of the store: the product it buys, its price and the coins it gives. Rows with Price 0,
/// such as "watchvideo" and "restorepurchases", show a button instead of a price.
/// </summary>
[Serializable]
public class PurchaseData : Data {
	public string Name;
	public Sprite Icon;
	public KEY.InAPP_ITEM ItemKey;
	public string Currency;
	public float Price;
	public int Coins;
}
