/*
 * Skin store panel. On each item change it shows the item's name and icon plus one of three
 * controls: the price, a confirm button or a check mark. A click on any item except the active one
 * opens the base popup. Once the popup answers, the panel refreshes for the same item so that a
 * purchase updates the controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkinsFat : UISkins
{
	/* 
	 * Attributes
	 */

	public Text Price;

	public Text PreviewText;
	public Image PreviewIcon;

	public Image Confirm;
	public Image Check;

	/* 
	 * MonoBehaviour
	 */

	protected override void Awake()
	{
		base.Awake();

		if (Price == null)
		{
			Debug.LogError("Price was not set in Editor.");
		}

		if (PreviewText == null)
		{
			Debug.LogError("PreviewText was not set in Editor.");
		}

		if (PreviewIcon == null)
		{
			Debug.LogError("PreviewIcon was not set in Editor.");
		}

		if (Confirm == null)
		{
			Debug.LogError("Confirm was not set in Editor.");
		}

		if (Check == null)
		{
			Debug.LogError("Check was not set in Editor.");
		}
	}

	/*
	 * Services
	 */

	protected override void onClick()
	{
		// Bought but not selectable counts as active, and clicking an active item opens no popup.
		bool active = selected.Data.IsBought && !selected.Data.IsSelectable;
		
		if (!active)
		{
			popup(selected);
		}
	}

	protected override void onConfirm(bool state)
	{
		base.onConfirm(state);

		onItemChange(selected);
	}

	protected override void onItemChange(CollectableView view)
	{
		selected = view;

		// Cost 50 and not bought shows Price; bought and selectable shows Confirm; bought and not
		// selectable shows Check. Cost 0 and not bought also shows Confirm.
		bool isPurchasable = view.Data.Cost > 0 && !view.Data.IsBought;
		bool isActiveSelectable = view.Data.IsBought && !selected.Data.IsSelectable;

		// set the price button label
		if (isPurchasable)
		{
			// Price text is set only for purchasable items; otherwise the hidden label keeps its
			// last value.
			Price.text = view.Data.Cost.ToString("0");
		}

		// activate the relative button
		Price.gameObject.SetActive(isPurchasable && !isActiveSelectable);
		Confirm.gameObject.SetActive(!isPurchasable && !isActiveSelectable);
		Check.gameObject.SetActive(isActiveSelectable);

		// preview skin
		PreviewText.text = view.Data.Name;
		PreviewIcon.sprite = view.Data.Icon;
	}
}
