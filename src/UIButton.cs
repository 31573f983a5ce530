/*
 * Base for buttons: Awake finds a Button on the same object if none is set. Each click then runs
 * the subclass's onClick, followed by OnClick with this.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIButton : MonoBehaviour {
	[SerializeField]
	protected Button button;
	public Action<UIButton> OnClick;

	protected virtual void Awake () {
		if (button == null) {
			button = this.GetComponent<Button>();
		}
		if (button != null) {
			button.onClick.AddListener(onClick);
			button.onClick.AddListener(onAction);
		} else {
			Debug.LogError("Button was not set in Editor.");
		}
	}

	protected abstract void onClick();

	private void onAction() {
		if (OnClick != null) {
			OnClick(this);
		}
	}
}
