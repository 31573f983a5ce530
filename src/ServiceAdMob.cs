using UnityEngine;
using System;


/// <summary>
/// AdMob banner wrapper with a watchdog: isAlive turns false when check_delay seconds pass without
/// a reset, which Manager takes as the cue to switch networks.
/// </summary>
public class ServiceAdMob : Service<ServiceAdMob>
{
  public enum BannerPosition { TOP, BOTTOM };
  
  private static INTRASERVICE.MyCallBack_Advertise delegateFunction;

  private TextAnchor banner_position;
  private int bannerAdMobId;

  /// <summary>
  /// Default 60 seconds; SetSwitchTime can only raise it above 30.
  /// </summary>
  private float check_delay = 60;   // Em Segundos
  private float check_time;         // Timer decorrido
  /// <summary>
  /// Starts false, so the banner reads as dead until it is created or shown.
  /// </summary>
  private bool isAlive = false;


  // ------------------------ //
  //      PUBLIC METHODS      //
  // ------------------------ //
  public void SetSwitchTime (int value)
  {
    // Values of 30 or less are ignored and the current delay stays.
    if (value > 30)
    {
      check_delay = value;
      Debug.Log ("* * * (Ads AD-MOB) Switch Time changed to : " + value);
    }
  } // End Of >> SetSwitchTime

  /// <summary>
  /// Init this instance.
  /// </summary>
  public void Init (INTRASERVICE.MyCallBack_Advertise _delegateFunction, BannerPosition my_banner_position)
  {
    delegateFunction = _delegateFunction;

    // Any other position leaves banner_position at its default, TextAnchor.UpperLeft.
    switch (my_banner_position)
    {
      case BannerPosition.TOP:
        banner_position = TextAnchor.UpperCenter;
        break;

      case BannerPosition.BOTTOM:
        banner_position = TextAnchor.LowerCenter;
        break;
    }	 // End Of >> Switch

    // A failing Init is only logged, so later calls still run.
    try
    {
      UM_AdManager.Init(); 
    }
    catch (Exception) { Debug.LogError ("# # # (Ads AD-MOB) TryCatch 1"); }

    Debug.Log ("* * * (Ads AD-MOB) AdMob Init");
  } // End Of >> void Init


  public void BannerCreate()
  {
    try
    {
      // If creation throws, bannerAdMobId keeps its previous value, 0 on first use, and Show,
      // Hide, Refresh and Destroy then log an error and return.
      bannerAdMobId = UM_AdManager.CreateAdBanner (banner_position);
    }
    catch (Exception) { Debug.LogError("# # # (Ads AD-MOB) TryCatch 2"); }

    // Creating arms the watchdog, so a new banner gets a full check_delay before it can be called
    // dead.
    ResetTimer ();
    Debug.Log("* * * (Ads AD-MOB) Create Banner, ID: " + bannerAdMobId);
  } // End Of >> BannerCreate


  void Update ()
  {
    // Verifica 'WatchDog TIMER'
    if (check_time > 0 && Time.time >= check_time)
    {
      check_time = Time.time + check_delay;

      // Deixa DEAD para quem tem nesse momento fazer a troca.
      isAlive = false;

      // Coloca novamente em "WatchDog"
      check_time = Time.time + check_delay;
      Debug.Log ("* * * (Ads AD-MOB) 'WatchDog' isAlive = FALSE");
    } // End Of >> if Timer
  } // End Of >> void Update


  /// <summary>
  /// USADO PARA RESETAR O TIMER DO 'WATCHDOG'
  /// </summary>
  private void ResetTimer ()
  {
    isAlive = true;
    check_time = Time.time + check_delay;
    Debug.Log ("* * * (Ads AD-MOB) 'WatchDog' isAlive = TRUE (Timer Reset)");
  }

  private void StopTimer ()
  {
    isAlive = false;
    check_time = 0;
  }

  public bool BannerIsAlive()
  {
    return isAlive;
  }

