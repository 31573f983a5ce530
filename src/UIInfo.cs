/*
 * Button that opens the shared popup as a plain dialog with a credits message, the configured icon
 * and the title.
 */
using UnityEngine;

/// <summary>
/// This script controls beheavour of
/// the action of openning the Information.
/// </summary>

public class UIInfo : UIButton
{
    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public Sprite Icon;
    public string Title = "About the crew";
    /// <summary>
    /// Rich-text credits: names in white separated by red bars. Being private and not serialized,
    /// it cannot be edited in the Inspector, unlike Title.
    /// </summary>
    private string Message = "<color=#FFFFFF>Alex Morgan</color> backend, code <color=#FF0000>|</color> <color=#FFFFFF>Sam Carter</color> game design, code <color=#FF0000>|</color> <color=#FFFFFF>Jordan Blake</color> art, code <color=#FF0000>|</color><color=#FFFFFF> Casey Lane</color> art <color=#FF0000>|</color><color=#FFFFFF> Robin Hale</color> music, SFX";

    //--------------------------------------------------------------------------
    // OVERRIDES
    //--------------------------------------------------------------------------

    protected override void onClick()
    {
        Service<UIPopup>.Instance.Icon.sprite = Icon;
        Service<UIPopup>.Instance.Title.text = Title;
        Service<UIPopup>.Instance.Message.text = Message;
        // Dialog type with no OnConfirm subscription, so nothing here runs when it closes.
        Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
    }
}
