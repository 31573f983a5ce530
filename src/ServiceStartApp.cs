/*
 * Drives StartApp banners, interstitials and rewarded video, and passes display, click and
 * completed-video events to one static callback. Init stores that callback, sets up the listeners
 * and preloads a rewarded video. Init must come first, because most public methods return early
 * until StartAppInit is set. Banners are kept alive by a watchdog in Update that runs while
 * Manager selects STARTAPP. Every check_delay seconds it shows the banner again. If
 * didDisplayBannerAd does not arrive within wait_delay, it marks the banner as not alive.
 * banner_visible is static so the nested display listener can set it.
 */
using UnityEngine;


//-------------------------------------------------------------------------------------
// Rewarded Video Ads: StartApp v3 (http://docs.startapp.com/display/START/Unity+Guide)
//-------------------------------------------------------------------------------------



public class ServiceStartApp : Service<ServiceStartApp> {

    // Delegate Setup
    //===============
    static INTRASERVICE.MyCallBack_Advertise delegateFunction = null;

    /// <summary>
    /// Seconds between watchdog re-show attempts; SetSwitchTime can replace it.
    /// </summary>
    private float check_delay = 60.0F;              // SwTime check -> Trying to show Ad for Time
    /// <summary>
    /// Seconds to wait for didDisplayBannerAd after a watchdog show before declaring the banner not
    /// alive.
    /// </summary>
    private float wait_delay = 10.0F;               // Time to Wait if didDisplayBannerAd
    private BannerPosition banner_position;
    private bool isLoaded;
    /// <summary>
    /// Time.time at which the watchdog next re-shows the banner; 0 turns that step off.
    /// </summary>
    private float check_time = 0;
    /// <summary>
    /// Deadline for a display event after a watchdog show; 0 means no show is pending.
    /// </summary>
    private float wait_time = 0;
    private float hide_time = 0;
    private bool isAlive;

    private VideoListenerImplementation videoListener;
    private StartApp.StartAppWrapper.AdEventListener adEventListener;

    public enum BannerPosition { TOP, BOTTOM }
    /// <summary>
    /// Static so AdDisplayListenerImplementation instances can write it from their callbacks.
    /// </summary>
    private static bool banner_visible = false;
    bool StartAppInit = false;


    /// <summary>
    /// Values of 30 or less are ignored and keep the current delay, so 45 sets check_delay to 45
    /// but 20 leaves it unchanged.
    /// </summary>
    public void SetSwitchTime(int value) {
        if (value > 30) {
            check_delay = value;
            Debug.Log ("* * * (Ads STARTAPP) Switch Time changed to : " + value);
        }
    }
    
    
    /// <summary>
    /// The callback is stored in a static field shared with the nested listener classes, so a later
    /// Init replaces it for all of them.
    /// </summary>
    public void Init(INTRASERVICE.MyCallBack_Advertise _delegateFunction, BannerPosition my_banner_position) {
        
        // Delegate Init
        //==============
        delegateFunction = _delegateFunction;
        
        banner_position = my_banner_position;

        StartApp.StartAppWrapper.init();
        this.adEventListener = new AdEventListenerImplementation ();
        this.videoListener = new VideoListenerImplementation ();
        StartApp.StartAppWrapper.setVideoListener(this.videoListener);
        
        // Preload Video-Ads
        StartApp.StartAppWrapper.loadAd(StartApp.StartAppWrapper.AdMode.REWARDED_VIDEO, this.adEventListener);

        StartAppInit = true;
    }


