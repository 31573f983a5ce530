/*
 * Keeps the player's coin balance, loaded from INTRASERVICE on Awake and written back through
 * Save, and raises OnCoinsUpdated after each change. A store redeem reloads the balance from
 * INTRASERVICE, a rewarded video adds 50 coins and shows a popup, and BuyItem spends coins only
 * when the balance covers the price.
 */
using System;
using UnityEngine;

public class CoinsManager : Service<CoinsManager> {
	public Action<int> OnCoinsUpdated = (int coinsaValue) => { };
	public int coinsAmount {
		get;
		protected set;
	}

	private void Awake() {
		coinsAmount = INTRASERVICE.Cash_GetAppAmount();
		OnCoinsUpdated(coinsAmount);
		INTRASERVICE.DelegateAdvertise += OnVideoAdResult;
		INTRASERVICE.DelegatePurchase += PurchaseCallback;
	}

	private void PurchaseCallback(CTE.InAPP_CODE code, KEY.InAPP_ITEM item) {
		if (code == CTE.InAPP_CODE.CB_STORE_REDEEM) {
			this.coinsAmount = INTRASERVICE.Cash_GetAppAmount();
			OnCoinsUpdated(this.coinsAmount);
		}
	}
	
	private void OnVideoAdResult(CTE.ADVERTISE_CODE code) {
		if (code == CTE.ADVERTISE_CODE.VIDEO_REWARD_OK) {
			Service<UIPopup>.Instance.Title.text = string.Format("Thanks for watching!");
			Service<UIPopup>.Instance.Message.text = string.Format("Here's your free <color=#FFD000>{0}</color> coins!", 50);
			Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
			AddCoins(50);
			Save();
		}
	}

	public void AddCoins(int amount) {
		coinsAmount += amount;
		if (OnCoinsUpdated != null) {
			OnCoinsUpdated(coinsAmount);
		}
	}

	public void Save() {
		INTRASERVICE.Cash_SetAppAmount(coinsAmount);
	}

	/// <summary>
	/// Returns false and leaves the balance alone when the price exceeds it; a price equal to the
	/// balance succeeds and leaves 0.
	/// </summary>
	public bool BuyItem(int price) {
		if (price > coinsAmount) {
			return false;
		}
		coinsAmount -= price;
		Save();
		OnCoinsUpdated(coinsAmount);
		return true;
	}
}
