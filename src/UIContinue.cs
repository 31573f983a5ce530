/*
 * Runs the Continue screen: a countdown on entry and a coin-priced offer to resume play. Each
 * entry into the Continue scene restarts the begin coroutine, which shows the remaining seconds in
 * Counter and moves to Gameover when time runs out. The countdown stops early if the scene changes
 * or a popup is visible. onClick fills the shared popup with the price from Cost and subscribes
 * onConfirm. onConfirm unsubscribes itself, then sends the player to Gameplay after a successful
 * purchase and to Gameover otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls beheavour of
/// the action of activating the Restart.
/// </summary>

public class UIContinue : UIButton
{
    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public Sprite Icon;
    public Text Counter;
    public Text Cost;
    /// <summary>
    /// Seconds to count; every value from Countdown down to 0 is shown with a one-second wait after
    /// each, so Countdown 5 lasts about six seconds before Gameover.
    /// </summary>
    public int Countdown;

    //--------------------------------------------------------------------------
    // MONOBEHAVIOURS
    //--------------------------------------------------------------------------

    protected override void Awake()
    {
		base.Awake();

        if(Counter == null)
            Debug.LogError("Counter was not set in Editor.");

        if(Cost == null)
            Debug.LogError("Cost was not set in Editor.");

        if(Service<UIScene>.Instance == null)
            Debug.LogError("UIScene was not set in Scene.");

        Service<UIScene>.Instance.OnChanged += onChanged;
    }

    //--------------------------------------------------------------------------
    // OVERRIDES
    //--------------------------------------------------------------------------

    protected override void onClick()
    {
        Service<UIPopup>.Instance.Icon.sprite = Icon;
        Service<UIPopup>.Instance.Title.text = "Continue";
        // Cost.text must parse as an integer, and the same text is the amount charged in
        // onConfirm; a cost of exactly 1 drops the plural s.
        Service<UIPopup>.Instance.Message.text = string.Format(
            "Wanna continue for <color=#FFD000>{0}</color> coin{1}?",
            Cost.text,
            int.Parse(Cost.text) == 1 ? string.Empty : "s");
        // Removed again at the start of onConfirm once the popup answers.
        Service<UIPopup>.Instance.OnConfirm += onConfirm;
        Service<UIPopup>.Instance.Show(UIPopupType.Response);
    }

    //--------------------------------------------------------------------------
    // PRIVATE
    //--------------------------------------------------------------------------

    private IEnumerator begin()
    {
        int time = Countdown;
        
        while(time >= 0)
        {
            Counter.text = time.ToString();
            yield return new WaitForSeconds(1f);
            time--;

            // Checked after each wait, so leaving the scene or opening a popup, such as this
            // button's own offer, ends the countdown without reaching Gameover.
            if(Service<UIScene>.Instance.Scene != UIScenes.Continue || Service<UIPopup>.Instance.IsVisisble)
                yield break;
        }

        Service<UIScene>.Instance.Scene = UIScenes.Gameover;
    }

    //--------------------------------------------------------------------------
    // CALLBACKS
    //--------------------------------------------------------------------------

    private void onChanged(UIScenes scene)
    {
        if(scene != UIScenes.Continue)
            return;

        // A new countdown starts on every entry into Continue, and an older one still waiting is
        // stopped.
        StopAllCoroutines();
        StartCoroutine(begin());
    }

    private void onConfirm(bool state)
    {
        Service<UIPopup>.Instance.OnConfirm -= onConfirm;

        if(state)
        {
            // BuyItem receives the same parsed price the message showed.
            bool bought = Service<CoinsManager>.Instance.BuyItem(int.Parse(Cost.text));

            if(bought)
            {
                // ANALYTICS >>>>>>>>> COUNTING - SITE CLICKS #6: CONTINUING PLAY STORE CLICKS
                INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.StoreContinue, 1);
                INTRASERVICE.Analytics_TriggerPool(ANA.PPref.StoreContinue);
                INTRASERVICE.Analytics_TriggerSendPool();

                Service<UIScene>.Instance.Scene = UIScenes.Gameplay;
            }
            else
            {
                // The scene changes to Gameover first and the insufficient-coins dialog is shown
                // after it.
                Service<UIScene>.Instance.Scene = UIScenes.Gameover;
                Service<UIPopup>.Instance.Icon.sprite = Icon;
                Service<UIPopup>.Instance.Title.text = "Continue";
                Service<UIPopup>.Instance.Message.text = "You don't have enough coins! :(";
                Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
            }
        }
        else
        {
            Service<UIScene>.Instance.Scene = UIScenes.Gameover;
        }
    }
}