    // BANNER CREATE
    //==========================
    public void BannerCreate() {
        // Maps this class's BannerPosition onto the wrapper's own enum; BannerHide uses the same
        // mapping when removing the banner.
        switch (banner_position) {
            case BannerPosition.TOP :
                StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.TOP);
                break;
            case BannerPosition.BOTTOM :
                StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.BOTTOM);
                break;
        }
        
        Debug.Log ("* * * (Ads STARTAPP) Init & Create Banner");
    }


    // BANNER Watchdog ... Show Ads after timeout SwTime ...
    void Update () {
        // Example: with check_time at 100 and check_delay 60, at time 100 the first step sets
        // wait_time to 110 and check_time to 160, then shows without resetting. If
        // didDisplayBannerAd fires at 103, ResetTimer clears wait_time and moves check_time to
        // 163. If nothing arrives, at 110 isAlive drops and check_time becomes 170.
        if (Manager.BannerIosSts == Manager.BannerIosType.STARTAPP) {
            // AutoShow Ad after TIME
            if (check_time > 0 && Time.time >= check_time) {
                this.wait_time = Time.time + this.wait_delay;
                this.check_time = Time.time + this.check_delay;
                // reset_timer false keeps the wait_time deadline just set, so the missing-display
                // check can still run.
                this.BannerShow (reset_timer: false);
                Debug.Log ("* * * (Ads STARTAPP) 'WatchDog' trying Show() Banner");
            }

            // Ad Needed -> not loaded
            if (wait_time > 0 && Time.time >= wait_time) {
                isAlive = false;                // Hiden ... Nothing Loaded ... schedule Recheck (Show)
                wait_time = 0;
                this.check_time = Time.time + this.check_delay;
                Debug.Log ("* * * (Ads STARTAPP) 'WatchDog' isAlive = FALSE");
            }
            
            hide_time = 0;
        }
    }

    /// <summary>
    /// Called on an explicit show and on each display event; it marks the banner alive and cancels
    /// any pending wait.
    /// </summary>
    private void ResetTimer() {
        this.isAlive = true;
        this.wait_time  = 0;
        this.check_time = Time.time + this.check_delay;
        if (!Application.isEditor) {
            Debug.Log ("* * * (Ads STARTAPP) 'WatchDog' isAlive = TRUE (Timer Reset)");
        }
    }

    /// <summary>
    /// Zeroing check_time and wait_time turns off both watchdog steps until a BannerShow or a
    /// display event restarts the timer.
    /// </summary>
    private void StopTimer() {
        this.isAlive = false;
        this.wait_time  = 0;
        this.check_time = 0;
    }


    // Auto View Banner Once ...
    public bool BannerIsAlive() {
        return isAlive;
    }

    // BANNER DESTROY:
    public void BannerDestroy() {
        // NEVER !!
    }


    // VIDEO IS AVAILABLE?
    public bool IsVideoReady() {
        if (this.StartAppInit == false) {
            return false;
        }

        return false;
    }


    // VIDEO PLAY:
    public void Play() {
        // Shows the ad that is loaded now, then starts loading the next rewarded video so a later
        // Play has one ready.
        StartApp.StartAppWrapper.showAd();

        // Preload Video-Ads after show event
        StartApp.StartAppWrapper.loadAd(StartApp.StartAppWrapper.AdMode.REWARDED_VIDEO, this.adEventListener);

        Debug.Log ("* * * (Ads STARTAPP) Play Video ...");

        StartAppWrapperiOS.showAd();

    }


    // INITERSTITIAL:
    public void ShowInterstitial() {
        // A fresh display listener is passed so adDisplayed and adHidden update the shared
        // banner_visible flag and report to the callback.
        StartApp.StartAppWrapper.showAd(new AdDisplayListenerImplementation());
        StartApp.StartAppWrapper.loadAd();
    }


    // BANNER IS LOADED ... variable updated from didDisplayBannerAd()
    public bool BannerIsLoaded() {
        return this.isLoaded;
    }


    // BANNER IS DISPLAYED     Android and IOS
    public bool BannerIsDisplay() {
        // Before Init and in the editor this always reports false; otherwise it returns the flag
        // kept by the display listener.
        if (this.StartAppInit == false) {
            return false;
        }

        if (Application.isEditor) {
            return false;
        } else {
            return banner_visible;
        }
    }
    
    // BANNER SHOW IOS
    public void BannerShow(bool reset_timer = true) {
        // The timer is reset before the init check, so the watchdog starts even if Init has not
        // run yet.
        if (reset_timer == true) {
            this.ResetTimer();
        }
        
        if (this.StartAppInit == false) {
            return;
        }
        
        if (Application.isEditor) {
            return;
        } else {
            this.BannerCreate();
        }
    }
    
    
    // BANNER HIDE
    public void BannerHide() {
        this.StopTimer();
        
        if (this.StartAppInit == false) {
            return;
        }
        
        if (Application.isEditor) {
            return;
        } else {
            StartApp.StartAppWrapper.removeBanner(banner_position == BannerPosition.TOP ? StartApp.StartAppWrapper.BannerPosition.TOP : StartApp.StartAppWrapper.BannerPosition.BOTTOM);       // ANDROID , HIDE ...
        }
    }
    
    
    void didCloseInAppStore() {
        print("> > > (Ads STARTAPP) EVENT didCloseInAppStore");
    }
    
    void didCompleteVideo() {
        print("> > > (Ads STARTAPP) EVENT didCompleteVideo");
    }
    
    void didLoadSplashAd(string msg, string data) {
        print("> > > (Ads STARTAPP) EVENT didLoadSplashAd");
    }
    
    void failedLoadSplashAd(string msg, string data){
        print("> > > (Ads STARTAPP) EVENT failedLoadSplashAd");
    }
    
    void didShowSplashAd(string msg, string data) {
        print ("> > > (Ads STARTAPP) EVENT didShowSplashAd");
    }
    
    void failedShowSplashAd(string msg, string data){
        print ("> > > (Ads STARTAPP) EVENT failedShowSplashAd");
    }
    
    void didCloseSplashAd(string msg, string data) {
        print ("> > > (Ads STARTAPP) EVENT didCloseSplashAd");
    }
    
    void didClickSplashAd(string msg, string data) {
        print ("> > > (Ads STARTAPP) EVENT didClickSplashAd");
    }
    
    void didCloseSplashInAppStore(string msg, string data) {
        print ("> > > (Ads STARTAPP) EVENT didCloseSplashInAppStore");
    }
    
    
    // BANNER IOS Events:
    //=====================
    
    // = = = = = = = = = = = = =  = =  = =  = =
    //
    //          VIDEO  IOS  EVENTS
    //
    void didLoadAd () {
        Debug.Log ("> > > (Ads STARTAPP) Did Load Ads");
    }
    
    //    Video failed to load
    void failedLoadAd (string Error) {
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp failedLoadAd");
    }
    
    //    Video was shown
    void didShowAd () {
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp didShowAd");
    }
    
    //    Video failed to be shown
    void failedShowAd (string Error) {
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp failedShowAd");
    }
    
    //     Videos is closed
    void didCloseAd () {
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp didCloseAd");
    }
    
    
    void didClickAd () {
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp didClickAd");
        // delegateFunction
        delegateFunction(CTE.ADVERTISE_CODE.BANNER_CLICK, CTE.ADVERTISE_SERVICE.STARTAPP);
    }
    
    
    // = = = = = = = = = = = = =  = =  = =  = =
    //
    //          BANNER  IOS  EVENTS
    //
    
    void didDisplayBannerAd () {
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp Did Display Banner Ad");
        
        // A display confirms the banner loaded; ResetTimer pushes the next re-show a full
        // check_delay away and clears the pending wait.
        this.isLoaded = true;
        this.ResetTimer();
        // delegateFunction
        delegateFunction(CTE.ADVERTISE_CODE.BANNER_DISPLAY, CTE.ADVERTISE_SERVICE.STARTAPP);
    }
    
    void failedLoadBannerAd (string Error) {
        Debug.LogError ("# > > (Ads STARTAPP) EVENT (iOS) StartApp Failed Load Banner Ad: " + Error);
    }
    
    void didClickBannerAd () {
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp didClickBannerAd");
    }


    //=================================================================================
    // ANDROID
    //=================================================================================
    
    // Standart events
    public void onReceiveAd(){
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp onReceiveAd");
    }
    
    
    public void onFailedToReceiveAd(){
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp onFailedToReceiveAd");
    }
    
    
    void adClicked(){
        Debug.Log ("> > > (Ads STARTAPP) EVENT (iOS) StartApp adClicked");
    }
    
    
    
    
    //***********************************************************************
    //
    //  ANDROID / PLAY STORE ONLY EVENTS
    //
    
    // Ad Video Listener
    public class AdEventListenerImplementation : StartApp.StartAppWrapper.AdEventListener {
        /// <summary>
        /// Created with each listener instance; the shown code never reads it.
        /// </summary>
        private StartApp.StartAppWrapper.AdDisplayListener adDisplayListener = new AdDisplayListenerImplementation();
        
        public AdEventListenerImplementation() {
        }
        
        public void onReceiveAd() {
            Debug.Log ("> > > (Ads STARTAPP) (Android) EVENT Ad received");
        }
        
        public void onFailedToReceiveAd() {
            Debug.Log ("> > > (Ads STARTAPP) EVENT (Android) Ad failed to receive");
            // No need to show anything, the app will continue as usual
        }
    }
    
    
    // Ad Banner/Interstiotal Listener *** BUG_WORKAROUND ***
    public class AdDisplayListenerImplementation : StartApp.StartAppWrapper.AdDisplayListener {
        
        public AdDisplayListenerImplementation() {
        }
        
        /// ANDROID & IOS
        public void adHidden() {
            // Static write reaches the outer class's flag, which BannerIsDisplay reports.
            banner_visible = false;
            Debug.Log ("> > > (Ads STARTAPP) EVENT (Android) Ad Hidden");
        }
        
        public void adDisplayed() {
            banner_visible = true;
            Debug.Log ("> > > (Ads STARTAPP) EVENT (Android) Ad Displayed");
            delegateFunction (CTE.ADVERTISE_CODE.BANNER_DISPLAY, CTE.ADVERTISE_SERVICE.STARTAPP);
        }
        
        public void adClicked() {
            Debug.Log ("> > > (Ads STARTAPP) EVENT (Android) Ad Clicked");
            delegateFunction (CTE.ADVERTISE_CODE.BANNER_CLICK, CTE.ADVERTISE_SERVICE.STARTAPP);
        }
    }
    
    
    // VIDEO COMPLETE HANDLE ::
    
    // Ad Video Listener
    public class VideoListenerImplementation : StartApp.StartAppWrapper.VideoListener {
        
        
        public VideoListenerImplementation() {
        }
        
        /// <summary>
        /// The reward callback fires only here, when the wrapper reports the rewarded video was
        /// fully watched.
        /// </summary>
        public void onVideoCompleted() {
            // Give a virtual currency to your user
            Debug.Log ("> > > (Ads STARTAPP) EVENT (Android) Video FULLY watched");

            // delegateFunction
            delegateFunction(CTE.ADVERTISE_CODE.VIDEO_REWARD_OK, CTE.ADVERTISE_SERVICE.STARTAPP);
        }
    }
    
}
