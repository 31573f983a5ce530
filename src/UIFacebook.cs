/*
 * Displays a friend's picture and score supplied by the ScoreManager service. Awake uses
 * components on this object for any unset references and subscribes UpdateValue to
 * OnNextFriendUpdate. Start shows the current friend once. UpdateValue reloads the picture and
 * writes the score when it changed. It then shows or hides the container and the score text
 * together, based on whether the user is valid.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls beheavour of
/// the informations of the friend that has
/// the highest score after the player.
/// </summary>

public class UIFacebook : MonoBehaviour
{
    [SerializeField] protected Text nextFriendScoreText;
    [SerializeField] protected RawImageLoader nextFriendPicture;
    [SerializeField] protected GameObject nextFriendContainer;

    //--------------------------------------------------------------------------
    // MONOBEHAVIOUR
    //--------------------------------------------------------------------------

    private void Awake()
    {
        if(nextFriendScoreText == null)
            nextFriendScoreText = GetComponent<Text>();

        if(nextFriendPicture == null)
            nextFriendPicture = GetComponent<RawImageLoader>();

        if(nextFriendContainer == null)
            nextFriendContainer = gameObject;

        if(nextFriendScoreText == null || nextFriendPicture == null || nextFriendContainer == null)
            Debug.LogError("Some objects were not set in Editor.");

        Service<ScoreManager>.Instance.OnNextFriendUpdate += UpdateValue;
    }

    private void Start()
    {
        UpdateValue(Service<ScoreManager>.Instance.GetCurrentFriend());
    }

    //--------------------------------------------------------------------------
    // CALLBACKS
    //--------------------------------------------------------------------------

	public void UpdateValue(CTE.FACEBOOK_USER user)
	{
		// The previous picture is cleared first, since Load does nothing while one is set.
		bool hasPicture = !string.IsNullOrEmpty( user.PictureURL );
		bool isValid = user.IsValid;
		
		nextFriendPicture.Unload();
		// An empty or missing URL leaves the picture unloaded after the clear above.
		if (hasPicture)
			nextFriendPicture.Load( user.PictureURL );
		
		if (nextFriendScoreText.text != user.Score.ToString())
			nextFriendScoreText.text = user.Score.ToString();
		
		// The score text is toggled only together with the container, so it follows the
		// container's state.
		if (nextFriendContainer.activeSelf != isValid)
		{
			nextFriendContainer.SetActive( isValid );
			nextFriendScoreText.gameObject.SetActive( isValid );
		}
	}
}
