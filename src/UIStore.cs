/*
 * Coin store panel. Each enable rebuilds one PurchaseView per Database purchase and remembers the
 * watch-video row and the first cash tier row. Selecting a row updates the price, preview and
 * confirm image. A click plays a rewarded video, redeems earlier purchases, or starts an in-app
 * purchase behind a loading screen, and PURCHASE_OK credits the selected row's coins. The video
 * row shows only while INTRASERVICE reports a video ready, and selection falls back to the first
 * cash tier otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStore : UIButton {
	private PurchaseView selected;

	public GameObject Container;
	public GameObject PurchasePrefab;
	public Text Price;
	public Text PreviewText;
	public Image PreviewIcon;
	public Image Confirm;
	
	private PurchaseView watchVideoItem;
	private PurchaseView firstPurchase;

	protected override void Awake() {
		base.Awake();
		if (Price == null) {
			Debug.LogError("Price was not set in Editor.");
		}
		if (PreviewText == null) {
			Debug.LogError("PreviewText was not set in Editor.");
		}
		if (PreviewIcon == null) {
			Debug.LogError("PreviewIcon was not set in Editor.");
		}
		if (Confirm == null) {
			Debug.LogError("Confirm was not set in Editor.");
		}
		if (Container == null) {
			Debug.LogError("Container was not set in Editor.");
		}
		if (PurchasePrefab == null) {
			Debug.LogError("PurchasePrefab was not set in Editor.");
		}
		INTRASERVICE.DelegatePurchase += OnPurchaseCompleted;
		INTRASERVICE.DelegateAdvertise += OnVideoAdResult;
		Service<UIScene>.Instance.OnChanged += OnSceneChanged;
	}

	private void OnSceneChanged(UIScenes scene) {
		if (watchVideoItem != null) {
			watchVideoItem.gameObject.SetActive(INTRASERVICE.AdsVideo_IsReady());
		}
		if (!INTRASERVICE.AdsVideo_IsReady()) {
			// Leaves the hidden video row by selecting the first cash tier.
			if (firstPurchase != null && watchVideoItem.Switch.IsSelected) {
				firstPurchase.Switch.Select();
			}
		}
	}

	private void OnVideoAdResult(CTE.ADVERTISE_CODE code) {
		// Restores the volume that onClick set to 0, using the saved MuteValue, or 1 when unset.
		AudioListener.volume = PlayerPrefs.GetInt("MuteValue", 1);
		if (!INTRASERVICE.AdsVideo_IsReady()) {
			if (firstPurchase != null) {
				firstPurchase.Switch.Select();
			}
		}
		watchVideoItem.gameObject.SetActive(INTRASERVICE.AdsVideo_IsReady());
	}

	private void OnPurchaseCompleted(CTE.InAPP_CODE code, KEY.InAPP_ITEM item) {
		if (code == CTE.InAPP_CODE.PURCHASE_OK) {
			// Credits the coins of the currently selected row; the item argument is not read.
			Service<CoinsManager>.Instance.AddCoins(selected.Data.Coins);
			Service<CoinsManager>.Instance.Save();

			Service<UIPopup>.Instance.Icon.sprite = selected.Data.Icon;
			Service<UIPopup>.Instance.Title.text = selected.Data.Name;
			Service<UIPopup>.Instance.Message.text = string.Format("Purchase completed! Thank you!!");
			Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
		}
		// The loading screen closes for every result, including failures.
		Service<UILoading>.Instance.Dismiss();
	}

	protected override void onClick() {
		if (selected.Data.Id == "watchvideo") {
			Service<UILoading>.Instance.Icon.sprite = selected.Data.Icon;
			Service<UIPopup>.Instance.Icon.sprite = selected.Data.Icon;
			AudioListener.volume = 0;
			INTRASERVICE.AdsVideo_Play(0);
		} else if (selected.Data.Id == "restorepurchases") {
			INTRASERVICE.InApp_Redeem();
		} else if (!INTRASERVICE.InApp_IsProcessing()) {
			INTRASERVICE.InApp_Purchase(selected.Data.ItemKey);
			Service<UILoading>.Instance.Icon.sprite = selected.Data.Icon;
			Service<UILoading>.Instance.Show();
		}
	}

	void OnEnable() {
		Price.color = Color.white;
		// The rows of an earlier opening go first; the first and last children of Container stay.
		Container.transform.Clear(1, 1);
		for (int i = 0; i < Service<Database>.Instance.Purchases.Count; i++) {
			PurchaseView view = Container.InstantiateInside<PurchaseView>(PurchasePrefab);
			// Second to last, before the kept last child, in Database order.
			view.transform.SetSiblingIndex(Container.transform.childCount - 2);
			view.Data = Service<Database>.Instance.Purchases[i];
			view.OnSelected += onItemChange;
			if (Service<Database>.Instance.Purchases[i].Id == "watchvideo") {
				watchVideoItem = view;
			} else if (Service<Database>.Instance.Purchases[i].ItemKey == KEY.InAPP_ITEM.buy_cash_tier_1) {
				firstPurchase = view;
			}
		}
	}

	void onItemChange(PurchaseView view) {
		// A positive price shows as currency and amount, e.g. "$" and 1.99 read "$ 1.99"; free
		// rows show Confirm instead.
		bool state = view.Data.Price > 0;
		if (state) {
			Price.text = string.Format("{0} {1}", view.Data.Currency, view.Data.Price);
		}
		Confirm.gameObject.SetActive(!state);
		Price.gameObject.SetActive(state);

		PreviewText.text = view.Data.Name;
		PreviewIcon.sprite = view.Data.Icon;

		// The video row overrides both, showing "Watch" as its price.
		if (view.Data.Id == "watchvideo") {
			Price.text = "Watch";
			Price.gameObject.SetActive(true);
			Confirm.gameObject.SetActive(false);
		}

		selected = view;
	}
}
