/*
 * A reward button: whenever a Gameover follows a Gameplay, it draws a weighted-random entry from
 * the Database reward list and shows its message, and a click claims that reward. Free and Rating
 * add coins at once, ShareVideo waits for the Everyplay upload callback, and SharePhoto waits for
 * the UIPhoto result callback. After a click the button is dimmed and disabled until the next
 * Gameplay-to-Gameover pass rolls again. selectedIndex is shared by the click and the deferred
 * callbacks, so it decides which reward they pay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReward : UIButton
{
    /* 
	 * Attributes
	 */

    private Color messageOriginalColor;
    private Color iconOriginalColor;

    public Text Message;
    public Image Icon;

    /// <summary>
    /// Sum of all reward weights; getRandomIndex draws a float in the range 0 to weightTotal.
    /// </summary>
    private float weightTotal;
    /// <summary>
    /// Index into the Database rewards for the current roll; it is 0 until the first roll.
    /// </summary>
    private int selectedIndex;

    /// <summary>
    /// Set on entering Gameplay and cleared by the next Gameover, so only one roll happens per
    /// game.
    /// </summary>
    private bool canReactivate;

    /* 
	 * MonoBehaviour
	 */

    protected override void Awake()
    {
        base.Awake();

        if (Message == null)
        {
            Message = GetComponent<Text>();
        }

        if (Message == null)
        {
            Debug.LogError("Message was not set in Editor.");
        }

        if (Icon == null)
        {
            Debug.LogError("Icon was not set in Editor.");
        }

        if (Service<UIScene>.Instance == null)
        {
            Debug.LogError("UIScene was not set in Scene.");
        }

        Service<UIScene>.Instance.OnChanged += onChanged;

        // Colors are captured before any dimming so that onChanged can restore them.
        iconOriginalColor = Icon.color;
        messageOriginalColor = Message.color;

		// The total is computed once here, so it reflects the reward list as it stands at Awake.
		for (int i = 0; i < Service<Database>.Instance.Rewards.Count; ++i)
		{
			weightTotal += Service<Database>.Instance.Rewards[i].Weight;
		}
    }

    private void OnDestroy()
    {
        // A share still waiting for its upload must not reach a destroyed button.
        INTRASERVICE.Everyplay_OnUploaded -= OnEveryplayUploaded;
    }

    /* 
     * Services 
     */

    protected override void onClick()
    {
        switch (Service<Database>.Instance.Rewards[selectedIndex].Type)
        {
            case RewardType.ShareVideo:
                INTRASERVICE.Everyplay_Share();
                // Coins are granted only when the upload callback fires, which also unsubscribes; one
                // left by a share that never uploaded is replaced, not doubled.
                INTRASERVICE.Everyplay_OnUploaded -= OnEveryplayUploaded;
                INTRASERVICE.Everyplay_OnUploaded += OnEveryplayUploaded;
                break;

            case RewardType.VideoAd:
                AudioListener.volume = 0;
				// In this branch only the popup icon is set and the ad is played; no coins are
				// added here.
				Service<UIPopup>.Instance.Icon.sprite = Icon.sprite;
				INTRASERVICE.AdsVideo_Play(0);
                break;

            case RewardType.SharePhoto:
                // Coins come from onPhotoShared once the photo is captured; the Photos scene
                // drives the capture. One left by a visit without a capture is replaced, not
                // doubled.
                Service<UIPhoto>.Instance.OnResult -= onPhotoShared;
                Service<UIPhoto>.Instance.OnResult += onPhotoShared;
                Service<UIScene>.Instance.Scene = UIScenes.Photos;
				break;

            case RewardType.Free:
                // Free and Rating add coins at once and show a Dialog popup, which has only the
                // Yes button.
                Service<CoinsManager>.Instance.AddCoins(Service<Database>.Instance.Rewards[selectedIndex].Coins);

				Service<UIPopup>.Instance.Icon.sprite = Icon.sprite;
				Service<UIPopup>.Instance.Title.text = "Free Coins!";
                Service<UIPopup>.Instance.Message.text = string.Format("Here's your free <color=#FFD000>{0}</color> coins! Have fun!", Service<Database>.Instance.Rewards[selectedIndex].Coins);

                Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
                break;

            case RewardType.Rating:
                INTRASERVICE.Ajax_GoToRateLink();
                Service<CoinsManager>.Instance.AddCoins(Service<Database>.Instance.Rewards[selectedIndex].Coins);

				Service<UIPopup>.Instance.Icon.sprite = Icon.sprite;
				Service<UIPopup>.Instance.Title.text = "Thanks for rating!";
                Service<UIPopup>.Instance.Message.text = string.Format("Here's your free <color=#FFD000>{0}</color> coins! Have fun!", Service<Database>.Instance.Rewards[selectedIndex].Coins);

                Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
                break;
        }

        // Save runs after each click, including the ShareVideo and SharePhoto types whose coins
        // are added later.
        Service<CoinsManager>.Instance.Save();

        // Half alpha and no interaction mark the roll as claimed until onChanged enables the
        // button again.
        Message.color = messageOriginalColor.ToAlpha(0.5f);
        Icon.color = iconOriginalColor.ToAlpha(0.5f);
        button.interactable = false;
    }

    /*
     * Callbacks
     */

    private void OnEveryplayUploaded()
    {
        INTRASERVICE.Everyplay_OnUploaded -= OnEveryplayUploaded;

        // Pays the reward at selectedIndex when the upload arrives; if a new roll happened after
        // the share, the newer reward is paid.
        Service<CoinsManager>.Instance.AddCoins(Service<Database>.Instance.Rewards[selectedIndex].Coins);

		Service<UIPopup>.Instance.Icon.sprite = Icon.sprite;
		Service<UIPopup>.Instance.Title.text = "Thanks for sharing!";
        Service<UIPopup>.Instance.Message.text = string.Format("Here's your free <color=#FFD000>{0}</color> coins! Have fun!", Service<Database>.Instance.Rewards[selectedIndex].Coins);

        Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
    }

    /// <summary>
    /// The texture is ignored; only the capture event triggers the payout.
    /// </summary>
    private void onPhotoShared(Texture2D photo)
    {
        Service<UIPhoto>.Instance.OnResult -= onPhotoShared;

        Service<CoinsManager>.Instance.AddCoins(Service<Database>.Instance.Rewards[selectedIndex].Coins);

		Service<UIPopup>.Instance.Icon.sprite = Icon.sprite;
        Service<UIPopup>.Instance.Title.text = "Thanks for sharing!";
        Service<UIPopup>.Instance.Message.text = string.Format("Here's your free <color=#FFD000>{0}</color> coins! Have fun!", Service<Database>.Instance.Rewards[selectedIndex].Coins);

        Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
    }

    private void onChanged(UIScenes scene)
    {
        // Gameplay arms a roll and the next Gameover uses it. Gameplay then Gameover rolls, while
        // Gameover then Store then Gameover does not.
        if (scene == UIScenes.Gameplay)
        {
            canReactivate = true;
        }

        if (scene != UIScenes.Gameover || !canReactivate)
        {
            return;
        }

        canReactivate = false;

        Message.color = messageOriginalColor;
        Icon.color = iconOriginalColor;
        button.interactable = true;

        bool isSwitchSuccessful = false;
        // Redraws until the reward can be used: VideoAd needs an ad ready and ShareVideo needs
        // Everyplay ready. The list must hold a reward that passes these checks, or this loop does
        // not finish.
        while (!isSwitchSuccessful)
        {
            selectedIndex = getRandomIndex();

            if (Service<Database>.Instance.Rewards[selectedIndex].Type == RewardType.VideoAd && !INTRASERVICE.AdsVideo_IsReady())
            {
                continue;
            }

            if (Service<Database>.Instance.Rewards[selectedIndex].Type == RewardType.ShareVideo && !INTRASERVICE.Everyplay_IsReady())
            {
                continue;
            }

            isSwitchSuccessful = true;
        }

        // The button shows the text of the chosen reward.
        Message.text = Service<Database>.Instance.Rewards[selectedIndex].Message;
    }

    /// <summary>
    /// Walks the cumulative weight ranges and returns the first one holding the draw. With weights
    /// 1 and 3 the total is 4, and a draw of 2.5 misses 0 to 1, falls in 1 to 4, and returns 1. A
    /// draw exactly on a boundary, such as 1.0, goes to the earlier entry.
    /// </summary>
    private int getRandomIndex()
    {
        int i = 0;

    	float random = Random.Range(0, weightTotal);

        float rangeMin = 0;
        float rangeMax = 0;

        for (; i < Service<Database>.Instance.Rewards.Count; ++i)
        {
            rangeMax += Service<Database>.Instance.Rewards[i].Weight;

            if (random >= rangeMin && random <= rangeMax)
            {
                break;
            }

            // rangeMin trails rangeMax by one entry, so together they bound the slice of the
            // current entry.
            rangeMin += Service<Database>.Instance.Rewards[i].Weight;
        }

        return i;
    }
}
