/*
 * Runs the banner-advert rotation for the scene. Awake initialises the service layer and clears
 * pending push notifications. Start reads the last stored banner priority list and picks the first
 * network. Each Update then steps a state machine in the shared static BannerIosSts: a network is
 * created and shown in one frame, then watched every frame. When it stops reporting alive, it is
 * hidden and the other network is tried. The private helpers map an index in
 * ServiceAjax.advs_priority_banner to that network's display, create or destroy call.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
  public enum BannerIosType { TRY_STARTAPP, STARTAPP, TRY_ADMOB, ADMOB }
  /// <summary>
  /// Static, so every Manager instance reads and writes the same state; it starts at TRY_STARTAPP
  /// until Start reads the stored list.
  /// </summary>
  public static BannerIosType BannerIosSts = BannerIosType.TRY_STARTAPP;


  private int banner_inx_choice = -1;
  private float banner_delay = 5; 
  private float banner_timer;
  private bool banner_done;

  private float facebook_timer;


  // -----------------//
  //    M O N O       //
  // -----------------//
  bool  BannerAlreadyCreated_StartApp = false;
  /// <summary>
  /// These flags make each network's Create run only the first time its TRY state is reached; later
  /// visits only call Show again.
  /// </summary>
  bool  BannerAlreadyCreated_AdMob    = false;


  void Awake()
  {
    Debug.Log("* * * (MANAGER) >>> AWAKE <<<");
    INTRASERVICE.GlobalInit();
    INTRASERVICE.PushNotification_ClearAllMsgAndBadge();
  } // End Of >> void Awake


  void Start()
  {
    Debug.Log("* * * (MANAGER) >>> START <<<");
    string lastListBanner = Service<ServiceAjax>.Instance.PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_BANNER);

    // Split always returns at least one element, so an empty stored string yields "" and falls to
    // the default case.
    var lista = lastListBanner.Split(',');
    if (lista.Length > 0)
    {
      // Only the first entry decides; for example "BANNER_ADMOB,BANNER_STARTAPP" gives TRY_ADMOB.
      switch (lista[0])
      {
        case "BANNER_ADMOB":
          BannerIosSts = BannerIosType.TRY_ADMOB;
          Debug.Log("* * * (MANAGER) BANNER 'FIRST CHOICE' : ADMOB");
          break;
        case "BANNER_STARTAPP":
          BannerIosSts = BannerIosType.TRY_STARTAPP;
          Debug.Log("* * * (MANAGER) BANNER 'FIRST CHOICE' : STARTAPP");
          break;
        default:
          BannerIosSts = BannerIosType.TRY_STARTAPP;
          Debug.Log("* * * (MANAGER) BANNER 'FIRST CHOICE' using Default: STARTAPP");
          break;
      }
    }
    else
    {
      BannerIosSts = BannerIosType.TRY_STARTAPP;
      Debug.Log("* * * (MANAGER) BANNER 'FIRST CHOICE' using Default: STARTAPP");
    }
  } // End Of >> void Start


  void Update ()
  {
    // TRY states last one frame and then move to their watching state. A dead banner sends control
    // to the other TRY state, so the networks alternate: STARTAPP dies → TRY_ADMOB → ADMOB dies →
    // TRY_STARTAPP.
    switch (BannerIosSts)
    {
      case BannerIosType.TRY_ADMOB:
        if (BannerAlreadyCreated_AdMob == false)
        {
          BannerAlreadyCreated_AdMob = true;
          INTRASERVICE.AdsBanner_Create_AdMob();
          INTRASERVICE.AdsBanner_Show_AdMob();
        }
        else
        {
          INTRASERVICE.AdsBanner_Show_AdMob();
        }
        BannerIosSts = BannerIosType.ADMOB;
        break;

      case BannerIosType.ADMOB:
        if (INTRASERVICE.AdsBanner_IsAlive_AdMob() == false)
        {
          Debug.Log("* * * (MANAGER) BANNER Shifting to StartApp");
          // Hiding before switching keeps the failed banner off screen while the other network is
          // shown.
          INTRASERVICE.AdsBanner_Hide_AdMob();
          BannerIosSts = BannerIosType.TRY_STARTAPP;
        }
        break;

      case BannerIosType.TRY_STARTAPP:
        if (BannerAlreadyCreated_StartApp == false)
        {
          BannerAlreadyCreated_StartApp = true;
          INTRASERVICE.AdsBanner_Create_StartApp();
          INTRASERVICE.AdsBanner_Show_StartApp();
        }
        else
        {
          INTRASERVICE.AdsBanner_Show_StartApp();
        }
        BannerIosSts = BannerIosType.STARTAPP;
        break;

      case BannerIosType.STARTAPP:
        if (INTRASERVICE.AdsBanner_IsAlive_StartApp() == false)
        {
          Debug.Log("* * * (MANAGER) BANNER Shifting to AdMob");
          INTRASERVICE.AdsBanner_Hide_StartApp();
          BannerIosSts = BannerIosType.TRY_ADMOB;
        }
        break;
    }
    
    
    // While banner_done is false, this re-arms every banner_delay seconds; at Time.time 12 it sets
    // banner_timer to 17.
    if (!banner_done && Time.time >= banner_timer)
    {
      banner_timer = Time.time + banner_delay;
    }
    
    
    // Re-arms two seconds ahead each time it expires.
    if(Time.time > facebook_timer)
    {
      facebook_timer = Time.time + 2;
    }        
  } // End Of >> void Update


  // -----------------//
  //    M E T H O D   //
  // -----------------//

  /// <summary>
  /// Utilizado p/ sabes se a referido mediador é um banner e se está sendo exibido
  /// </summary>
  private bool BannerChoiceIsDisplay(int choice)
  {
    // choice must be a valid index into advs_priority_banner; any key other than the three banner
    // networks returns false.
    CTE.ADVERTISE_LIST key = ServiceAjax.advs_priority_banner[choice];

    switch (key)
    {
      case CTE.ADVERTISE_LIST.BANNER_ADMOB:
        return INTRASERVICE.AdsBanner_IsDisplay_AdMob();

      case CTE.ADVERTISE_LIST.BANNER_REVMOB:
        return INTRASERVICE.AdsBanner_IsDisplay_RevMob();

      case CTE.ADVERTISE_LIST.BANNER_STARTAPP:
        return INTRASERVICE.AdsBanner_IsDisplay_StartApp();
    } // End Of >> case

    return false;
  } // End Of >> BannerChoiceIsDisplay


  /// <summary>
  /// Utilizado p/ criar o banner.
  /// </summary>
  private void BannerChoiceCreate(int choice)
  {
    // Uses the same index rule; a key other than the three listed networks creates nothing.
    CTE.ADVERTISE_LIST key = ServiceAjax.advs_priority_banner[choice];

    switch (key)
    {
      case CTE.ADVERTISE_LIST.BANNER_ADMOB:
        INTRASERVICE.AdsBanner_Create_AdMob();
        break;

      case CTE.ADVERTISE_LIST.BANNER_REVMOB:
        INTRASERVICE.AdsBanner_Create_RevMob();
        break;

      case CTE.ADVERTISE_LIST.BANNER_STARTAPP:
        INTRASERVICE.AdsBanner_Create_StartApp();
        break;
    }
  } // End Of >> BannerChoiceCreate


  /// <summary>
  /// Utilizado p/ destruir o banner.
  /// </summary>
  private void BannerChoiceDestroy(int choice)
  {
    CTE.ADVERTISE_LIST key = ServiceAjax.advs_priority_banner[choice];

    switch (key)
    {
      case CTE.ADVERTISE_LIST.BANNER_ADMOB:
        INTRASERVICE.AdsBanner_Destroy_AdMob();
        break;

      case CTE.ADVERTISE_LIST.BANNER_REVMOB:
        INTRASERVICE.AdsBanner_Destroy_RevMob();
        break;

      case CTE.ADVERTISE_LIST.BANNER_STARTAPP:
        INTRASERVICE.AdsBanner_Destroy_StartApp();
        break;
    }
  } // End Of >> BannerChoiceDestroy
} // End Of >> public class Manager
