using UnityEngine;
using UnityEngine.Advertisements;


//
//        U N I T Y   A d s
//        Skip Untill section:  http://unity3d.com/learn/tutorials/modules/level-emails/advanced-game-revenue/intro-to-unity-ads
//




public class ServiceUnityAds : Service<ServiceUnityAds> {

    // Delegate Setup
    //===============
    static INTRASERVICE.MyCallBack_Advertise delegateFunction;

    string UnityAds_Key = string.Empty;

    
    public void Init(INTRASERVICE.MyCallBack_Advertise _delegateFunction, string _UnityAds_Key) {

        // Delegate Init
        //==============
        delegateFunction = _delegateFunction;

        // Stored key is passed straight to Initialize; an empty key is not checked here.
        UnityAds_Key       = _UnityAds_Key;

        if (Advertisement.isSupported) {            // If the platform is supported:
            // Must stay false in a released build, or rewarded plays are served as test ads.
            bool testMode = false;
            Advertisement.Initialize (UnityAds_Key, testMode);
            if (testMode) {
                Debug.LogError("# # # (Ads UnityAds) ITS SET TO ''''TEST MODE'''' #######################");
                Debug.Log ("# # # (Ads UnityAds) ITS SET TO ''''TEST MODE'''' #######################");
                Debug.Log ("# # # (Ads UnityAds) ITS SET TO ''''TEST MODE'''' #######################");
            } else {
                Debug.Log ("* * * (Ads UnityAds) Its set to PUBLISH Mode '''OK''' ");
            }
            Debug.Log ("* * * (Ads UnityAds) Trying to Initialize: ...");
        } else {
            Debug.LogError("# # # (Ads UnityAds) Platform not supported");  // Platform not supported ... ok!
        }
    }


    public bool IsVideoReady() {
        if (Advertisement.isSupported) {                        // Ensure that the platform supports the advertising, sigh.
            return Advertisement.IsReady ();
        } else {
            return false;
        }
    }
    
    
    public void Play () {
        // Guard keeps Show from being called when nothing is ready, so no callback and no start
        // message happen in that case.
        if (!Advertisement.isSupported || !Advertisement.IsReady ()) {
            return;
        }
        // A null placement makes Show use the default placement.
        string myPlacementID = null;    // Use a specific zone like in (myPlacementID = "rewardedVideoZone"); ... otherwise ... use default
        
        ShowOptions showOptions = new ShowOptions();
        showOptions.resultCallback = CallBack;
        
        Debug.Log ("* * * (Ads UnityAds) Show Video");
        
        // Sent before Show so the receiver knows a video started before the result callback can
        // arrive.
        base.SendMessage ("INTRASERVICE_VideoAds_Receiver", "UnityAds_START"); // Signal other party that 'UnityAds' started
        
        Advertisement.Show (myPlacementID, showOptions);
    }

    
    private void CallBack(ShowResult result) {          // Implement a function to be called when the ad has finished:
        Debug.Log ("* * * (Ads UnityAds) CALLBACK Video ...");
        
        // Skipped and Failed both report an abort, so only Finished grants a reward; any other
        // result reports nothing.
        switch (result) {                               // Check the ShowResult passed as an argument to the callback handler to find out what happened:
                
            case ShowResult.Finished:                   // User FINISHED to view the clip ... Full Reward DAMN ;)
                Debug.Log ("* * * (Ads UnityAds) User FINISHED to view clip: OK");
                delegateFunction (CTE.ADVERTISE_CODE.VIDEO_REWARD_OK, CTE.ADVERTISE_SERVICE.UNITYADS);
                break;
                
            case ShowResult.Skipped:                    // User SKIPPED view of clip ... Beware of the reward ... hah ;)
                Debug.LogError("# # # (Ads UnityAds) ERRO: User SKIPPED to view clip");
                delegateFunction (CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT, CTE.ADVERTISE_SERVICE.UNITYADS);
                break;
                
            case ShowResult.Failed:                     // User FAILED to view clip ... No reward
                Debug.LogError("# # # (Ads UnityAds) ERRO: User FAILED to view clip");
                delegateFunction (CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT, CTE.ADVERTISE_SERVICE.UNITYADS);
                break;
        }
    }
}
