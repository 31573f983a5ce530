/*
 * Button that offers a Facebook login through the shared popup and, when IsAutomatic is set, also
 * advances the game afterward. onClick shows the offer only if the user is neither logged in nor
 * refused forever; in automatic mode, only before the first advance. A confirmed offer shows the
 * loading screen and starts login. The finished and cancelled events both go to
 * onConnectionFinished, which dismisses loading, updates the icon and calls play. play moves to
 * Tutorial the first time and to Gameplay afterward, and does nothing unless IsAutomatic is set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls beheavour of
/// the action of connecting to Facebook.
/// </summary>

public class UIFacebookConnect : UIButton
{
    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public Image IconImage;
    public Sprite IconSprite;
    public string Title = "Facebook Login";
    public string Message = "Blow away with your pals and colleagues right now!";
    public bool IsAutomatic = false;

    //--------------------------------------------------------------------------
    // MEMBERS
    //--------------------------------------------------------------------------

    private float alphaOriginal = 0;
    /// <summary>
    /// Becomes true once play first sends the player to Tutorial; it belongs to this instance and
    /// is not saved.
    /// </summary>
    private bool isFirst = false;

    //--------------------------------------------------------------------------
    // MONOBEHAVIOURS
    //--------------------------------------------------------------------------

    private void OnEnable()
    {
        // Refreshed on each enable because onConnectionFinished skips the icon update while the
        // button is inactive.
        updateIcon();
    }

    protected override void Awake()
    {
        base.Awake();

        if(IconImage == null && IconSprite == null)
            Debug.LogError("Icon was not set in Editor.");

        if(IconImage != null)
            alphaOriginal = IconImage.color.a;
    }

    //--------------------------------------------------------------------------
    // OVERRIDES
    //--------------------------------------------------------------------------

    protected override void onClick()
    {
        if( (!IsAutomatic || !isFirst) && !INTRASERVICE.Facebook_IsLogged() && !INTRASERVICE.Facebook_RefusedLoginForever() )
        {
            // IconImage's sprite takes precedence over IconSprite.
            Service<UIPopup>.Instance.Icon.sprite = IconImage != null ? IconImage.sprite : IconSprite;
            Service<UIPopup>.Instance.Title.text = Title;
            Service<UIPopup>.Instance.Message.text = Message;
            Service<UIPopup>.Instance.OnConfirm += onConfirm;
            Service<UIPopup>.Instance.Show(UIPopupType.Response);
        }
        else
        {
            play();
        }
    }

    //--------------------------------------------------------------------------
    // CALLBACKS
    //--------------------------------------------------------------------------

    private void onConfirm(bool state)
    {
        Service<UIPopup>.Instance.OnConfirm -= onConfirm;

        if(state)
        {
            Service<UILoading>.Instance.Icon.sprite = IconImage != null ? IconImage.sprite : IconSprite;
            Service<UILoading>.Instance.Show();

            INTRASERVICE.Facebook_OnConnectionFinished += onConnectionFinished;
			// Cancellation uses the same handler, so loading is dismissed and play still runs.
			INTRASERVICE.Facebook_OnConnectionCancelled += onConnectionFinished;
            INTRASERVICE.Facebook_Login();
        }
        else
        {
            play();
        }
    }

    //--------------------------------------------------------------------------
    // PRIVATE
    //--------------------------------------------------------------------------

    private void play()
    {
        if(!IsAutomatic)
            return;

        if(!isFirst)
        {
            Service<UIScene>.Instance.Scene = UIScenes.Tutorial;
            isFirst = true;
        }
        else
        {
            Service<UIScene>.Instance.Scene = UIScenes.Gameplay;
        }
    }

    private void onConnectionFinished()
    {
        // Both handlers are removed whichever event fires first, so the other event does not call
        // this again for the same attempt.
        INTRASERVICE.Facebook_OnConnectionFinished -= onConnectionFinished;
        INTRASERVICE.Facebook_OnConnectionCancelled -= onConnectionFinished;

        Debug.Log(">>> (Facebook) recebido UIFacbokConnect 'qq'");

        // The loading screen goes either way; if the button is inactive, play does not advance.
        Service<UILoading>.Instance.Dismiss();

        if(!gameObject.activeSelf)
            return;

        updateIcon();
        play();
    }

    //--------------------------------------------------------------------------
    // PRIVATE
    //--------------------------------------------------------------------------

    private void updateIcon()
    {
        if(IconImage == null)
            return;

        Color color = IconImage.color;
        // Logged-in state is shown by halving the alpha; e.g. an original alpha of 1.0 becomes
        // 0.5.
        color.a = INTRASERVICE.Facebook_IsLogged() ? alphaOriginal * 0.5f : alphaOriginal;
        IconImage.color = color;
    }
}
