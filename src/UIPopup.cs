/*
 * A confirm dialog kept as a single service. Show picks the layout and raises the ToggleSimple
 * tween, and either button dismisses it before reporting the choice through OnConfirm. Callers
 * fill Icon, Title and Message before calling Show, and UIScene reads IsVisisble to refuse scene
 * changes while the dialog is up.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPopup : Service<UIPopup>
{
	public Action<bool> OnConfirm;

	public ToggleSimple ToggleSimple;

	/*
	 * Attributes
	 */

	public bool IsVisisble
	{
		get
		{
			return ToggleSimple.Tween.IsOn;
		}
	}

	/*
	 * Elements
	 */

	public Image Icon;

	public Text Title;
	public Text Message;

	public Button Yes;
	public Button No;

	/* 
	 * MonoBehaviour
	 */

	private void Awake()
	{
		if (ToggleSimple == null)
		{
			ToggleSimple = GetComponent<ToggleSimple>();
		}

		if (ToggleSimple == null)
		{
			Debug.LogError("ToggleSimple was not set in Editor.");
		}

		if (Icon == null)
		{
			Debug.LogError("Icon was not set in Editor.");
		}

		if (Title == null)
		{
			Debug.LogError("Title was not set in Editor.");
		}

		if (Message == null)
		{
			Debug.LogError("Message was not set in Editor.");
		}

		if (Yes == null)
		{
			Debug.LogError("Button was not set in Editor.");
		}

		if (No == null)
		{
			Debug.LogError("Button was not set in Editor.");
		}

		No.onClick.AddListener(no);
		Yes.onClick.AddListener(yes);
	}

	/* 
	 * Methods 
	 */

	public void Show(UIPopupType type = UIPopupType.Dialog)
	{
		switch (type)
		{
			case UIPopupType.Dialog:
				// Dialog hides No, so only Yes can close it and OnConfirm gets true; Response
				// shows both buttons.
				No.gameObject.SetActive(false);
				break;
			case UIPopupType.Response:
				No.gameObject.SetActive(true);
				break;
		}

		ToggleSimple.Tween.IsOn = true;
	}

	public void Dismiss()
	{
		ToggleSimple.Tween.IsOn = false;
	}

	private void yes()
	{
		// Dismiss runs before the callback, so a handler that calls Show again leaves the popup
		// open.
		Dismiss();

		if (OnConfirm != null)
		{
			OnConfirm(true);
		}
	}

	private void no()
	{
		Dismiss();

		if (OnConfirm != null)
		{
			OnConfirm(false);
		}
	}
}