  public void BannerShow()
  {
    // The timer resets even when the id is 0, so a banner that never got an id still counts as
    // alive for one period.
    ResetTimer ();

    if (bannerAdMobId == 0)
    {
      Debug.LogError ("# # # (Ads AD-MOB) ERROR AdMob Show Banner - 'banerAdMobId' = 0");
      return;
    }

    UM_AdManager.ShowBanner (bannerAdMobId);
    Debug.Log ("* * * (Ads AD-MOB) AdMob Show Banner");
  } // End Of >> BannerShow

  
  public void BannerHide()
  {
    // Stopping before the id check makes a hidden banner read as dead even if it has no id.
    StopTimer ();

    if (bannerAdMobId == 0)
    {
      Debug.LogError ("# # # (Ads AD-MOB) ERROR AdMob Hide Banner - 'banerAdMobId' = 0");
      return;
    }

    UM_AdManager.HideBanner (bannerAdMobId);
    Debug.Log ("* * * (Ads AD-MOB) AdMob Hide Banner");
  } // End Of >> BannerHide

  
  public bool BannerIsLoaded()
  {
    // The editor never reports a loaded banner.
    if (Application.isEditor)
      return false;

    if (bannerAdMobId == 0)
      return false;

    return UM_AdManager.IsBannerLoaded (bannerAdMobId);
  } // End Of >> BannerIsLoaded

  
  public bool BannerIsDisplay()
  {
    if (bannerAdMobId == 0)
      return false;
    return UM_AdManager.IsBannerOnScreen (bannerAdMobId);
  } // End Of >> BannerIsDisplay

  
  public void BannerRefresh()
  {
    if (bannerAdMobId == 0)
    {
      Debug.LogError ("# # # (Ads AD-MOB) ERROR AdMob BannerRefresh - 'banerAdMobId' = 0");
      return;
    }
    UM_AdManager.RefreshBanner (bannerAdMobId);
  } // End Of >> BannerRefresh


  public void BannerDestroy()
  {
    if (bannerAdMobId == 0)
    {
      Debug.LogError ("# # # (Ads AD-MOB) ERROR AdMob BannerDestroy - 'banerAdMobId' = 0");
      return;
    }
    UM_AdManager.DestroyBanner (bannerAdMobId);
  } // End Of >> BannerDestroy

  // ------------------------ //
  //      PRIVATE METHODS     //
  // ------------------------ //


  // Event fires when Banner is loaded with Ad.
  // You can start adding content to the screen once this event is fired.
  void OnBannerAdLoaded(string data)
  {
    // Each newly loaded ad keeps the banner alive and tells the registered callback that an AdMob
    // banner is on display.
    ResetTimer ();
    delegateFunction(CTE.ADVERTISE_CODE.BANNER_DISPLAY, CTE.ADVERTISE_SERVICE.ADMOB);
    Debug.Log("> > > (Ads STARTAPP) EVENT (iOS) NEW Banner has arrived");
  } // End Of >> OnBannerAdLoaded


  // Event Fires when Banner Fails to Load.
  // Use this event to modulate your user experience in case of Banner load fail.
  void OnBannerAdFailedToLoad(string bannerID)
  {
    Debug.LogError("# > > (Ads STARTAPP) EVENT (iOS) Banner Failed to Load");
  } // End Of >> OnBannerAdFailedToLoad


  // Event fires when Banner action view is opened.
  void OnBannerAdOpened(string bannerID)
  {
    Debug.Log("> > > (Ads STARTAPP) EVENT (iOS) Banner Opened");
  } // End Of >> OnBannerAdOpened


  // Event fires after Banner action controller is closed off screen
  void OnBannerAdClosed(string bannerID)
  {
    Debug.Log("> > > (Ads STARTAPP) EVENT (iOS) Banner Opened");
  } // End Of >> OnBannerAdClosed


  // Event fires when the user leaves the app through the Banner.
  void OnBannerAdLeftApplication(string bannerID)
  {
    Debug.Log("> > > (Ads STARTAPP) EVENT (iOS) Banner Left the App");
  } // End Of >> OnBannerAdLeftApplication
} // End Of >> public class ServiceAdMob
