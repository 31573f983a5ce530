using System;


// Constants shared by INTRASERVICE and the Service* scripts: the codes the ad and store services
// report, the ad networks, the PlayerPrefs counters sent in the reports, and the structs passed
// between them.
namespace CTE
{
  /// <summary>
  /// What an ad network reports through INTRASERVICE.myCallBack_Advertise.
  /// </summary>
  public enum ADVERTISE_CODE
  {
    BANNER_CLICK,
    BANNER_DISPLAY,
    VIDEO_REWARD_OK,
    VIDEO_REWARD_ABORT
  } // End Of >> public enum ADVERTISE_CODE


  public enum ADVERTISE_SERVICE
  {
    ADMOB,
    STARTAPP,
    REVMOB,
    UNITYADS,
    VUNGLE
  } // End Of >> public enum ADVERTISE_SERVICE


  /// <summary>
  /// Names as the server writes them in its priority lists: TYPE_NETWORK, TYPE being one of
  /// ServiceAjax.ADVS_TYPE. ServiceAjax.AdvsString2List appends the networks the server did not
  /// list in this order, so the order is the default priority.
  /// </summary>
  public enum ADVERTISE_LIST
  {
    NONE,
    BANNER_STARTAPP,
    BANNER_ADMOB,
    BANNER_REVMOB,
    VIDEO_UNITYADS,
    VIDEO_STARTAPP,
    VIDEO_VUNGLE
  } // End Of >> public enum ADVERTISE_LIST


  /// <summary>
  /// What the store reports through INTRASERVICE.DelegatePurchase.
  /// </summary>
  public enum InAPP_CODE
  {
    INFO_RECEIVED,
    PURCHASE_OK,
    PURCHASE_ERROR,
    PURCHASE_DENIED,
    PURCHASE_CONSUMED,
    CB_STORE_REDEEM
  } // End Of >> public enum InAPP_CODE


  /// <summary>
  /// One per OWN enum, each stored under its own PPref string.
  /// </summary>
  public enum OWN_TYPE
  {
    LEVEL,
    SKIN,
    INVENTORY,
    ATTRIBUTE
  } // End Of >> public enum OWN_TYPE


  /// <summary>
  /// Each name is its PlayerPrefs key, and its first three letters give the type ServiceAjax
  /// reads and writes it with: Int_ an int, Str_ a string.
  /// </summary>
  public enum PPref
  {
    Int_Awake,
    Int_Play,
    Int_Stage,
    Int_TimeGameTot,
    Int_TimeGameMax,
    Int_Share,
    Int_Promo,
    Int_MsgInx,
    Int_Cash,
    Int_Buy,
    Int_BuyERROR,
    Int_BuyCashTier1,
    Int_BuyCashTier2,
    Int_BuyCashTier3,
    Int_BuyCashTier4,
    Int_BuyCashTier5,
    Int_BuyCashTier6,
    Int_BnrLoad,
    Int_BnrLoad_AdMob,
    Int_BnrLoad_RevMob,
    Int_BnrLoad_StartApp,
    Int_BnrClick,
    Int_VideoShow,
    Int_VideoShow_UnityAds,
    Int_VideoShow_StartApp,
    Int_VideoShow_Vungle,
    Int_VideoClick,
    Int_VideoDone,
    Int_VideoError,
    Int_EveryplayRec,
    Int_EveryplayShare,
    // -----
    Str_AppName,
    Str_Version,
    Str_OS,
    Str_Hardware,
    Str_Language,
    Str_Age,
    Str_Gender,
    Str_GameSocialID,
    Str_GameSocialName,
    Str_GameSocialUnder,
    Str_PushID,
    Str_PushMsgID,
    Str_PushMsgType,
    Str_PushMsgText,
    Str_PushMsgWait,
    Str_PushMsgInxRX,
    Str_OwnedLevel,
    Str_OwnedSkin,
    Str_OwnedInventory,
    Str_OwnedAttribute
  } // End Of >> public enum PPref


  /// <summary>
  /// A store product as the store describes it; a new value, all null, stands for "no details yet".
  /// </summary>
  public struct STORE_DETAILS
  {
    public string descr;
    public string currency;
    public string price;
  } // End Of >> public struct STORE_DETAILS


  /// <summary>
  /// One promoted app from the server's LINK reply. A struct, as ServiceAjax fills one value and
  /// adds a copy of it per app.
  /// </summary>
  public struct APP_INFO_STRUCT
  {
    public string descr;
    public string url_site;
    public string url_icon;
  } // End Of >> public struct APP_INFO_STRUCT


  /// <summary>
  /// A Facebook user: the one logged in, or a friend with the score read from the scores API.
  /// A struct, so a new value is the empty user and copies never share changes.
  /// </summary>
  [Serializable]
  public struct FACEBOOK_USER
  {
    public string ID;
    public string FullName;
    public string PictureURL;
    public int Score;
    public bool IsValid { get { return !string.IsNullOrEmpty(ID); } }
  } // End Of >> public struct FACEBOOK_USER
} // End Of >> namespace CTE
