/*
 * A static front MonoBehaviour that routes game calls to advertising, Game Center, Facebook, push,
 * in-app purchase, web counter, analytics, Everyplay, cash and ownership services, each reached
 * through Service<T>.Instance or ServiceRevMob.instance. GlobalInit starts most of these services.
 * The ad and purchase services report back through myCallBack_Advertise and myCallBack_InApp,
 * which add to persistent counters via ServiceAjax.PPrefIntAdd and relay to the static delegates
 * DelegateAdvertise and DelegatePurchase that game code subscribes to. AdsVideo_Play picks a video
 * network from a stored priority list and falls back in the fixed order UnityAds, StartApp,
 * Vungle. A static debounce timer blocks repeat plays for two seconds and counts down only in
 * Update, so a live instance of this component is needed. Store details for each purchasable item
 * are cached in a static dictionary when the purchase service reports INFO_RECEIVED.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Almost all members are static, so callers never need a reference to the component; only Awake
/// and Update depend on an instance being present in the scene.
/// </summary>
public class INTRASERVICE : MonoBehaviour
{
    /////////////////////////////////////////////////////////////////////////////////////
    // DELEGATES
    /////////////////////////////////////////////////////////////////////////////////////
    public delegate void MultiDelegateAdvertise(CTE.ADVERTISE_CODE code);
    /// <summary>
    /// Multicast: every method added with += receives each advertise code that myCallBack_Advertise
    /// relays, and the null checks before invoking mean nothing happens when no one is subscribed.
    /// </summary>
    public  static MultiDelegateAdvertise DelegateAdvertise;        // callback do Advertise

    /// <summary>
    /// The item parameter defaults to none; only PURCHASE_OK passes the resolved item, while
    /// INFO_RECEIVED, PURCHASE_ERROR and CB_STORE_REDEEM are sent with none.
    /// </summary>
    public delegate void MultiDelegatePurchase(CTE.InAPP_CODE code, KEY.InAPP_ITEM item = KEY.InAPP_ITEM.none);
    /// <summary>
    /// Assigned by game code and invoked from myCallBack_InApp and Ajax_CallBAck_StoreWasUpdated,
    /// each time after a null check.
    /// </summary>
    public static MultiDelegatePurchase DelegatePurchase;           // callback do Purchase

    /// <summary>
    /// Raised by CallBack_OnConnectionFinished, which is only attached to the Facebook service
    /// inside Facebook_Login.
    /// </summary>
    public static Action Facebook_OnConnectionFinished;             // callback do Facebook Login
    public static Action Facebook_OnConnectionCancelled;            // callback do Facebook Fail

    /// <summary>
    /// Raised by everyplay_UploadDidComplete, which Awake attaches to the Everyplay service's
    /// OnUploaded event.
    /// </summary>
    public static Action Everyplay_OnUploaded;                      // callback do Everyplay Video Upload

    /////////////////////////////////////////////////////////////////////////////////////
    // Globals
    /////////////////////////////////////////////////////////////////////////////////////

    static float video_button_debaunce              =   0;

    public enum CASH_BANK       { THIS_DEVICE, ALL_DEVICES }

    // for MESSAGE_RECEIVER
    public enum MSG_TYPE { PURCHASE_OK, PURCHASE_ERROR }

    // store all Apps things !
    static Dictionary<KEY.InAPP_ITEM, CTE.STORE_DETAILS> InAPP_ITEMInfo                     // Payment IAP Info about Items (received during init)
        = new Dictionary<KEY.InAPP_ITEM, CTE.STORE_DETAILS>();

    /////////////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////   GLOBAL INITS
    /////////////////////////////////////////////////////////////////////////////////////

    // chamado antes (e fora) do Story Intro Video

    public static void GlobalInit() 
    {
        // Runs each service's setup in sequence; the ad setups hand over myCallBack_Advertise and
        // InApp_Init hands over myCallBack_InApp, so results from those services come back into
        // this class.
        AdsInit_ServiceUnityAds();                      // Video
        AdsInit_ServiceStartApp();                      // Banner + Video Big
        AdsInit_ServiceAdMob();                         // Banner
        GameCenter_Authenticate();                      // Game Center authentication
        PushNotification_Register();                    // Push Notifications register
        Ajax_Init();                                    // Ajax Web Counters
        Analytics_Init();                                // Mobile Counters
        InApp_Init();                                   // Purchases
        Facebook_Init();                                // Facebook
    }


    /// <summary>
    /// Runs once per component instance; if two instances exist, each adds its own handler, and
    /// every upload would then raise Everyplay_OnUploaded twice.
    /// </summary>
    void Awake()
    {
        // handle video uploaded message ... 

        Service <ServiceEveryplay>.Instance.OnUploaded +=everyplay_UploadDidComplete;
    }


    /// <summary>
    /// Bridges the service's instance event to the static Everyplay_OnUploaded; the null check
    /// skips the call when no listener is attached.
    /// </summary>
    void everyplay_UploadDidComplete()
    {
        if (Everyplay_OnUploaded != null) Everyplay_OnUploaded();
    }


    /////////////////////////////////////////////////////////////////////////////////////
    // Proxy Callback from Advertise -> Advertise -> MAIN
    /////////////////////////////////////////////////////////////////////////////////////

    public delegate void MyCallBack_Advertise(CTE.ADVERTISE_CODE code, CTE.ADVERTISE_SERVICE service);
    /// <summary>
    /// Each handled code is first relayed to DelegateAdvertise and then counted through
    /// ServiceAjax, so subscribers see the event before the counter changes. Codes not listed in
    /// the switch are neither relayed nor counted, and the service argument is used only for
    /// BANNER_DISPLAY.
    /// </summary>
    public static void myCallBack_Advertise(CTE.ADVERTISE_CODE code, CTE.ADVERTISE_SERVICE service)
    {
        switch (code)
        {
            case CTE.ADVERTISE_CODE.BANNER_CLICK:
                if (DelegateAdvertise != null) DelegateAdvertise(CTE.ADVERTISE_CODE.BANNER_CLICK);                 // Callback

                Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_BnrClick, 1);
                break;

            case CTE.ADVERTISE_CODE.BANNER_DISPLAY:
                if (DelegateAdvertise != null) DelegateAdvertise(CTE.ADVERTISE_CODE.BANNER_DISPLAY);               // Callback

                Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_BnrLoad, 1);                 // total

                // The per-network counter is added on top of the total; a banner from any other
                // service, such as RevMob, raises only Int_BnrLoad.
                switch (service)
                {
                    case CTE.ADVERTISE_SERVICE.ADMOB:
                        
                        Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_BnrLoad_AdMob, 1);  // AdMob
                    break;

                    case CTE.ADVERTISE_SERVICE.STARTAPP:

                        Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_BnrLoad_StartApp, 1); // StartApp
                    break;
                }
            break;

            // A finished rewarded video raises Int_VideoDone; an aborted one below raises
            // Int_VideoError instead. Counts of videos started are kept separately by the
            // AdsVideo_Play_* methods.
            case CTE.ADVERTISE_CODE.VIDEO_REWARD_OK:
                if (DelegateAdvertise != null) DelegateAdvertise(CTE.ADVERTISE_CODE.VIDEO_REWARD_OK);             // Callback

                Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_VideoDone, 1);
                break;

            case CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT:
                if (DelegateAdvertise != null) DelegateAdvertise(CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT);           // Callback

                Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_VideoError, 1);
                break;
        }
    }


    /////////////////////////////////////////////////////////////////////////////////////
    // Advertise Init
    /////////////////////////////////////////////////////////////////////////////////////

    public static void AdsInit_ServiceUnityAds()     // Video
    {
        // Registers myCallBack_Advertise so that UnityAds video results come back through the
        // switch above.
        Service<ServiceUnityAds>.Instance.Init(myCallBack_Advertise, "YOUR_UNITYADS_GAME_ID");
    }


    public static void AdsInit_ServiceVungle()      // Video 
    {
        // Takes separate Android, iOS and WP8 ids from KEY. GlobalInit does not call this method,
        // so Vungle is set up only when some other caller invokes it.
        Service<ServiceVungle>.Instance.Init(myCallBack_Advertise, KEY.VungleApID_Android, KEY.VungleApID_IOs, KEY.VungleApID_WP8);
    }


    public static void AdsInit_ServiceStartApp()     // Video + Banner
    {
        Service<ServiceStartApp>.Instance.Init(myCallBack_Advertise, ServiceStartApp.BannerPosition.BOTTOM);
    }


    public static void AdsInit_ServiceAdMob()        // Banner
    {
        Service<ServiceAdMob>.Instance.Init(myCallBack_Advertise, ServiceAdMob.BannerPosition.BOTTOM);
    }


    public static void AdsInit_ServiceRevMob()      // Video (Only iOS)
    {
        // Inside the Unity editor RevMob is never initialised, so the RevMob banner calls below
        // act on a service that was not set up there.
        if  (!Application.isEditor) 
        {
            ServiceRevMob.instance.Init(myCallBack_Advertise, ServiceRevMob.BannerPosition.BOTTOM, KEY.RevMobID_IOs, KEY.RevMobID_Android);
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////
    // ADVERTISE VIDEO
    /////////////////////////////////////////////////////////////////////////////////////

    public static bool AdsVideo_IsReady()
    {
        // The || chain short-circuits, so readiness is checked in the order UnityAds, Vungle,
        // StartApp and stops at the first network that is ready.
        if (AdsVideo_IsReady_UnityAds()|| AdsVideo_IsReady_Vungle() || AdsVideo_IsReady_StartApp()) return true;
        else                                                                                        return false;
    }


    public static bool AdsVideo_IsReady_UnityAds()
    {
        if (Service<ServiceUnityAds>.Instance.IsVideoReady()) return true;
        else                                                  return false;
    }
    public static bool AdsVideo_IsReady_Vungle()
    {
        if (Service<ServiceVungle>.Instance.IsVideoReady()) return true;
        else                                                return false;
    }

    public static bool AdsVideo_IsReady_StartApp()
    {
        if (Service<ServiceStartApp>.Instance.IsVideoReady()) return true;
        else                                                  return false;
    }

    /// <summary>
    /// Counts the debounce down by frame time. For example, at 60 fps about 0.0167 is subtracted
    /// each frame, so 2 seconds reaches zero after roughly 120 frames; the last step can go below
    /// zero, and the next line clamps it back to 0.
    /// </summary>
    void Update()
    {
        if (video_button_debaunce > 0) video_button_debaunce -= Time.deltaTime;
        if (video_button_debaunce < 0) video_button_debaunce = 0;
    }

    /// <summary>
    /// Plays at most one video per call. The first entry of the stored priority list decides which
    /// network is tried first. If that network is not ready, a fixed fallback order is used. When
    /// no network is ready, nothing plays and the debounce is left unchanged, so the caller can try
    /// again at once.
    /// </summary>
    public static void AdsVideo_Play(int which_video = 0)
    {
        // While a video started less than 2 seconds ago, the call returns silently, which absorbs
        // repeated button taps.
        if (video_button_debaunce > 0) return;

        // new schedule system ...            --- v13+ ---
        string priorityLinkValue = Service<ServiceAjax>.Instance.PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO);
        Debug.Log("* * * (INTRASERVICE) Star Video LINK of LIST RECEIVED: " + priorityLinkValue);

        // Only the first comma-separated entry is read. For example,
        // "VIDEO_STARTAPP,VIDEO_UNITYADS" tries StartApp first, and the later entries have no
        // effect on the choice.
        var links = priorityLinkValue.Split(',');						            // CREATE THE ARRAY

        // String.Split returns at least one element, so an empty stored list still produces one
        // empty entry, and that entry ends up in the default case.
        if (links.Length > 0)															// MAKE SURE THERE IS SOME LINK !
        { 
            // The names must match exactly, including case; when the named network is not ready,
            // break leads to the fallback chain after the switch.
            switch (links[0])															// PRIORITY 'FIRST ! FIRST ! FIRST ! FIRST ! FIRST ! FIRST ! FIRST ! FIRST !'
            {
                case "VIDEO_UNITYADS":
                    if (Service<ServiceUnityAds>.Instance.IsVideoReady())
                    {
                        Debug.Log("* * * (INTRASERVICE) Star Video FIRST CHOICE 'UnityAds'");
                        AdsVideo_Play_UnityAds();
                        // The 2-second lock is set only after a video actually starts, and Update
                        // counts it down.
                        video_button_debaunce = 2f;
                        return;
                    }
                break;

                case "VIDEO_STARTAPP":
                    if (Service<ServiceStartApp>.Instance.IsVideoReady())
                    {
                        Debug.Log("* * * (INTRASERVICE) Star Video FIRST CHOICE 'StartApp'");
                        AdsVideo_Play_StartApp();
                        video_button_debaunce = 2f;
                        return;
                    }
                break;

                case "VIDEO_VUNGLE":
                    if (Service<ServiceVungle>.Instance.IsVideoReady())
                    {
                        Debug.Log("* * * (INTRASERVICE) Star Video FIRST CHOICE 'Vungle'");
                        AdsVideo_Play_Vungle();
                        video_button_debaunce = 2f;
                        return;
                    }
                break;

                // An unknown or empty first entry tries UnityAds, StartApp and Vungle in that
                // order; if none is ready, the chain after the switch repeats the same checks.
                default:
                    if (Service<ServiceUnityAds>.Instance.IsVideoReady())
                    {
                        Debug.LogError("# # # (INTRASERVICE) Star Video DEFAULT 'UnityAds'");
                        AdsVideo_Play_UnityAds();
                        video_button_debaunce = 2f;
                        return;
                    }
                    if (Service<ServiceStartApp>.Instance.IsVideoReady())
                    {
                        Debug.LogError("# # # (INTRASERVICE) Star Video DEFAULT 'Start App'");
                        AdsVideo_Play_StartApp();
                        video_button_debaunce = 2f;
                        return;
                    }
                    if (Service<ServiceVungle>.Instance.IsVideoReady())
                    {
                        Debug.LogError("# # # (INTRASERVICE) Star Video DEFAULT 'Vungle'");
                        AdsVideo_Play_Vungle();
                        video_button_debaunce = 2f;
                        return;
                    }
                break;
            }
        }

        // Reached when the preferred network was not ready or the default case found nothing; the
        // order here is UnityAds, StartApp, Vungle.
        if (Service<ServiceUnityAds>.Instance.IsVideoReady())
        {
            Debug.LogError("# # # (INTRASERVICE) Star Video OUT LOOP 'UnityAds'");
            AdsVideo_Play_UnityAds();
            video_button_debaunce = 2f;
            return;
        }
        if (Service<ServiceStartApp>.Instance.IsVideoReady())
        {
            Debug.LogError("# # # (INTRASERVICE) Star Video OUT LOOP 'StartApp'");
            AdsVideo_Play_StartApp();
            video_button_debaunce = 2f;
            return;
        }
        if (Service<ServiceVungle>.Instance.IsVideoReady())
        {
            Debug.LogError("# # # (INTRASERVICE) Star Video OUT LOOP 'Vungle'");
            AdsVideo_Play_Vungle();
            video_button_debaunce = 2f;
            return;
        }
    }

    /// <summary>
    /// Checks readiness again and returns false without counting if the video is not ready.
    /// Otherwise it adds one to both the overall and the UnityAds show counters before calling
    /// Play. AdsVideo_Play ignores the returned value.
    /// </summary>
    public static bool AdsVideo_Play_UnityAds()
    {
        if (Service<ServiceUnityAds>.Instance.IsVideoReady())
        {
            Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_VideoShow, 1);
            Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_VideoShow_UnityAds, 1);

            Service<ServiceUnityAds>.Instance.Play();

            return true;
        }
        else return false;
    }

    /// <summary>
    /// Same pattern as the UnityAds version: checks readiness first, counts only when ready, and
    /// returns whether Play was called.
    /// </summary>
    public static bool AdsVideo_Play_Vungle()
    {
        if (Service<ServiceVungle>.Instance.IsVideoReady())
        {
            Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_VideoShow, 1);
            Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_VideoShow_Vungle, 1);

            Service<ServiceVungle>.Instance.Play();

            return true;
        }
        else return false;
    }

    /// <summary>
    /// Unlike the other two, this version does not check readiness. It always counts a show and
    /// returns true, so within this file it is only called after IsVideoReady has already been
    /// checked.
    /// </summary>
    public static bool AdsVideo_Play_StartApp()
    {
        Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_VideoShow, 1);
        Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_VideoShow_StartApp, 1);

        Service<ServiceStartApp>.Instance.Play();

        return true;
    }

    /////////////////////////////////////////////////////////////////////////////////////
    // MESSAGE_RECEIVER
    /////////////////////////////////////////////////////////////////////////////////////

    public static void MESSAGE_RECEIVER(MSG_TYPE type, string value)
    {
    }


    /////////////////////////////////////////////////////////////////////////////////////
    /////////////////////////////////////////////////  ADVERTISE
    /////////////////////////////////////////////////////////////////////////////////////

    public static bool AdsBanner_SetSwitchTime(int value)
    {
        // The same value goes to both the StartApp and AdMob banner services; RevMob does not
        // receive it, and the method always returns true.
        Service<ServiceStartApp>.Instance.SetSwitchTime(value);
        Service<ServiceAdMob>.Instance.SetSwitchTime(value);
        return true;
    }

    // Banner -----------------

    public static bool AdsBanner_Create_StartApp()
    {
        // The create and destroy wrappers below return true no matter what the service does, so
        // their result carries no information about success.
        Service<ServiceStartApp>.Instance.BannerCreate();
        return true;    
    }

    public static bool AdsBanner_Create_RevMob()
    {
        ServiceRevMob.instance.BannerCreate();
        return true;
    }

    public static bool AdsBanner_Create_AdMob()
    {
        Service<ServiceAdMob>.Instance.BannerCreate();
        return true;
    }

    public static bool AdsBanner_Destroy_StartApp()
    {
        Service<ServiceStartApp>.Instance.BannerDestroy();
        return true;
    }

    public static bool AdsBanner_Destroy_RevMob()
    {
        ServiceRevMob.instance.BannerDestroy();
        return true;
    }

    public static bool AdsBanner_Destroy_AdMob()
    {
        Service<ServiceAdMob>.Instance.BannerDestroy();
        return true;
    }
    
    public static bool AdsBanner_IsDisplay()
    {
        // Short-circuits in the order StartApp, AdMob, RevMob and is true if any one of them
        // reports a banner on screen.
        if (AdsBanner_IsDisplay_StartApp() || AdsBanner_IsDisplay_AdMob() || AdsBanner_IsDisplay_RevMob()) return true;
        else                                                                                                return false;
    }

    public static bool AdsBanner_IsDisplay_StartApp()
    {
        if (Service<ServiceStartApp>.Instance.BannerIsDisplay()) return true;
        else                                                     return false;
    }
    public static bool AdsBanner_IsDisplay_AdMob()
    {
        if (Service<ServiceAdMob>.Instance.BannerIsDisplay()) return true;
        else                                                  return false;
    }
    public static bool AdsBanner_IsDisplay_RevMob()
    {
        if (ServiceRevMob.instance.IsDisplay()) return true;
        else                                    return false;
    }

    // DEBUG ONLY
    public static bool AdsBanner_IsLoaded_AdMob()
    {
        // These loaded/alive probes only forward the service's answer; nothing in this class
        // depends on them.
        if (Service<ServiceAdMob>.Instance.BannerIsLoaded()) return true;
        else                                                 return false;
    }
    public static bool AdsBanner_IsLoaded_StartApp()
    {
        if (Service<ServiceStartApp>.Instance.BannerIsLoaded()) return true;
        else                                                    return false;
    }
    public static bool AdsBanner_IsAlive_AdMob()
    {
        if (Service<ServiceAdMob>.Instance.BannerIsAlive()) return true;
        else                                                return false;
    }
    public static bool AdsBanner_IsAlive_StartApp()
    {
        if (Service<ServiceStartApp>.Instance.BannerIsAlive()) return true;
        else                                                   return false;
    }
    // --------------

    public static void AdsBanner_Show()
    {
        // The network is chosen from Manager.BannerIosSts. Any value other than ADMOB or STARTAPP
        // shows nothing, and RevMob is shown only through AdsBanner_Show_RevMob.
        if      (Manager.BannerIosSts == Manager.BannerIosType.ADMOB)    AdsBanner_Show_AdMob();
        else if (Manager.BannerIosSts == Manager.BannerIosType.STARTAPP) AdsBanner_Show_StartApp();
    }

    public static void AdsBanner_Show_StartApp()
    {
        Service<ServiceStartApp>.Instance.BannerShow(true);
    }
    public static void AdsBanner_Show_AdMob()
    {
        Service<ServiceAdMob>.Instance.BannerShow();
    }
    public static void AdsBanner_Show_RevMob()
    {
        ServiceRevMob.instance.BannerShow();
    }

    public static void AdsBanner_Hide()
    {
        // Hides all three networks without checking which one is showing, so callers do not need
        // to know which banner is active.
        AdsBanner_Hide_StartApp();
        AdsBanner_Hide_AdMob();
        AdsBanner_Hide_RevMob();
    }

    public static void AdsBanner_Hide_StartApp()
    {
        Service<ServiceStartApp>.Instance.BannerHide();
    }

    public static void AdsBanner_Hide_AdMob()
    {
        Service<ServiceAdMob>.Instance.BannerHide();
    }

    public static void AdsBanner_Hide_RevMob()
    {
        ServiceRevMob.instance.BannerHide();
    }


    /////////////////////////////////////////////////////////////////////////////////////
    // Game Center
    /////////////////////////////////////////////////////////////////////////////////////

    public static bool GameCenter_Authenticate()
    {
        // Starts authentication and returns true without waiting; GameCenter_IsReady is the way to
        // learn whether the login worked.
        Service<ServiceGameCenter>.Instance.Authenticate();
        return true;
    }
    public static bool GameCenter_IsReady()
    {
        return Service<ServiceGameCenter>.Instance.IsReady();
    }

    public static bool GameCenter_LeaderboardShow()
    {
        // When Game Center is not ready, this starts authentication again and returns true without
        // showing the leaderboard, so the caller has to call again after login.
        if (!GameCenter_IsReady())
        {
            GameCenter_Authenticate();
            return true;
        }

        Service<ServiceGameCenter>.Instance.BoardShow();
        return true;
    }

    public static bool GameCenter_AchievementShow()
    {
        if (!GameCenter_IsReady())      // Is GameCenter present and active ?
        {
            GameCenter_Authenticate();          // try to login again !
            return true;
        }

        Service<ServiceGameCenter>.Instance.AchvmShow();
        return true;
    }

    public static bool GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens _id, long hiScore)
    {
        // The enum member's name is used as the leaderboard id, so every
        // KEY.GameCenter_Leaderboard_Itens name must match an id known to the Game Center service.
        Service<ServiceGameCenter>.Instance.BoardSet(_id.ToString(), hiScore);

        return true;
    }

    public static long GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens _id, bool get_from_remote = false)
    {
        // With get_from_remote left at false, the value comes without asking the remote side; the
        // service decides what the true case does.
        return Service<ServiceGameCenter>.Instance.BoardGet(_id.ToString(), get_from_remote);
    }

    public static void GameCenter_AchievementSet(KEY.GameCenter_Achievements_Itens _id, float hiScore)
    {
        // As with leaderboards, the achievement id is the enum member's name as a string.
        Service<ServiceGameCenter>.Instance.AchvmSet(_id.ToString(), hiScore);
    }

    public static float GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens _id, bool get_from_remote = false)
    {
        return Service<ServiceGameCenter>.Instance.AchvmGet(_id.ToString(), get_from_remote);
    }

    public static void GameCenter_Update()
    {
        // this routine updates both : service.local.cache + player.local.save
        // should be called in the very beginning of App, when GameCenter is sign.ON

        foreach (KEY.GameCenter_Leaderboard_Itens _id in Enum.GetValues(typeof(KEY.GameCenter_Leaderboard_Itens)))
        {
            string sId = _id.ToString();
            // Reads each value with get_from_remote false and writes the same value back through
            // BoardSet, so every enum member, leaderboards first and then achievements, goes
            // through the set path once.
            Service<ServiceGameCenter>.Instance.BoardSet(sId, Service<ServiceGameCenter>.Instance.BoardGet(sId, false));
            
        }
        foreach (KEY.GameCenter_Achievements_Itens _id in Enum.GetValues(typeof(KEY.GameCenter_Achievements_Itens)))
        {
            string sId = _id.ToString();
            // Same read-then-write pass for every achievement member; an enum with no members
            // makes its loop do nothing.
            Service<ServiceGameCenter>.Instance.AchvmSet(sId, Service<ServiceGameCenter>.Instance.AchvmGet(sId, false));
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////
    // Facebook
    /////////////////////////////////////////////////////////////////////////////////////
    
    private static void CallBack_OnConnectionFinished()
    {
        Debug.Log(">>> (Facebook) recebido INTRASERVICE 'Finished'");

        // Forwards the service's completion to game code; the null check skips the call when no
        // one is listening.
        if (Facebook_OnConnectionFinished != null) Facebook_OnConnectionFinished();
    }

    private static void CallBack_OnConnectionCancelled()
    {
        Debug.Log(">>> (Facebook) recebido INTRASERVICE 'Cancelled'");
        // Same relay for a cancelled login, sent to Facebook_OnConnectionCancelled.
        if (Facebook_OnConnectionCancelled != null) Facebook_OnConnectionCancelled();
    }
   
    public static bool Facebook_IsLogged()
    {
        return Service<ServiceFacebook>.Instance.IsLogged();
    }

    public static bool Facebook_RefusedLoginForever()
    {
        return Service<ServiceFacebook>.Instance.RefusedLoginForever();
    }
    
    public static bool Facebook_Init()
    {
        Service<ServiceFacebook>.Instance.Initialize();
        return true;
    }
    
    public static bool Facebook_IsReady()
    {
        return Service<ServiceFacebook>.Instance.IsReady();
    }
    
    public static bool Facebook_Login()
    {
        // Removing before adding keeps exactly one subscription of each handler however many times
        // Login is called. Delegates compare equal by target and method, so the new Action here
        // matches the one added earlier, and removing a handler that is not attached does nothing.
        Service<ServiceFacebook>.Instance.OnConnectionFinished -= new Action(CallBack_OnConnectionFinished);
        Service<ServiceFacebook>.Instance.OnConnectionCancelled -= new Action(CallBack_OnConnectionCancelled);
        Service<ServiceFacebook>.Instance.OnConnectionFinished += new Action(CallBack_OnConnectionFinished);
        Service<ServiceFacebook>.Instance.OnConnectionCancelled += new Action(CallBack_OnConnectionCancelled);
        // Login is called only after both handlers are attached, so a login that ends right away
        // still reaches this class.
        Service<ServiceFacebook>.Instance.Login();
        return true;
    }
    
    public static bool Facebook_Logout()
    {
        Service<ServiceFacebook>.Instance.Logout();
        return true;
    }

    public static bool Facebook_SaveScore(int score)
    {
        Service<ServiceFacebook>.Instance.SaveScore(score);
        return true;
    }

    public static CTE.FACEBOOK_USER Facebook_GetUserStruct()
    {
        return Service<ServiceFacebook>.Instance.GetUserStruct();
    }


    /////////////////////////////////////////////////////////////////////////////////////
    // Push Notification
    /////////////////////////////////////////////////////////////////////////////////////

    public static bool PushNotification_IsReady()
	{
		return Service<ServicePush>.Instance.IsReady();
	}

    public static bool PushNotification_Register()
    {
        Service<ServicePush>.Instance.Register();
        return true;
    }


    public static bool PushNotification_LocalPopUpMsgShow(string title, string text)
    {
        Service<ServicePush>.Instance.LocalPopUpMsgShow(title, text);
        return true;
    }

    public static int PushNotification_LocalMsgShow(string title, string text, int wait_secondss)
    {
        // Returns the int from LocalMsgDelayedShow unchanged, unlike the other push wrappers,
        // which return a fixed true.
        return Service<ServicePush>.Instance.LocalMsgDelayedShow(title, text, wait_secondss);
    }

    public static bool PushNotification_LocalMsgDelayedCancelAll()
    {
        Service<ServicePush>.Instance.LocalMsgDelayedCancel(-1);  // A value of -1 cancels all scheduled alerts for the app.
        return true;
    }

    public static bool PushNotification_ClearAllMsgAndBadge()
    {
        Service<ServicePush>.Instance.ClearAllMsgAndBadge();
        return true;
    }
    /// <summary>
    /// The delay is passed as a string in days, without parsing, straight to the push service.
    /// </summary>
    public static bool PushNotification_SetAutoServerEchoMsg(string title, string text, string wait_days)
    {
        Service<ServicePush>.Instance.SetAutoServerEchoMsg(title, text, wait_days);
        return true;
    }

    public static string PushNotification_GetKey()
    {
        return Service<ServicePush>.Instance.PushId; 
    }

    public static void PushNotification_PushIdReceived(string Push_ID)
    {
        // Hands the push id to ServiceAjax, which is also the web counter service used throughout
        // this class.
        Service<ServiceAjax>.Instance.PushIdReceived(Push_ID);
    }

    /////////////////////////////////////////////////////////////////////////////////////
    // InApp
    /////////////////////////////////////////////////////////////////////////////////////

    public static CTE.STORE_DETAILS InAPP_ItemGetInfo(KEY.InAPP_ITEM item)
    {
        // Before INFO_RECEIVED has filled the cache, or for an item that is not in it, callers get
        // a freshly constructed STORE_DETAILS instead of an exception.
        if (InAPP_ITEMInfo.ContainsKey(item)) return InAPP_ITEMInfo[item];
        else return new CTE.STORE_DETAILS();
    }

    /// <summary>
    /// Has the same signature as myCallBack_InApp, which InApp_Init registers with the purchase
    /// service.
    /// </summary>
    public delegate void MyCallBack_InApp(CTE.InAPP_CODE code, string id = "");
    public static bool InApp_Init()
    {
        Service<ServiceInApp>.Instance.Init(myCallBack_InApp);

        return true;
    }

    public static bool InApp_IsProcessing()
    {
        return Service<ServiceInApp>.Instance.IsProcessing();
    }

    public static bool InApp_IsReady()
    {
        return Service<ServiceInApp>.Instance.IsReady();
    }

    public static bool InApp_Purchase(KEY.InAPP_ITEM _id)
    {
        // The product id is the enum member's name, and myCallBack_InApp turns the returned id
        // back into an item by comparing with those same names.
        Service<ServiceInApp>.Instance.Purchase(_id.ToString());
        return true;
    }

    public static bool InApp_Redeem()
    {
        Service<ServiceInApp>.Instance.Redeem();
        return true;
    }

    public static void InApp_ApplePurchaseReply(string product_id, CTE.InAPP_CODE sts)
    {
        // Passes the product id and status straight to the purchase service; nothing is counted or
        // relayed at this point.
        Service<ServiceInApp>.Instance.ApplePurchaseReply(product_id, sts);
    }

    /// <summary>
    /// Turns the purchase service's string id back into a KEY.InAPP_ITEM, adds to the purchase
    /// counters and relays the code to DelegatePurchase.
    /// </summary>
    static void myCallBack_InApp(CTE.InAPP_CODE code, string id = "")
    {
        // RECEIVE FROM InApp and RELAY TO Store.cs

        KEY.InAPP_ITEM sId = KEY.InAPP_ITEM.none;                                      // RECEIVED AS STRING, CHANGE TO ITEM
        // A linear, case-sensitive scan over every enum member that does not stop at a match. For
        // example, "buy_cash_tier_3" resolves to buy_cash_tier_3, while an unknown or empty id
        // leaves sId as none.
        foreach (KEY.InAPP_ITEM _id in Enum.GetValues(typeof(KEY.InAPP_ITEM)))         // GET THE SAME KEY (STRING) FROM KEY.INAPP
        {
            string sid = _id.ToString();
            if (id == sid) sId = _id;
        }   

        
        // Codes other than the three handled below are neither counted nor relayed.
        switch (code)
        {
            case CTE.InAPP_CODE.INFO_RECEIVED:
                Debug.Log("* * * (INTRASERVICE) 'InApp' CALLBACK RECEIVED relaying INFO_RECEIVED");
                // Fills an entry for every enum member, including none, so after this loop
                // InAPP_ItemGetInfo finds each item in the dictionary.
                foreach (KEY.InAPP_ITEM _id in Enum.GetValues(typeof(KEY.InAPP_ITEM)))          // GET THE SAME KEY (STRING) FROM KEY.INAPP
                {
                    string sid = _id.ToString();
                    // A later INFO_RECEIVED (the scene loaded again) replaces the details.
                    InAPP_ITEMInfo[_id] = Service<ServiceInApp>.Instance.GetItemInfo(sid);       // copia a info recebida em Service->SDIS->CFGS->INTRA
                    Debug.Log("* * * (INTRASERVICE) 'InApp' Getting Item Info (" + sid + "): " + InAPP_ITEMInfo[_id].descr);
                }
                // done..
                if (DelegatePurchase != null) DelegatePurchase(code);                            // avisa que deu certo ou nao
                break;

            case CTE.InAPP_CODE.PURCHASE_OK:
                Debug.Log("* * * (INTRASERVICE) 'InApp' CALLBACK RECEIVED relaying PURCHASE_OK");

                // Int_Buy counts every successful purchase; only the three cash tiers below also
                // get a counter of their own, and all other items add only to the total.
                Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_Buy, 1);

                switch (sId)
                {
                    case KEY.InAPP_ITEM.buy_cash_tier_1:
                    Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_BuyCashTier1, 1);
                    break;
                    case KEY.InAPP_ITEM.buy_cash_tier_3:
                    Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_BuyCashTier3, 1);
                    break;
                    case KEY.InAPP_ITEM.buy_cash_tier_6:
                    Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_BuyCashTier6, 1);
                    break;
                }

                // This is the only relay that passes the resolved item; if the id was not
                // recognised, subscribers receive none.
                if (DelegatePurchase != null) DelegatePurchase(code, sId);                        // avisa que deu certo ou nao
                break;
         
            case CTE.InAPP_CODE.PURCHASE_ERROR:
                Debug.Log("* * * (INTRASERVICE) 'InApp' CALLBACK RECEIVED relaying PURCHASE_ERROR");

                // A failed purchase is counted and relayed with item none, even when the id was
                // recognised.
                Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_BuyERROR, 1);

                if (DelegatePurchase != null) DelegatePurchase(code);                            // avisa que deu certo ou nao
                break;
        }
    }

    // Ajax Web Accounting -----------------------

    public static bool Ajax_Init()
    {
        // Unlike the other init wrappers, this returns the service's own result instead of a fixed
        // true.
        return Service<ServiceAjax>.Instance.Init(KEY.appName, KEY.appVersion);        // dados da SCHEDULE
    }

    public static bool Ajax_IsReady()
    {
        return Service<ServiceAjax>.Instance.IsReady();
    }

    public static Dictionary<string, CTE.APP_INFO_STRUCT> GetAppPromoInfo()
    {
        // Returns the shared static dictionary itself, not a copy, so any change a caller makes is
        // visible to ServiceAjax and every other caller.
        return ServiceAjax.app_info;
    }
    
    public static void Ajax_NewPlay()
    {
        // Adds one play to the persistent Int_Play counter.
        Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_Play, 1);
    }
    
    public static void Ajax_TestReport()
    {
    }
    
    public static void Ajax_FacebookIdReceived(string facebook_id)
    {
        Service<ServiceAjax>.Instance.FacebookIdReceived(facebook_id);
    }

    public static void Ajax_PromoRedirectStat()
    {
        Service<ServiceAjax>.Instance.PromoRedirectStat();
    }

    public static void Ajax_GoToPromoLink()
    {
        // The promo click is counted before the promo site is opened.
        Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_Promo, 1);
        Service<ServiceAjax>.Instance.InterPromoSite();
    }

    public static void Ajax_GoToRateLink()
    {
        Service<ServiceAjax>.Instance.InterRateSite();
    }

    public static string Ajax_GetPromoLink()
    {
        // Returns an empty string until the server's config has stored a promo link.
        return Service<ServiceAjax>.Instance.PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_URL_PROMO);
    }

    public static void Ajax_CallBAck_StoreWasUpdated()
    {
        // Lets the Ajax side tell purchase listeners that the store was updated; it uses
        // CB_STORE_REDEEM with item none.
        if (DelegatePurchase != null) DelegatePurchase(CTE.InAPP_CODE.CB_STORE_REDEEM);
    }

    public static void Ajax_SendAppleRecpCheck(string product_id, string receipt_signature, string json="")
    {
        // The json argument defaults to an empty string and is forwarded unchanged along with the
        // product id and signature.
        Service<ServiceAjax>.Instance.SendApplerecpCheck(product_id, receipt_signature, json);
    }

    public static void Ajax_StoreRedeem()
    {
        Service<ServiceAjax>.Instance.StoreRedeem();
    }

    // Analytics --------------------

    public static bool Analytics_Init()
    {
        // Starts Unity Analytics with the project id given here; GlobalInit calls this before
        // InApp_Init and Facebook_Init.
        Service<ServiceUnityAnalytics>.Instance.Init("YOUR_UNITY_ANALYTICS_PROJECT_ID");
        return true;
    }

    public static bool Analytics_IsReady()
	{
		return Service<ServiceUnityAnalytics>.Instance.IsReady();
	}
 
	public static void Analytics_TriggerValueAdd(ANA.PPref ppref)
    {
        // Adds to the analytics trigger named by ppref; the TriggerValueSet overloads below set a
        // value instead.
        Service<ServiceUnityAnalytics>.Instance.TriggerValueAdd(ppref);
    }

    public static void Analytics_TriggerValueSet(ANA.PPref ppref, string value)
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerValueSet(ppref, value);
    }

    /// <summary>
    /// The compiler picks the string, bool or int overload from the static type of value, and each
    /// one calls the matching service overload.
    /// </summary>
    public static void Analytics_TriggerValueSet(ANA.PPref ppref, bool value)
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerValueSet(ppref, value);
    }

    public static void Analytics_TriggerValueSet(ANA.PPref ppref, int value)
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerValueSet(ppref, value);
    }

	public static string Analytics_TriggerValueGetStr(ANA.PPref ppref)
    {
        // Each getter reads the trigger in one type; the type to use is the one that matches how
        // the value was stored.
        return Service<ServiceUnityAnalytics>.Instance.TriggerValueGetStr(ppref);
    }

	public static bool Analytics_TriggerValueGetBool(ANA.PPref ppref)
    {
        return Service<ServiceUnityAnalytics>.Instance.TriggerValueGetBool(ppref);
    }

	public static int Analytics_TriggerValueGetInt(ANA.PPref ppref)
    {
        return Service<ServiceUnityAnalytics>.Instance.TriggerValueGetInt(ppref);
    }

    public static void Analytics_TriggerSendPool()
    {
        // TriggerSendPool and TriggerSendAll are separate service calls; TriggerPool below works
        // on a single ppref.
        Service<ServiceUnityAnalytics>.Instance.TriggerSendPool();
    }

    public static void Analytics_TriggerSendAll()
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerSendAll();
    }

    // permite q o Store faça o envio por conta propria, antes de u ni recupere o dado para avançar o Cnt
    public static void Analytics_TriggerPool(ANA.PPref ppref)
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerPool(ppref);
    }

    public static bool Analytics_DEBUG_ONLY_SendUserInfo()
	{
        // The three DEBUG_ONLY wrappers call the service's debug routines and always return true.
        Service<ServiceUnityAnalytics>.Instance.SendUserInfo_DEBUG_ONLY();
        return true;
	}

    public static bool Analytics_DEBUG_ONLY_SendCustomData()   // evento user.defined (custom data, free-coded, etc)
    {
        Service<ServiceUnityAnalytics>.Instance.SendCustomData_DEBUG_ONLY();
        return true;
    }

    public static bool Analytics_DEBUG_ONLY_ValidatePurchase()
    {
        Service<ServiceUnityAnalytics>.Instance.ValidatePurchase_DEBUG_ONLY();
        return true;
    }


	// ---------- Share
	public static bool Share_Int()
    {
        return true;
    }

    public static bool Share_Image()
    {
        // Calls the share service and returns true without checking the outcome.
        Service<ServiceShare>.Instance.Share();
        return true;
    }
       
    // ---------- Everyplay

	public static bool Everyplay_IsReady()
	{
		return Service<ServiceEveryplay>.Instance.IsReady();
	}

	public static bool Everyplay_IsRecordingReady()
	{
		return Service<ServiceEveryplay>.Instance.IsRecordingReady();
	}

	public static bool Everyplay_Start()
	{
        Debug.Log("* * * (INTRASERVICE) 'Everyplay' START Record ...");
        // The recording counter goes up before RecStart is called, so it counts attempts even if
        // recording does not start.
        Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_EveryplayRec, 1);
        Service<ServiceEveryplay>.Instance.RecStart();      // sem limites de tempo (ao contrario dos iOS)
		return true;
	}

	public static bool Everyplay_Stop()
	{
        Debug.Log("* * * (INTRASERVICE) 'Everyplay' STOP Record");
        // Stop, pause and resume only forward to the service; checking state first is left to the
        // caller, using Everyplay_IsRecording and Everyplay_IsPaused.
        Service<ServiceEveryplay>.Instance.RecStop();
        return true;
    }

    public static bool Everyplay_Pause()
    {
        Service<ServiceEveryplay>.Instance.RecPause();
        return true;
    }

	public static bool Everyplay_Resume()
	{
        Service<ServiceEveryplay>.Instance.RecResume();
        return true;
    }

	public static bool Everyplay_Playback()
	{
        Service<ServiceEveryplay>.Instance.Playback();
		return true;
	}

	public static bool Everyplay_Share()
	{
        // The share counter is incremented before the service's Share call.
        Service<ServiceAjax>.Instance.PPrefIntAdd(CTE.PPref.Int_EveryplayShare, 1);
        Service<ServiceEveryplay>.Instance.Share();
        return true;
    }

	public static bool Everyplay_SetMetadata(string key, object value)
	{
        // tabela global -> nao pode ser obj

        Service<ServiceEveryplay>.Instance.SetMetadata(key, value);
        // string.Format calls ToString on the value, and a null value prints as empty text.
        Debug.Log(string.Format("* * * (INTRASERVICE) 'Everyplay' Set metadata {0}: {1}", key, value));
        return true;
    }
	
	public static bool Everyplay_IsRecording()
	{
		return Service<ServiceEveryplay>.Instance.IsRecording();
	}

	public static bool Everyplay_IsPaused()
	{
		return Service<ServiceEveryplay>.Instance.IsPaused();
	}

	// -------- Cash Functions

	public static int Cash_GetAppAmount()
    {
        // Cash reads and writes go straight to ServiceCash; this class does not cache the amount.
        return Service<ServiceCash>.Instance.GetAppAmount();
    }

    public static void Cash_SetAppAmount(int value)
    {
        Service<ServiceCash>.Instance.SetAppAmount(value);
    }

    public static void Cash_CompareItemWithServer(string rx_value)
    {
        // The received server value is passed as an unparsed string; ServiceCash does the
        // comparison.
        Service<ServiceCash>.Instance.CompareCashWithServer(rx_value);
    }


	// -------- Owned Functions

	public static int Owned_StoreList(OWN.INVENTORY sub, int value = -1)
    {
        // Four overloads, one for each OWN enum type, all forward to ServiceOwned.StoreList. Value
        // defaults to -1 and is passed unchanged, and ServiceOwned decides how -1 differs from
        // other values.
        return Service<ServiceOwned>.Instance.StoreList(sub, value);
    }

	public static int Owned_StoreList(OWN.ATTRIBUTE sub, int value = -1)
    {
        return Service<ServiceOwned>.Instance.StoreList(sub, value);
    }

	public static int Owned_StoreList(OWN.LEVEL sub, int value = -1)
    {
        return Service<ServiceOwned>.Instance.StoreList(sub, value);
    }

	public static int Owned_StoreList(OWN.SKIN sub, int value = -1)
    {
        return Service<ServiceOwned>.Instance.StoreList(sub, value);
    }

    public static void Owned_CompareItemWithServer(CTE.OWN_TYPE type, string rx_value)
    {
        // The kind of owned item and the raw server string are both forwarded to ServiceOwned for
        // the comparison.
        Service<ServiceOwned>.Instance.CompareItemWithServer(type, rx_value);
    }

    /////////////////////////////////// TERMINOU OS GET/SET
    
    // do FAT CODE 

    public static int Ajax_PPrefIntAdd(CTE.PPref ppref, int value)
    {
        // Gives other code the same counter path used internally throughout this class and returns
        // whatever int PPrefIntAdd returns.
        return Service<ServiceAjax>.Instance.PPrefIntAdd(ppref, value);
    }

    public static int Ajax_PPrefIntGet(CTE.PPref ppref)
    {
        // Reads a counter's current value without changing it.
        return Service<ServiceAjax>.Instance.PPrefIntGet(ppref);
    }
}
