using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shares the recorded gameplay video; disabled until a recording is ready and after an upload.
/// </summary>
public class UIShareVideo : UIButton
{
    /* 
	 * Attributes
	 */ 

    private Color iconOriginalColor;

	public Image Icon;

    /* 
	 * MonoBehaviour
	 */ 

    protected override void Awake()
    {
        base.Awake();

        // check if the icon is null
		if (Icon == null)
		{
			Debug.LogError("Icon was not set in Editor.");
		}

		iconOriginalColor = Icon.color;

		// Any upload, including one from the reward button, disables this button until it is
		// enabled again.
		INTRASERVICE.Everyplay_OnUploaded += disableButton;
    }

    private void OnEnable()
    {
        // Readiness is checked again each time the button is shown.
        setButton(INTRASERVICE.Everyplay_IsReady());
    }

    private void OnDestroy()
    {
        // The upload event outlives the button, so it must not keep calling a destroyed one.
        INTRASERVICE.Everyplay_OnUploaded -= disableButton;
    }

    /* 
	 * Services
	 */ 
      
    protected override void onClick() 
    {
      	INTRASERVICE.Analytics_TriggerValueAdd(ANA.PPref.ShareVideo);
		if (INTRASERVICE.Everyplay_IsReady())
		{
	    	INTRASERVICE.Everyplay_Share();
	    }
    }

    /* 
     * Helpers
     */

    private void disableButton()
    {
        setButton(false);
    }

    private void setButton(bool state)
    {
		Icon.color = (state) ? iconOriginalColor : iconOriginalColor.ToAlpha(0.5f);
        button.interactable = state;
    }
}
