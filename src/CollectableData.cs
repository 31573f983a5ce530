using System;
using UnityEngine;

/// <summary>
/// A skin of the shop: its name, text and icon, its price in coins, and whether it is bought and
/// worn.
/// </summary>
[Serializable]
public class CollectableData : Data {
	public string Name;
	public string Description;
	// Shown when the bought skin is chosen again; empty uses the shop's own message.
	public string SelectedMessage;
	public Sprite Icon;
	public int Cost;
	public bool IsBought;
	public bool IsEquipped;
	public bool IsSelectable;
}
