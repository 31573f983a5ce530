/*
 * Plays Vungle rewarded video and reports the outcome to a static callback. Init attaches three
 * event handlers and starts Vungle with per-platform app IDs. Play requests an incentivized ad.
 * When it ends, onAdFinishedEvent reports reward OK for a completed view and abort otherwise.
 */
using UnityEngine;
using System.Collections.Generic;


public class ServiceVungle : Service<ServiceVungle> {

    // Delegate Setup
    //===============
    static INTRASERVICE.MyCallBack_Advertise delegateFunction;

    /// <summary>
    /// Set only by Init; IsVideoReady returns false until then.
    /// </summary>
    private bool vungle_first_init = false;



    public void Init(INTRASERVICE.MyCallBack_Advertise _delegateFunction, string VungleApID_Androide, string VungleApID_IOs, string VungleApID_WP8) {

        // Delegate Init
        //==============
        delegateFunction = _delegateFunction;

        // Handlers are attached before Vungle.init, so events raised from initialization onward
        // reach them.
        Vungle.onAdStartedEvent += onAdStartedEvent;
        Vungle.onAdFinishedEvent += onAdFinishedEvent;
        Vungle.adPlayableEvent += adPlayableEvent;
        Vungle.init (VungleApID_Androide, VungleApID_IOs, VungleApID_WP8);
        Debug.Log ("* * * (Ads VUNGLE) Init ... ");
        vungle_first_init = true;
    }



    public bool IsVideoReady() {
        if (vungle_first_init == false) {
            return false;
        }
        return Vungle.isAdvertAvailable ();
    }


    public void Play() {
        var options = new Dictionary<string, object>();
        // Requests the incentivized (rewarded) ad mode, the one whose finish triggers the reward
        // callback.
        options["incentivized"] = true;

        Vungle.playAdWithOptions(options);
    }

    private static void onAdStartedEvent() {
        Debug.Log ("* * * (Ads VUNGLE) onAdStartedEvent");
    }
    
    private void onAdFinishedEvent(AdFinishedEventArgs arg) {
        Debug.Log("* * * (Ads VUNGLE) onAdFinishedEvent. watched: " + arg.TimeWatched + ", length: " + arg.TotalDuration + ", isCompletedView: " + arg.IsCompletedView);
        // A partial view, such as 5 seconds watched of a 30-second ad, reports VIDEO_REWARD_ABORT.
        if (arg.IsCompletedView == true) {
            delegateFunction (CTE.ADVERTISE_CODE.VIDEO_REWARD_OK, CTE.ADVERTISE_SERVICE.VUNGLE);
        } else {
            delegateFunction (CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT, CTE.ADVERTISE_SERVICE.VUNGLE);
        }
    }

    private static void adPlayableEvent(bool playable) {
        Debug.Log("* * * (Ads VUNGLE) adPlayableEvent: " + playable);
    }
}
