/*
 * Base for a skin shop panel: each enable rebuilds one CollectableView per Database collectable,
 * and subclasses decide in onItemChange what a selection does. popup offers an unbought item for
 * its cost and buys it on confirm through CoinsManager.BuyItem, or equips an owned one. Awake
 * wires OnBought to equip, so buying also equips.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class UISkins : UIButton {
	protected CollectableView selected;
	
	public GameObject Container;
	public GameObject CollectablePrefab;
	public Action<Data> OnBought;

	public string SelectedMessage = "This item is already active.";

	protected override void Awake() {
		base.Awake();
		if (Container == null) {
			Debug.LogError("Container was not set in Editor.");
		}
		if (CollectablePrefab == null) {
			Debug.LogError("CollectablePrefab was not set in Editor.");
		}
		OnBought += equip;
	}

	// The chosen skin becomes the one worn; each row whose check mark changes is redrawn.
	private void equip(Data data) {
		foreach (CollectableData collectable in Service<Database>.Instance.Collectables) {
			if (collectable.IsEquipped != (collectable == data)) {
				collectable.IsEquipped = collectable == data;
				collectable.Changed();
			}
		}
	}

	private void OnEnable () {
		// The cards of an earlier opening go first; the first and last children of Container stay.
		Container.transform.Clear(1, 1);
		for (int i = 0; i < Service<Database>.Instance.Collectables.Count; i++) {
			CollectableView view = Container.InstantiateInside<CollectableView>(CollectablePrefab);
			// Places each new card second to last, before the kept last child; with a header, two
			// cards and a footer, the third card goes to index 3.
			view.transform.SetSiblingIndex(Container.transform.childCount - 2);
			view.Data = Service<Database>.Instance.Collectables[i];
			view.OnSelected += onItemChange;
		}
	}
	
	protected abstract void onItemChange(CollectableView view);

	protected void popup(CollectableView view) {
		Service<UIPopup>.Instance.Icon.sprite = view.Data.Icon;
		Service<UIPopup>.Instance.Title.text = view.Data.Name;
		if (!view.Data.IsBought) {
			Service<UIPopup>.Instance.Message.text = string.Format(view.Data.Description + "\n\nWanna buy this for <color=#FFD000>{0}</color> coin{1}?", view.Data.Cost, view.Data.Cost == 1 ? string.Empty : "s");
			// onConfirm unhooks itself, so each answer is handled once.
			Service<UIPopup>.Instance.OnConfirm += onConfirm;
			Service<UIPopup>.Instance.Show(UIPopupType.Response);
		} else {
			if (OnBought != null) {
				// Passes selected.Data rather than view.Data, so selected must be set before popup
				// runs.
				OnBought(selected.Data);
			}
			Service<UIPopup>.Instance.Message.text = string.Format("{0}\n\n{1}", view.Data.Description, string.IsNullOrEmpty(view.Data.SelectedMessage) ? SelectedMessage : view.Data.SelectedMessage);
			Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
		}
	}

	/// <summary>
	/// A declined answer only unhooks the handler.
	/// </summary>
	protected virtual void onConfirm(bool state) {
		Service<UIPopup>.Instance.OnConfirm -= onConfirm;
		if (state) {
			// BuyItem deducts and saves only when the balance covers Cost; otherwise nothing is
			// bought and a not-enough-coins dialog is shown.
			if (Service<CoinsManager>.Instance.BuyItem(selected.Data.Cost)) {
				selected.Data.IsBought = true;
				selected.Data.Changed();
				if (OnBought != null) {
					OnBought(selected.Data);
				}
			} else {
				Service<UIPopup>.Instance.Icon.sprite = selected.Data.Icon;
				Service<UIPopup>.Instance.Title.text = selected.Data.Name;
				Service<UIPopup>.Instance.Message.text = string.Format("{0}\n\nYou don't have enough coins! :(", selected.Data.Description);
				Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
			}
		}
	}
}
