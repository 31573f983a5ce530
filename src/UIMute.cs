/*
 * Button that toggles all game audio through AudioListener.volume, shows the On or Off image and
 * saves the choice in PlayerPrefs under MuteValue.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls beheavour of
/// the action of mute sound.
/// </summary>

public class UIMute : UIButton
{
    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public Image On;
    public Image Off;

    public bool IsOn { get; protected set; }

    //--------------------------------------------------------------------------
    // MONOBEHAVIOURS
    //--------------------------------------------------------------------------

    protected override void Awake()
    {
		base.Awake();

        if(On == null)
            Debug.LogError("On was not set in Editor.");

        if(Off == null)
            Debug.LogError("Off was not set in Editor.");

        // A missing key counts as sound on; a stored 1 means on and any other value off.
        IsOn = PlayerPrefs.GetInt("MuteValue", 1) == 1;
        update();
    }

    protected override void onClick()
    {
        IsOn = !IsOn;
        update();
    }

    private void update()
    {
        AudioListener.volume = IsOn ? 1 : 0;
        // Volume is exactly 1 or 0 here, so the cast stores 1 or 0.
        PlayerPrefs.SetInt("MuteValue", (int)AudioListener.volume);

        On.enabled = IsOn;
        Off.enabled = !IsOn;
    }
}
