/*
 * Skin list that opens the popup each time the selection changes, except for the first selection
 * and a selection made to roll back. If the item is still not bought after the popup answers, it
 * sets backFromLast and reselects the previous item, so that reselection opens no popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkinsThin : UISkins
{
	/* 
	 * Attributes
	 */

	private CollectableView selectedLast;

	private bool backFromLast;



	private bool firstSelected = true;

	/* 
	 * MonoBehaviour
	 */

	private void Start()
	{
		Service<UIScene>.Instance.OnChanged += OnChangedScene;
	}

	private void OnChangedScene(UIScenes scene)
	{
		if (scene == UIScenes.Gameover)
		{
			// Gameover clears the rollback flag so that a leftover flag cannot suppress the next
			// popup.
			backFromLast = false;
		}
	}

	/*
	 * Services
	 */

	protected override void onClick()
	{
	}

	protected override void onItemChange(CollectableView view)
	{
		selectedLast = selected;
		selected = view;

		if (!backFromLast && !firstSelected)
		{
            popup(view);
		}

		firstSelected = false;
		backFromLast = false;
	}

	protected override void onConfirm(bool state)
	{
		base.onConfirm(state);

		if (!selected.Data.IsBought)
		{
			backFromLast = true;
			
			if (selectedLast != null)
			{
				selectedLast.Switch.Select();
			}
		}
	}
}
