/*
 * Fetches a set of endpoint links from a fixed address and then keeps posting usage statistics,
 * info updates and purchase receipts as web forms, applying whatever the server answers. Init
 * stores app details, flags a first install and calls GetLinks. Its coroutine parses the XML
 * reply, caches the links in PlayerPrefs and sets isReady. Update then sends a first STAT report
 * and keeps resending STAT or INFO on timers measured by report_timer, which SendReport resets.
 * Counters put on a form are remembered in formSentValue, so an OK reply subtracts exactly what
 * was reported. The PPref helpers route every saved value by the first three letters of its key
 * name.
 */
using System;
using System.Collections;
using UnityEngine;

using System.Collections.Generic;
using System.Xml;

#region (AJAX) - Service to Send-Receive Report via WWW (User Info&Stat)
// -----------------------------------------------------------------------------------------------
// -----------------------------------------------------------------------------------------------
// -----------------------------------------------------------------------------------------------
// -----------------------------------------------------------------------------------------------
//                                                                          (AJAX) - Service Info

public class ServiceAjax : Service<ServiceAjax>
{
    private string         url              = "http://www.melneno.net/MelneNoGetLinks.php";
    /// <summary>
    /// These starting values are replaced by AddPassword each time a form is built.
    /// </summary>
    private string         user             = "100000";
    private string         pssw             = "0";

    /// <summary>
    /// Becomes true only when a link reply carries STS "OK". It gates the first report in Update
    /// and every send in SendReport and SendRecpReport.
    /// </summary>
    private bool    isReady;
    private bool    serviceInitiated;
    /// <summary>
    /// Set by the first OK report reply. It switches Update from STAT retries to INFO reports and
    /// stops AddBody from adding the last session time again.
    /// </summary>
    private bool    first_stat_done         = false;
    /// <summary>
    /// Makes sure Config_LAST_TIME_PLAYING is added to the total only once per run, even when STAT
    /// is resent before the first OK.
    /// </summary>
    private bool    last_time_added         = false;

    /// <summary>
    /// Filled by FacebookIdReceived. While it is longer than 3 characters and the flag below is
    /// false, Update sends INFO every 20 seconds. The flag is set once a reply's FACE value
    /// contains the ID.
    /// </summary>
    private string  facebook_ID             = string.Empty;
    private bool    facebookID_was_set      = false;

    /// <summary>
    /// Filled by PushIdReceived. It is confirmed once a reply's STS_PushID contains "OK", which
    /// ends the 20-second INFO cycle for it.
    /// </summary>
    private string  push_ID                 = string.Empty;
    private bool    pushID_was_set          = false;
    
    /// <summary>
    /// An empty string means no link is loaded yet. InterPromoSite and InterRateSite check for that
    /// and log an error instead of opening a page.
    /// </summary>
    private static string  promoLink        = string.Empty;
    private static string  rateLink         = string.Empty;
    

    private static string  statLink         = string.Empty;
    private static string  infoLink         = string.Empty;
    private static string  faceLink         = string.Empty;
    private static string  recpLink         = string.Empty;
    /// <summary>
    /// Text of the DATE element from the last OK link reply.
    /// </summary>
    private static string  date;
    /// <summary>
    /// Seconds since the last SendReport call. Update adds frame time to it and compares it with
    /// the 15, 20 or 40 second intervals.
    /// </summary>
    private static float   report_timer     = 0f;

    private static string  userDeviceID     = string.Empty;

    private bool            first_pregame   = true;
    private bool            last_pregame    = false;

    // *****************************************************
    private bool                        trying_first_report = false; 
    /// <summary>
    /// Maps a counter key name to the value MyAddField last put on a form. On an OK reply,
    /// MySubField subtracts that value, so events counted while the request was in flight survive.
    /// Example: Int_Play 5 is sent and 2 more plays happen before the reply, making 7; after OK, 7
    /// - 5 = 2 remains.
    /// </summary>
    private Dictionary<string, int>     formSentValue = new Dictionary<string, int>();
    // *****************************************************
        

    // *****************************************************
    public static Dictionary<string,CTE.APP_INFO_STRUCT> app_info = new Dictionary<string,CTE.APP_INFO_STRUCT>();
    
    /// <summary>
    /// Ad order per ad kind. Within this class they are built only in Awake, from the strings
    /// GetLinks saved on an earlier run.
    /// </summary>
    public static List<CTE.ADVERTISE_LIST> advs_priority_banner = new List<CTE.ADVERTISE_LIST>();
    public static List<CTE.ADVERTISE_LIST> advs_priority_video = new List<CTE.ADVERTISE_LIST>();
    public static List<CTE.ADVERTISE_LIST> advs_priority_inter = new List<CTE.ADVERTISE_LIST>();
    
    // *****************************************************

    // ----------------------------------------------------------
    public enum PPrefLocal {
        /// <summary>
        /// Each name is used directly as a PlayerPrefs key through ToString, and Awake seeds it as
        /// an empty string. Config_STATUS ends up "OK" or "ERROR" after each link fetch.
        /// </summary>
        Config_STATUS, 
        /// <summary>
        /// Cached copies of the server links, read back when a link fetch fails.
        /// </summary>
        Config_URL_FACE, 
        Config_URL_INFO, Config_URL_STAT, 
        Config_URL_PROMO, Config_URL_RATE, 
        Config_URL_RECP, 
        /// <summary>
        /// Stored only when the server sends a positive integer.
        /// </summary>
        Config_SWITCH_TIME, 
        // -----
        Config_ALREADY_INSTALLED,
        /// <summary>
        /// "1" makes SendReport return at once. It is set by a CMD=STOP reply and reset to "0" on a
        /// first install.
        /// </summary>
        Config_STOP_SEND_REPORT,
        // -----
        Config_PURCHASE_PRODUCT_ID,
        /// <summary>
        /// The three purchase keys hold the pending receipt, so retries called with empty arguments
        /// resend the stored values.
        /// </summary>
        Config_PURCHASE_RECEIPT_SIGNATURE,
        Config_PURCHASE_JSON,
        // -----
        Config_LAST_TIME_PLAYING,
        /// <summary>
        /// Comma-separated ad lists as last received, turned into lists by AdvsString2List in
        /// Awake.
        /// </summary>
        Config_LAST_PRIORITY_LIST_RECEIVED_BANNER,
        Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO,
        Config_LAST_PRIORITY_LIST_RECEIVED_INTER,
    }
    // ----------------------------------------------------------
    private static int msg_seq      = 0;
    /// <summary>
    /// "1" on a first install until an OK reply sets it to "0". Otherwise it stays empty until
    /// then. It is sent as the First field.
    /// </summary>
    private static string appFirst  = string.Empty;
    private static string userCountry      = string.Empty;
    
    // ----------------------------------------------------------
    private void Awake()
    {
        // Inicializar Config das pPrefas
        foreach (CTE.PPref ppref in System.Enum.GetValues(typeof(CTE.PPref)))
        {
            // Keys shorter than 7 characters are skipped. The first three characters pick the
            // type: "Str" keys are seeded with an empty string, and "Int" or "UST" keys with 0.
            // Existing values are never overwritten.
            string key = ppref.ToString();
            if (key.Length < 7) continue;
            string prfx = key.Substring(0,3);
            // Inicializar vazio as Strings
            if (prfx == "Str")
            {
                if (!PlayerPrefs.HasKey(key)) PlayerPrefs.SetString(key, string.Empty);
            }
            // Inicializar zerado os Ints
            if (prfx == "Int" || prfx == "UST")
            {
                if (!PlayerPrefs.HasKey(key)) PlayerPrefs.SetInt(key, 0);
            }
        }
        
        // Every local config key gets an empty string if it has none, so later reads have
        // something stored.
        foreach (ServiceAjax.PPrefLocal local in System.Enum.GetValues(typeof(ServiceAjax.PPrefLocal)))
        {
            string key = local.ToString();
            if (!PlayerPrefs.HasKey(key)) PlayerPrefs.SetString(key, string.Empty);
        }
        
        // Carregar as Configs de Propaganda (guardada na ultima vez)
        advs_priority_banner = AdvsString2List(PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_BANNER), ServiceAjax.ADVS_TYPE.BANNER);
        // On a first run the stored strings are empty, so AdvsString2List returns only that kind's
        // entries in enum order.
        advs_priority_video = AdvsString2List(PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO), ServiceAjax.ADVS_TYPE.VIDEO);
        advs_priority_inter = AdvsString2List(PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_INTER), ServiceAjax.ADVS_TYPE.INTER);
    }
	/// <summary>
	/// Sends one STAT report as soon as the links are ready, then repeats a report whenever its
	/// interval has passed.
	/// </summary>
	private void Update () 
    {
        if (isReady && !trying_first_report)
        {
            // The flag makes the first report happen only once. The 1 gives SendReport a budget of
            // one resend on failure.
            trying_first_report = true;
            Debug.Log("* * * (Ajax) * * * * * * SEND-WWW (STAT): FIRST");
            SendReport("STAT", 1);
        }
        
        // SendReport sets this back to 0 even when it returns early, so while not ready or
        // switched off, Update still calls it once per interval.
        report_timer += Time.deltaTime;

        float   timeout_to_repeat = 0f;

        string  msg = string.Empty;
        string  cmd = string.Empty;
        
        // Before the first OK, STAT is retried every 15 seconds. After it, INFO is sent every 20
        // seconds while a Facebook or push ID waits for confirmation, and every 40 seconds
        // otherwise.
        if (first_stat_done)
        {
            // The ID counts only when longer than 3 characters. The Facebook ID is checked before
            // the push ID, so the push ID waits its turn.
            if (!facebookID_was_set && facebook_ID.Length > 3)
            {
                timeout_to_repeat = 20f;
                cmd = "INFO";
                msg = "ID:Facebook";
            }
            else            
            if (!pushID_was_set && push_ID.Length > 3)
            {
                timeout_to_repeat = 20f;
                cmd = "INFO";
                msg = "ID:PushID";
            }
            else
            {
                timeout_to_repeat = 40f;
                msg = "Time Out";
                cmd = "INFO";
            }
        }
        else
        {
            timeout_to_repeat = 15f;
            msg = "FIRST 'AGAIN'";
            cmd = "STAT";
        }

        // The test uses >, so with a 40-second interval a report goes out on the first frame after
        // 40 seconds have passed. SendReport then resets the timer.
        if (report_timer > timeout_to_repeat)
        {
            Debug.Log("* * * (Ajax) * * * * * * SEND-WWW (" + cmd + "): " + msg);
            SendReport(cmd, 1);
        }

    }
    private void OnApplicationPause(bool pauseStatus)
    {
    }
    private void OnApplicationQuit()
    {
        // Writes pending PlayerPrefs changes to disk before the app exits.
        PlayerPrefs.Save();
        Debug.Log("* * * (Ajax) 'App was QUIT' ");
    }
    
    // ----------------------------------------------------------
    public bool IsReady()
    {
        // True only after a link reply with STS "OK".
        return isReady;
    }

    // ----------------------------------------------------------
    private void GetDeviceID()
    {
        // Kept in a static field and sent as DeviceID in every report and receipt form.
        userDeviceID = SystemInfo.deviceUniqueIdentifier;
        
        Debug.Log("* * * (Ajax) Get DEVICE 'ID' = " + userDeviceID);
    }

    // ----------------------------------------------------------
    public bool Init(string appName, string appVersion)
    {
        // These Str_ values are read back by AddBody for every report. The OS value is fixed to
        // "ANDROID".
        PPrefStrSet(CTE.PPref.Str_AppName, appName); 
        PPrefStrSet(CTE.PPref.Str_Version, appVersion);
        PPrefStrSet(CTE.PPref.Str_Hardware, Application.platform.ToString());
        PPrefStrSet(CTE.PPref.Str_Language, Application.systemLanguage.ToString());
        PPrefStrSet(CTE.PPref.Str_OS, "ANDROID");
        GetDeviceID();

        // Any value other than "1", including the empty string seeded by Awake, counts as a first
        // install. Reports are switched back on and appFirst is set to "1".
        string already_installed = PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_ALREADY_INSTALLED);
        if (already_installed == string.Empty || already_installed != "1")
        {
            PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_ALREADY_INSTALLED, "1");
            PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_STOP_SEND_REPORT, "0");
            appFirst = "1";
        }

        // Each Init adds one awake. The count is reported and then reduced by MySubField after an
        // OK reply.
        PPrefIntAdd(CTE.PPref.Int_Awake, 1);
        
        serviceInitiated = true;
        
        // Starts with a budget of 3. GetLinks subtracts one before each request and retries while
        // the budget is above 0, so at most 3 requests are made.
        GetLinks(3);
     
        return true;
    }

    // ----------------------------------------------------------
    public void FacebookIdReceived(string _facebook_ID)
    {
        Debug.Log("* * * (Ajax) Facebook ID received, sending to server: " + _facebook_ID);
        // Only stored here. Update sends it in an INFO report once the first STAT has been
        // answered OK.
        facebook_ID = _facebook_ID;
    }

    /// <summary>
    /// Stored for AddBody. Update sends it in an INFO report after the first OK and until the reply
    /// confirms it.
    /// </summary>
    public void PushIdReceived(string _push_ID)
    {
        Debug.Log("* * * (Ajax) Push ID received, sending to server: " + _push_ID);
        push_ID = _push_ID;
    }

    // ----------------------------------------------------------
    public void PromoRedirectStat()
    {
        // Counts the redirect in Int_Promo, which goes out with the next report.
        Debug.Log("* * * (Ajax) Go to InterPromo" + promoLink);
        PPrefIntAdd(CTE.PPref.Int_Promo, 1);
    }
    public void InterPromoSite()
    {
        // Empty means neither an OK link reply nor the cache supplied a promo link.
        if (promoLink == string.Empty)
        {
            Debug.LogError("# # # (Ajax) Go to InterPromo: but NO LINK Loaded yet !");
        }
        else
        {
            Debug.Log("* * * (Ajax) Go to InterPromo: " + promoLink);
            Application.OpenURL(promoLink);
        }
    }
    public void InterRateSite()
    {
        // Same check as InterPromoSite, for the rate link.
        if (rateLink == string.Empty)
        {
            Debug.LogError("# # # (Ajax) Go to Rate Link: but NO LINK Loaded yet !");
        }
        else
        {
            Debug.Log("* * * (Ajax) Go to Rate Link: " + rateLink);
            Application.OpenURL(rateLink);
        }
    }
    
    
    // ----------------------------------------------------------
    public void StoreRedeem()
    {
        // Without this key, AddBody leaves the store values out of the INFO sent now. The next OK
        // reply compares the server's store values again and writes the key back.
        PlayerPrefs.DeleteKey("AjaxStoreRedeemAlreadyDone");
        Debug.Log("* * * (Ajax) * * * * * * SEND-WWW (INFO): Store Redeem");
        SendReport("INFO", 1);
    }

    // ----------------------------------------------------------
    public void SendApplerecpCheck(string product_id, string receipt_signature, string json)
    {
        // The budget of 6 allows up to six resends after a failed reply.
        SendRecpReport(product_id, receipt_signature, json, 6);
    }

    #region ----- Send his Report Service -----
    // ----------------------------------------------------------

    // ----------------------------------------------------------
    private void AddPassword(WWWForm form)
    {
        // A new random generator on each call gives a 6-digit value from 100000 to 999998, since
        // Next excludes its upper bound.
        System.Random rxr = new System.Random();
        int rnd = rxr.Next(100000,999999);
        user = "LanroBex";
        pssw = rnd.ToString();
    
        // All parts come from the local clock at the moment the form is built.
        int dom = DateTime.Now.Day;
        int mon = DateTime.Now.Month;
        int ano = DateTime.Now.Year % 100;
        int hor = DateTime.Now.Hour;
        int mnt = DateTime.Now.Minute;
        int seg = DateTime.Now.Second;

        // Example: day 15, minute 20, hour 10, month 3, second 30 gives (15+20)*997 + 70 + 15 + 90
        // = 35070. AvrGCall is then 70 and LastError is 35.
        int sum = (dom+mnt)*997 + hor*7 + mon*5 + seg*3;
        int AvrGCall = sum % 1000;
        int LastError = sum / 1000;

        // Two-digit fields with a two-digit year, for example day 5 month 7 is written "05/07".
        string dtm =  String.Format("{0:D2}/{1:D2}/{2:D2}-{3:D2}:{4:D2}:{5:D2}", dom, mon, ano, hor, mnt, seg);
        
        form.AddField("Date", dtm);
        
        form.AddField("user", user);
        form.AddField("pssw", pssw);
        form.AddField("PSel", "1");
        
        form.AddField("AvrGCall", AvrGCall.ToString());
        form.AddField("LastError", LastError.ToString());

    }
    
    // ----------------------------------------------------------
    private void AddHeader(WWWForm form)
    {
        // The sequence number is persisted and incremented for every form, including link and
        // receipt forms. It is saved before sending, so failed requests still use up numbers.
        msg_seq = PPrefIntGet(CTE.PPref.Int_MsgInx);
        msg_seq ++;
        PPrefIntSet(CTE.PPref.Int_MsgInx, msg_seq);
        
        form.AddField("msg", msg_seq);
        form.AddField("app", KEY.appName);
        form.AddField("Version", KEY.appVersion);
        form.AddField("DevName", SystemInfo.deviceName);
        form.AddField("dev", "ANDROID");
    }

    // ----------------------------------------------------------
    private void AddBody(WWWForm form)
    {
        // ------------
        form.AddField("DeviceID", userDeviceID);
        // The ID fields are sent as they stand, empty until their callbacks have run.
        form.AddField("FacebookID", facebook_ID);
        form.AddField("PushID", push_ID);
        form.AddField("Country", userCountry);
        
        form.AddField("First", appFirst);
        
        // --- User INFO
        form.AddField("Hardware", PPrefStrGet(CTE.PPref.Str_Hardware));
        form.AddField("OS", PPrefStrGet(CTE.PPref.Str_OS));
        form.AddField("Model", SystemInfo.deviceModel);
        form.AddField("Language", PPrefStrGet(CTE.PPref.Str_Language));
        form.AddField("Age", PPrefStrGet(CTE.PPref.Str_Age));
        form.AddField("Gender", PPrefStrGet(CTE.PPref.Str_Gender));
        form.AddField("GameSocialID", PPrefStrGet(CTE.PPref.Str_GameSocialID));
        form.AddField("GameSocialName", PPrefStrGet(CTE.PPref.Str_GameSocialName));
        form.AddField("GameSocialUnder", PPrefStrGet(CTE.PPref.Str_GameSocialUnder));
        
        // The key is missing on a first run and after StoreRedeem, so until an OK reply has
        // handled the server's store data, only the local counters are reported.
        if (PlayerPrefs.HasKey("AjaxStoreRedeemAlreadyDone")) // Evita 'Sobe Onda' no Primeiro Jogo !
        {
            form.AddField("Cash", PPrefStrGet(CTE.PPref.Int_Cash));
            form.AddField("OwnedLevel", PPrefStrGet(CTE.PPref.Str_OwnedLevel));
            form.AddField("OwnedSkin", PPrefStrGet(CTE.PPref.Str_OwnedSkin));
            form.AddField("OwnedInventory", PPrefStrGet(CTE.PPref.Str_OwnedInventory));
            form.AddField("OwnedAttribute", PPrefStrGet(CTE.PPref.Str_OwnedAttribute));
        }
        else
        {
            Debug.Log("* * * (Ajax) Sendig STAT FIRST RUN, 'NOT' sending Store Vlaues");
        }
        
        // --- PUSH Infos
        form.AddField("PushMsgID", PPrefStrGet(CTE.PPref.Str_PushMsgID));
        form.AddField("PushMsgType", PPrefStrGet(CTE.PPref.Str_PushMsgType));
        form.AddField("PushMsgInxRX", PPrefStrGet(CTE.PPref.Str_PushMsgInxRX));
        form.AddField("PushMsgWait", PPrefStrGet(CTE.PPref.Str_PushMsgWait));
        form.AddField("PushMsgText", PPrefStrGet(CTE.PPref.Str_PushMsgText));
        
        // On the first body of a run, the last session's playing time is added to the total once.
        if (!first_stat_done && !last_time_added)
        {
            int time_played = PPrefIntGet(CTE.PPref.Int_TimeGameTot);
            time_played += PPrefLocalIntGet(ServiceAjax.PPrefLocal.Config_LAST_TIME_PLAYING);
            PPrefIntSet(CTE.PPref.Int_TimeGameTot, time_played);
            last_time_added = true;
        }
        // The max is raised whenever the last session time exceeds it, on every body built.
        int time_played_max = PPrefIntGet(CTE.PPref.Int_TimeGameMax);
        int time_played_now = PPrefLocalIntGet(ServiceAjax.PPrefLocal.Config_LAST_TIME_PLAYING);
        if (time_played_now > time_played_max) PPrefIntSet(CTE.PPref.Int_TimeGameMax, time_played_now);
        
        // --- OTHER Infos
        MyAddField(form, "TimeGameTot" , CTE.PPref.Int_TimeGameTot );  
        // Each counter goes through MyAddField, which records the sent value. TimeGameTot and
        // TimeGameMax are not passed to MySubField on OK, so they keep accumulating while the
        // others are reduced.
        MyAddField(form, "TimeGameMax" , CTE.PPref.Int_TimeGameMax );
        MyAddField(form, "Awake"       , CTE.PPref.Int_Awake       );
        MyAddField(form, "Play"        , CTE.PPref.Int_Play        );
        MyAddField(form, "Stage"       , CTE.PPref.Int_Stage       );
        
        MyAddField(form, "Promo"       , CTE.PPref.Int_Promo       );
        MyAddField(form, "Share"       , CTE.PPref.Int_Share       );
            
        MyAddField(form, "BnrLoad"     , CTE.PPref.Int_BnrLoad     );
        MyAddField(form, "BnrLoadAdMob", CTE.PPref.Int_BnrLoad_AdMob);
        MyAddField(form, "BnrLoadStartApp", CTE.PPref.Int_BnrLoad_StartApp);
        
        MyAddField(form, "BnrLoadRevMob", CTE.PPref.Int_BnrLoad_RevMob);            
        MyAddField(form, "BnrClick"    , CTE.PPref.Int_BnrClick    );

        MyAddField(form, "VidShow"     , CTE.PPref.Int_VideoShow   );
        MyAddField(form, "VidError"    , CTE.PPref.Int_VideoError  );
        MyAddField(form, "VidDone"     , CTE.PPref.Int_VideoDone   );
        MyAddField(form, "VidClick"    , CTE.PPref.Int_VideoClick  );
        
        MyAddField(form, "VidShowUnityAds",  CTE.PPref.Int_VideoShow_UnityAds);
        MyAddField(form, "VidShowStartApp",  CTE.PPref.Int_VideoShow_StartApp);
        MyAddField(form, "VidShowVungle",    CTE.PPref.Int_VideoShow_Vungle);
            
        MyAddField(form, "BuyCashTier1" , CTE.PPref.Int_BuyCashTier1);
        MyAddField(form, "BuyCashTier2" , CTE.PPref.Int_BuyCashTier2);
        MyAddField(form, "BuyCashTier3" , CTE.PPref.Int_BuyCashTier3);
        MyAddField(form, "BuyCashTier4" , CTE.PPref.Int_BuyCashTier4);
        MyAddField(form, "BuyCashTier5" , CTE.PPref.Int_BuyCashTier5);
        MyAddField(form, "BuyCashTier6" , CTE.PPref.Int_BuyCashTier6); 
    }

    // ------------
    private void MyAddField(WWWForm form, string name, CTE.PPref key)
    {
        // Negative values are sent as 0. A zero value is left off the form but still recorded as
        // 0, so MySubField later subtracts nothing.
        int value = PPrefIntGet(key);
        if (value < 0) value = 0;
        string key_name = key.ToString();

        if (value > 0) form.AddField(name, value);

        // The record is overwritten by every form, so only the latest form's values are subtracted
        // on OK.
        if (formSentValue.ContainsKey(key_name)) 
            formSentValue[key_name] = value; 
        else
            formSentValue.Add(key_name, value);
        
        return;
    }
    private void MySubField(CTE.PPref key)
    {
        string  key_name = key.ToString();
        
        // Subtracts the recorded value from the current one and clamps at 0. Example: stored 9,
        // recorded 6, so 3 is kept. A key that was never recorded is logged and left unchanged.
        int value = PPrefIntGet(key);
        
        if (formSentValue.ContainsKey(key_name)) 
            value -= formSentValue[key_name]; 
        else
        {
            Debug.LogError("# # # (Ajax) 'MySubField' NO KEY at Dictionary: " + key_name);
        }
        
        if (value < 0) value = 0;

        PPrefIntSet(key, value);
        
        return;
    }
    
    // ----------------------------------------------------------
    private int    sendStatReport_attemps   = 1;
    /// <summary>
    /// Resend budgets per report kind. A call with tryouts above 0 sets the budget, and each failed
    /// reply uses one for a resend. A budget of 1 means at most two requests.
    /// </summary>
    private int    sendInfoReport_attemps   = 1;
    private int    sendRecpReport_attemps   = 1;

    /// <summary>
    /// Builds one STAT or INFO form and starts the coroutine that waits for its reply. tryouts 0 is
    /// used by retries and keeps the remaining budget.
    /// </summary>
    private void SendReport(string type, int tryouts = 0) 
    {
        if (tryouts > 0)
        {
            if (type == "STAT") sendStatReport_attemps = tryouts;
            if (type == "INFO") sendInfoReport_attemps = tryouts;
        }
        // Reset before the checks below, so Update waits a full interval even when nothing is
        // sent.
        report_timer = 0f;
        if (PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_STOP_SEND_REPORT) == "1")
        {
            Debug.Log("* * * (Ajax) 'Ajax' its 'OFF' !");
            return;
        }
        if (!isReady)
        {
            return;
        }
        // -----------------------------------------------------
		WWWForm form = new WWWForm();

        // The header bumps the sequence number first, then the time fields and the body are added.
        AddHeader(form);
        AddPassword(form);
        AddBody(form);
        
        form.AddField("type", type);
        string _url = string.Empty;
        if (type == "STAT") _url = statLink;
        if (type == "INFO") _url = infoLink;
        // Only STAT and INFO have links. Any other type, or a link still empty, ends here without
        // sending or using the budget.
        if (_url == string.Empty) 
        {
            Debug.LogError("# # # (Ajax) No " + type + " URL to send for !");
            return; 
        }
            
        Debug.Log("* * * (Ajax) Sendig " + type + " Report (msg:" + msg_seq + ") url: " + _url);
        // Links are stored without a scheme, so one is added here.
        string new_url = "http://" + _url;
        
        var www = new WWW(new_url, form);
        // Each type has its own coroutine so the right budget is used for its retry.
        if (type == "STAT") StartCoroutine(WaitForRequest_StatReport(www));
        if (type == "INFO") StartCoroutine(WaitForRequest_InfoReport(www));
    }

    /// <summary>
    /// Sends a purchase receipt for server checking. The purchase is always answered through
    /// INTRASERVICE, here or in the reply coroutine.
    /// </summary>
    private void SendRecpReport(string _product_id = "", string _receipt_signature = "", string _json = "", int tryouts = 0) 
    {
        // Without links or a receipt link, the purchase is answered as OK with no server check.
        if (!isReady)
        {
            INTRASERVICE.InApp_ApplePurchaseReply(_product_id, CTE.InAPP_CODE.PURCHASE_OK);
            Debug.LogError("# # # (Ajax) Not sending RECP 'Not Ready' !");
            return;
        }
        if (recpLink == string.Empty) 
        {
            INTRASERVICE.InApp_ApplePurchaseReply(_product_id, CTE.InAPP_CODE.PURCHASE_OK);
            Debug.LogError("# # # (Ajax) Not sending RECP 'No URL to send for' !");
            return; 
        }
        
        // A positive tryouts marks a new purchase: its data is saved so that retries, which pass
        // empty strings and 0, resend the same receipt.
        if (tryouts > 0)
        {
            sendRecpReport_attemps = tryouts;
            
            PlayerPrefs.SetString(ServiceAjax.PPrefLocal.Config_PURCHASE_PRODUCT_ID.ToString(), _product_id);
            PlayerPrefs.SetString(ServiceAjax.PPrefLocal.Config_PURCHASE_RECEIPT_SIGNATURE.ToString(), _receipt_signature);
            PlayerPrefs.SetString(ServiceAjax.PPrefLocal.Config_PURCHASE_JSON.ToString(), _json);
        }
        
        string  product_id          = string.Empty;
        string  receipt_signature   = string.Empty;
        string  json                = string.Empty;

        // Values are read back from PlayerPrefs, so first sends and retries build the same form.
        product_id          = PlayerPrefs.GetString(ServiceAjax.PPrefLocal.Config_PURCHASE_PRODUCT_ID.ToString());
        receipt_signature   = PlayerPrefs.GetString(ServiceAjax.PPrefLocal.Config_PURCHASE_RECEIPT_SIGNATURE.ToString());
        json                = PlayerPrefs.GetString(ServiceAjax.PPrefLocal.Config_PURCHASE_JSON.ToString());
        
        // -----------------------------------------------------
        
        WWWForm form = new WWWForm();

        // A receipt form carries the time fields and header but no report body.
        AddPassword(form);
        AddHeader(form);
        
        form.AddField("type", "RECP");
        form.AddField("DeviceID", userDeviceID);
        form.AddField("ProductID", product_id);
        form.AddField("Receipt", receipt_signature);
        form.AddField("Json", json);

        Debug.Log("* * * (Ajax) Sending RECP Report (msg:" + msg_seq + ") url: " + recpLink);
        string new_url = "http://" + recpLink;
        
        var www = new WWW(new_url, form);
        
        StartCoroutine(WaitForRequest_SendRecpReport(www));
    }

    #endregion
    #region ----- Get all Links Service -----
    // ----------------------------------------------------------
    
    private int getlinks_attemps = 1;
    
    /// <summary>
    /// Asks the fixed address for the link set. It is called from Init with a budget, and from its
    /// own coroutine on failure.
    /// </summary>
    private void GetLinks(int tryouts=0) 
    {
        if (tryouts > 0)
        {
            getlinks_attemps = tryouts;
        }
        Debug.Log("* * * (Ajax) Get LINKS : " + url);
        
        WWWForm form = new WWWForm();

        // The form has only the header and time fields, plus the type field.
        AddHeader(form);
        AddPassword(form);

        form.AddField("type", "LINK");
        
        // The budget is used before sending, so the coroutine retries only while it is still above
        // 0.
        getlinks_attemps --;
        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest_GetLinks(www));
    }
    
    // -----------------------------------------------------
    private IEnumerator WaitForRequest_GetLinks(WWW www)
    {
        // Yielding a WWW resumes the coroutine when the request has finished or failed.
        yield return www;
        bool  ok = false;
        
        if (www.error == null)
       {
           Debug.Log("* * * (Ajax) Get LINKS - 'Received': " + www.text);

            string xml_msg_sts = string.Empty;
            
            string xml_url_face = string.Empty;
            string xml_url_info = string.Empty;
            string xml_url_stat = string.Empty;
            string xml_url_promo = string.Empty;
            string xml_url_rate = string.Empty;
            string xml_url_recp = string.Empty;
            string xml_switch = string.Empty;

            string xml_date = string.Empty;


            try 
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(www.text);
                
                // Only top-level DATA elements are read. With several, later ones overwrite
                // earlier values.
                foreach (XmlElement DATA in xmlDoc.SelectNodes("DATA"))
                {
                    // STS must be "OK" for anything below except the ad lists and app info to take
                    // effect.
                    if (DATA.HasAttribute("STS"))
                        xml_msg_sts = DATA.GetAttribute("STS");
                    
                    XmlNode node = DATA.SelectSingleNode("DATE"); 
                    if (node != null) xml_date = node.InnerText;

                    node = DATA.SelectSingleNode("FACE"); 
                    if (node != null) xml_url_face = node.InnerText;
                        
                    node = DATA.SelectSingleNode("INFO"); 
                    if (node != null) xml_url_info = node.InnerText;

                    node = DATA.SelectSingleNode("STAT"); 
                    if (node != null) xml_url_stat = node.InnerText;
                    
                    node = DATA.SelectSingleNode("PROMO"); 
                    if (node != null) xml_url_promo = node.InnerText;
                    
                    node = DATA.SelectSingleNode("RATE"); 
                    if (node != null) xml_url_rate = node.InnerText;

                    node = DATA.SelectSingleNode("RECP"); 
                    if (node != null) xml_url_recp = node.InnerText;
                    
                    node = DATA.SelectSingleNode("SWITCH"); 
                    if (node != null) xml_switch = node.InnerText;

                    // *********************************************************************
                    // Advs Priority Lists
                    // *********************************************************************
                    node = DATA.SelectSingleNode("BANNER");
                    // The ad lists are saved as soon as they are parsed, even when STS is not OK.
                    // They become lists only in the next Awake.
                    if (node != null) PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_BANNER, node.InnerText);

                    node = DATA.SelectSingleNode("VIDEO");
                    if (node != null) PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO, node.InnerText);
                    
                    node = DATA.SelectSingleNode("INTER");
                    if (node != null) PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_INTER, node.InnerText);
                    
                    // ---
                    
                    //* * * * * * * * * * * * * * * * * * * * * * * * * * *
                    CTE.APP_INFO_STRUCT info;
                    // One info value is created before the loop and its fields are not cleared
                    // between APP elements, so an APP without a child keeps the previous APP's
                    // value.
                    info = new CTE.APP_INFO_STRUCT();
                    string _id = string.Empty;
                    XmlNodeList apps = DATA.SelectNodes("APP");
                    foreach (XmlNode app in apps)
                    {
                        _id = string.Empty;
                        foreach (XmlNode childrenNode  in app ) 
                        {
                            if (childrenNode.Name == "id") {_id = childrenNode.InnerText;}
                            if (childrenNode.Name == "descr") info.descr = childrenNode.InnerText;
                            if (childrenNode.Name == "site") info.url_site = childrenNode.InnerText;
                            if (childrenNode.Name == "icon") info.url_icon = childrenNode.InnerText;
                        }
                        
                        // APPs without an id are skipped, and a repeated id replaces the earlier
                        // entry.
                        if (_id != string.Empty) app_info[_id] = info;
                    }
                }
            }
            catch (Exception exc) 
            {
                // A parse error is only logged. Values read before it stay, so the STS check below
                // still decides.
                Debug.LogError("# # # (Ajax) Get Links 'XML' ERROR: " + exc.ToString());
            }
            // Only non-empty links replace the current link and its cached copy. Missing elements
            // keep whatever was loaded before.
            if (xml_msg_sts == "OK")
            {
                Debug.Log("* * * (Ajax) Get LINKS 'STS=OK': ");
                date = xml_date;
                
                if (xml_url_face != string.Empty)
                {
                    PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_URL_FACE, xml_url_face);
                    faceLink = xml_url_face;
                    Debug.Log("* * * (AW) Get LINKS 'CASH LINK' : " + faceLink);
                }
                if (xml_url_info != string.Empty)
                {
                    PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_URL_INFO, xml_url_info);
                    infoLink = xml_url_info;
                    Debug.Log("* * * (AW) Get LINKS 'CASH LINK' : " + infoLink);
                }
                if (xml_url_stat != string.Empty)
                {
                    PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_URL_STAT, xml_url_stat);
                    statLink = xml_url_stat;
                    Debug.Log("* * * (Ajax) Get LINKS 'STATYSTICS LINK' : " + statLink);
                }
                if (xml_url_promo != string.Empty)
                {
                    PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_URL_PROMO, xml_url_promo);
                    promoLink = xml_url_promo;
                    Debug.Log("* * * (AW) Get LINKS 'PROMO LINK' : " + promoLink);
                }
                if (xml_url_rate != string.Empty)
                {
                    PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_URL_RATE, xml_url_rate);
                    rateLink = xml_url_rate;
                    Debug.Log("* * * (AW) Get LINKS 'RATE LINK' : " + rateLink);
                }
                if (xml_url_recp != string.Empty)
                {
                    PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_URL_RECP, xml_url_recp);
                    recpLink = xml_url_recp;
                    Debug.Log("* * * (AW) Get LINKS 'RECP LINK' : " + recpLink);
                }
                if (xml_switch != string.Empty)
                {
                    int     switch_time = 0; 
                    // A non-numeric value parses to 0 and is ignored, like any value that is not
                    // positive.
                    int.TryParse(xml_switch, out switch_time);
                    if (switch_time > 0)
                    {
                        PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_SWITCH_TIME, xml_switch);
                        INTRASERVICE.AdsBanner_SetSwitchTime(switch_time);
                        Debug.Log("* * * (AW) Get LINKS 'SWITCH TIME' : " + recpLink);
                    }
                }
                PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_STATUS, xml_msg_sts);
                // Setting this lets Update start the first STAT report on its next frame.
                isReady = true;
                ok = true;
            }
        }
        else
        {
            Debug.LogError("# # # (Ajax) Get LINKS - ERROR - Message Not Recognized : " + www.error);
        }
        
        // On any failure the cached links are loaded and the status is set to ERROR. isReady stays
        // false, so reports wait while the retry runs.
        if (!ok)
        {
            faceLink = PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_URL_FACE);
            infoLink = PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_URL_INFO);
            statLink = PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_URL_STAT);
            promoLink = PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_URL_PROMO);
            rateLink = PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_URL_RATE);
            recpLink = PPrefLocalStrGet(ServiceAjax.PPrefLocal.Config_URL_RECP);
            PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_STATUS, "ERROR");
            
            if (getlinks_attemps > 0) GetLinks();
        }
    }

    #endregion
    #region // ----- Process Answers'  -----
    // ----------------------------------------------------------
    private bool ProcessReportAnswer(WWW www, string msg_type)
    {
        // Parses a "KEY=value;KEY=value" reply. Unknown keys are ignored, and a value is cut at
        // its first '='. It returns true only when STS is "OK".
        bool ok = false;
        if (www.error == null)
        {
            Debug.Log("* * * (Ajax) ** ** ** ** ** Msg RECEIVED-WWW (" + msg_type + "): " + www.text);
            string  sts = string.Empty;
            string  cmd = string.Empty;
            
            string  face = string.Empty;

            string  sts_pushID = string.Empty;
            string  sts_gameID = string.Empty;
            
            string  cash = string.Empty;
            string  ownedLevel = string.Empty;
            string  ownedSkin = string.Empty;
            string  ownedInventory = string.Empty;
            string  ownedAttribute = string.Empty;
            
            string[] parms = www.text.Split(';');
            for(int i=0; i< parms.Length; i++)
            {
                string[] parm = parms[i].Split('=');
                switch (parm[0])
                {
                    case "STS": sts = parm[1];              break;
                    case "CMD": cmd = parm[1];              break;
                    case "FACE": face = parm[1];            break;
                    
                    case "STS_PushID": sts_pushID = parm[1];    break;
                    case "STS_GameID": sts_gameID = parm[1];    break;
                    
                    case "Cash": cash = parm[1];            break;
                    case "OwnedLevel": ownedLevel = parm[1];break;
                    case "OwnedSkin": ownedSkin = parm[1];  break;
                    case "OwnedInventory": ownedInventory = parm[1];  break;
                    case "OwnedAttribute": ownedAttribute = parm[1];  break;
                }
            }

            // OK marks the first report as done, ends first-install mode and subtracts every
            // counter that MyAddField recorded.
            if (sts == "OK")
            {
                ok = true;
                first_stat_done = true;
                appFirst = "0";
                
                Debug.Log("* * * (Ajax) Message:OK (RESETING VALUES!)");
                MySubField(CTE.PPref.Int_Awake       );
                MySubField(CTE.PPref.Int_Play        );
                MySubField(CTE.PPref.Int_Stage       );
                
                MySubField(CTE.PPref.Int_Promo       );
                MySubField(CTE.PPref.Int_Share       );
                    
                MySubField(CTE.PPref.Int_BnrLoad     );
                MySubField(CTE.PPref.Int_BnrLoad_AdMob);
                MySubField(CTE.PPref.Int_BnrLoad_StartApp);
                
                MySubField(CTE.PPref.Int_BnrLoad_RevMob);            
                MySubField(CTE.PPref.Int_BnrClick    );

                MySubField(CTE.PPref.Int_VideoShow);
                MySubField(CTE.PPref.Int_VideoError     );
                MySubField(CTE.PPref.Int_VideoDone      );
                MySubField(CTE.PPref.Int_VideoClick     );
                
                MySubField(CTE.PPref.Int_VideoShow_UnityAds);
                MySubField(CTE.PPref.Int_VideoShow_StartApp);
                MySubField(CTE.PPref.Int_VideoShow_Vungle);
                    
                MySubField(CTE.PPref.Int_BuyCashTier1);
                MySubField(CTE.PPref.Int_BuyCashTier2);
                MySubField(CTE.PPref.Int_BuyCashTier3);
                MySubField(CTE.PPref.Int_BuyCashTier4);
                MySubField(CTE.PPref.Int_BuyCashTier5);
                MySubField(CTE.PPref.Int_BuyCashTier6);
              
                // Confirmation needs the sent ID to appear inside the FACE value.
                if (facebook_ID.Length > 3 && face.Contains(facebook_ID)) 
                {
                    Debug.Log("* * * (Ajax) Message:OK (Facebook ID Sent!)");
                    facebookID_was_set = true;
                }
                
                if (push_ID.Length > 3 && sts_pushID.Contains("OK"))
                {
                    Debug.Log("* * * (Ajax) Message:OK (PushID Sent!)");
                    pushID_was_set = true;
                }

                // ** * * * * * * * * * * ** 
                // Redeem Store (1a Vez)
                if (!PlayerPrefs.HasKey("AjaxStoreRedeemAlreadyDone"))
                {
                    // The key is set before comparing, so this server store merge runs once until
                    // StoreRedeem deletes the key again.
                    PlayerPrefs.SetString("AjaxStoreRedeemAlreadyDone", "TRUE");
                    Debug.Log("* * * (Ajax) Message:OK (Store REDEEM 'FIRST GAME LOAD'!)");
                    
                    INTRASERVICE.Cash_CompareItemWithServer(cash);
                    INTRASERVICE.Owned_CompareItemWithServer(CTE.OWN_TYPE.LEVEL, ownedLevel);
                    INTRASERVICE.Owned_CompareItemWithServer(CTE.OWN_TYPE.SKIN, ownedSkin);
                    INTRASERVICE.Owned_CompareItemWithServer(CTE.OWN_TYPE.INVENTORY, ownedInventory);
                    INTRASERVICE.Owned_CompareItemWithServer(CTE.OWN_TYPE.ATTRIBUTE, ownedAttribute);
                    
                    INTRASERVICE.Ajax_CallBAck_StoreWasUpdated();
                }
                
                // CMD=STOP switches off all later STAT and INFO sends, and the setting survives
                // restarts.
                if (cmd == "STOP")
                {
                    PPrefLocalStrSet(ServiceAjax.PPrefLocal.Config_STOP_SEND_REPORT, "1");
                    Debug.Log("* * * (Ajax) Message:OK ('Ajax' was 'TURNED OFF'!)");
                }
            }
            else
            {
                Debug.LogError("# # # (Ajax) Message:ERROR (STAT Received but STS not OK): " + www.text);
            }
        }
        else
       {
            Debug.LogError("# # # (Ajax) Message:ERROR (Message NOT fully Received) code: " + www.error);
       }
       return ok;
    }
    
    // ----------------------------------------------------------
    IEnumerator WaitForRequest_StatReport(WWW www)
    {
        // Waits for the STAT reply. If it is not OK and budget remains, it uses one and resends.
        yield return www;
        bool ok = ProcessReportAnswer(www, "STAT");
        if (!ok)
        {
            if (sendStatReport_attemps > 0)
            {
                Debug.Log("* * * (Ajax) * * * * * * SEND-WWW (STAT): NEW Attemp (" + sendStatReport_attemps + ")");
                sendStatReport_attemps--;
                SendReport("STAT", 0);
            }
        }
    }
    // ----------------------------------------------------------
    IEnumerator WaitForRequest_InfoReport(WWW www)
    {
        // Same retry rule as STAT, using the INFO budget.
        yield return www;
        bool ok = ProcessReportAnswer(www, "INFO");
        
        if (!ok)
        {
            if (sendInfoReport_attemps > 0)
            {
                Debug.Log("* * * (Ajax) * * * * * * SEND-WWW (INFO): NEW Attemp (" + sendInfoReport_attemps + ")");
                sendInfoReport_attemps--;
                SendReport("INFO", 0);
            }
        }
    }
    // ----------------------------------------------------------

    // ------------
    IEnumerator WaitForRequest_SendRecpReport(WWW www)
    {
        // Parses the receipt reply and answers the purchase. product_id comes from the reply, so
        // it is empty when the reply lacked one.
        yield return www;
        bool ok = false;

        string  sts = string.Empty;
        string  reply = string.Empty;
        string  product_id = string.Empty;

        if (www.error == null)
        {
            Debug.Log("* * * (Ajax) RECP 'Received': " + www.text);

            string[] aux = www.text.Split(';');
            for(int i=0; i< aux.Length; i++)
            {
                string[] field = aux[i].Split('=');
                switch (field[0])
                {
                    case "STS":     sts = field[1];
                        break;
                    case "ProductID":    product_id = field[1];
                        break;
                    case "REPLY":   reply = field[1];
                        break;
                }
            }
            
            if (sts == "OK")
            {
                ok = true;
                // Only "DENIED" refuses the purchase. Any other reply text with STS OK is answered
                // as PURCHASE_OK.
                if (reply == "GRANTED")
                {
                    INTRASERVICE.InApp_ApplePurchaseReply(product_id, CTE.InAPP_CODE.PURCHASE_OK);
                    Debug.Log("* * * (Ajax) Message RECP was received from Server (OK), Apple Reply: GRANTED");
                }else
                if (reply == "DENIED") 
                {
                    INTRASERVICE.InApp_ApplePurchaseReply(product_id, CTE.InAPP_CODE.PURCHASE_DENIED);
                    Debug.LogError("# # # (Ajax) Message RECP was received from Server (OK), but Apple Reply: DENIED");
                }
                else
                {
                    INTRASERVICE.InApp_ApplePurchaseReply(product_id, CTE.InAPP_CODE.PURCHASE_OK);
                    Debug.LogError("# # # (Ajax) Message RECP was received from Server (OK), but Apple Reply: Unknow (" + reply + ")");
                }
            }
            else
            {
                Debug.LogError("# # # (Ajax) RECP ERROR Message INFO Received but STS not OK: " + www.text);
            }
        }
        else
       {
            Debug.LogError("# # # (Ajax) RECP ERROR Message NOT fully Received, code: " + www.error);
       }
       // A failed reply resends the stored receipt while budget remains. When the budget is used
       // up, the purchase is answered as OK and sending stops.
       if (!ok)
       {
           if (sendRecpReport_attemps > 0)
           {
               sendRecpReport_attemps --;
               SendRecpReport("", "", "", 0);
           }
           else
           {
               INTRASERVICE.InApp_ApplePurchaseReply(product_id, CTE.InAPP_CODE.PURCHASE_OK);
               Debug.LogError("# # # (Ajax) RECP Stopped Trying !");
           }

       }
    }
    #endregion
    // *******************************************************************
    // - PPrefs Services here ! 
    // --------------------------------
    #region (PPrefs) - Services for read/write all 'Saved Data' in a Unified way

    public int PPrefIntAdd(CTE.PPref  ppref, int value) 
    {
        // Works only for "Int" or "UST" keys: it adds the value, stores the total and returns it.
        // Other keys are logged and give 0.
        string key = ppref.ToString();
        string prfx = key.Substring(0,3);
        if (prfx == "Int" || prfx == "UST")
        {
            int current = PlayerPrefs.GetInt(key);
            current += value;
            PlayerPrefs.SetInt(key, current);
            return current;
        }
        else
        {
            Debug.LogError("# # # (ServiceAjax) 'PPrefIntAdd' Trying to ADD value to 'NO INTEGER': " + key);
        }
        return 0;
    }
    // --------------------------------
    public int PPrefIntGet(CTE.PPref  ppref)
    {
        // Reads "Int" or "UST" keys. Any other key logs an error and returns 0.
        string key = ppref.ToString();
        string prfx = key.Substring(0,3);
        if (prfx == "Int" || prfx == "UST")
        {
            int value = PlayerPrefs.GetInt(key);
            return value;
        }
        else
        {
            Debug.LogError("# # # (ServiceAjax) 'PPrefIntGet' Trying to GET value from 'NO INTEGER': " + key);
        }
        return 0;
    }
    // --------------------------------
    public void PPrefIntSet(CTE.PPref  ppref ,int value)
    {
        // Writes only "Int" or "UST" keys. Other keys are logged and not written.
        string key = ppref.ToString();
        string prfx = key.Substring(0,3);
        if (prfx == "Int" || prfx == "UST")
            PlayerPrefs.SetInt(key, value);
        else
        {
            Debug.LogError("# # # (ServiceAjax) 'PPrefIntSet' Trying to SET value to 'NO INTEGER': " + key);
        }
        return;
    }
    // --------------------------------
    public string PPrefStrGet(CTE.PPref  ppref)
    {
        // "Str" keys are read as strings and "Int" keys are read as ints and turned into text, as
        // AddBody does for Int_Cash. "UST" keys are not accepted here.
        string key = ppref.ToString();
        string prfx = key.Substring(0,3);
        if (prfx == "Str")
            return PlayerPrefs.GetString(key);
        else if (prfx == "Int")
                return PlayerPrefs.GetInt(key).ToString();
        else
        {
            Debug.LogError("# # # (ServiceAjax) 'PPrefStrGet' Trying to GET value neither 'Str' or 'Int': " + key);
        }
        return string.Empty;
    }
    // --------------------------------
    public void PPrefStrSet(CTE.PPref  ppref, string value)
    {   
        // Writes only "Str" keys. Other keys are logged and not written.
        string key = ppref.ToString();
        string prfx = key.Substring(0,3);
        if (prfx == "Str")
            PlayerPrefs.SetString(key, value);
        else
        {
            Debug.LogError("# # # (ServiceAjax) 'PPrefStrSet' Trying to SET value to 'NO STRING': " + key);
        }
        return;
    }
    // --------------------------------
    public bool PPrefStrCompare(CTE.PPref  ppref, string value)
    {
        // True only for a "Str" key whose stored text equals value. A key of another type gives
        // false after logging.
        string key = ppref.ToString();
        string prfx = key.Substring(0,3);
        if (prfx == "Str")
        {
            string ppref_value = PlayerPrefs.GetString(key);
            if (ppref_value == value)
                return true;
            else 
                return false;
        }
        else
        {
            Debug.LogError("# # # (ServiceAjax) 'PPrefStrCompare' Trying to COMPARE value to 'NO STRING': " + key);
        }
        return false;
    }
    // --------------------------------
    public bool PPrefStrNotEmpty(CTE.PPref  ppref)
    {
        // True only for a "Str" key holding non-empty text. A missing key reads as empty here.
        string key = ppref.ToString();
        string prfx = key.Substring(0,3);
        if (prfx == "Str")
        {
            string ppref_value = PlayerPrefs.GetString(key);
            if (ppref_value != string.Empty)
                return true;
            else 
                return false;
        }
        else
        {
            Debug.LogError("# # # (ServiceAjax) 'PPrefStrCompare' Trying to Check NotEmpty value to 'NO STRING': " + key);
        }
        return false;
    }

    #endregion
    #region (PPrefs-Local) - Services for Data Saved only in this 'File' and isn't save for server, so must start by 'Config'
    /// <summary>
    /// Local keys have no prefix check: the enum name is used directly as the key.
    /// </summary>
    public string PPrefLocalStrGet(ServiceAjax.PPrefLocal ppref)
    {
        string key = ppref.ToString();
        return PlayerPrefs.GetString(key);
    }
    // --------------------------------
    private void PPrefLocalIntSet(ServiceAjax.PPrefLocal ppref ,int value)
    {
        // Writes an int under the local config key with no type check.
        string key = ppref.ToString();
        PlayerPrefs.SetInt(key, value);
        return;
    }
    // --------------------------------
    public int PPrefLocalIntGet(ServiceAjax.PPrefLocal ppref)
    {
        // Reads the local key as an int. AddBody uses it for the last session time.
        string key = ppref.ToString();
        return PlayerPrefs.GetInt(key);
    }
    // --------------------------------
    private void PPrefLocalStrSet(ServiceAjax.PPrefLocal ppref, string value)
    {   
        // Writes a string under the local config key. Used for cached links, status and flags.
        string key = ppref.ToString();
        PlayerPrefs.SetString(key, value);
        return;
    }

    #endregion
    // ----------------------------------------------------------
    private enum ADVS_TYPE {BANNER, VIDEO, INTER}
    
    // - * * * * * * * * * * * * * * * * * * * * *
    // Conversor de 'String' do Server em 'List' do Cliente.  
    // - * * * * * * * * * * * * * * * * * * * * *
    private List<CTE.ADVERTISE_LIST> AdvsString2List(string listSt, ServiceAjax.ADVS_TYPE type)
    {
        // Builds an ad order for one kind. Entries named by the server come first in its order,
        // then the missing entries of that kind in enum order. Example: if the server names the
        // second banner entry and then the first, the result is those two followed by the other
        // banner entries.
        List<CTE.ADVERTISE_LIST> newList = new List<CTE.ADVERTISE_LIST>();
        string type_st = type.ToString();

        // Rotina para 'verificar' e setar apenas ADS que existam no CLIENTE
        string[] items = listSt.Split(',');
        // Splitting an empty string gives one empty item, which matches no entry, so only the
        // second pass fills the list.
        foreach (string item in items) 
        {
            foreach (CTE.ADVERTISE_LIST adv in System.Enum.GetValues(typeof(CTE.ADVERTISE_LIST)))
            {
                if (adv != CTE.ADVERTISE_LIST.NONE)
                {
                    string adv_name = adv.ToString();
                    string[] adv_info = adv_name.Split('_');
                    // An entry qualifies only if its name splits on '_' into exactly two parts,
                    // the first equal to the kind and the whole name equal to the item. Repeats in
                    // the server list are skipped.
                    if (adv_info.Length == 2 && type_st == adv_info[0] && item == adv_name && !newList.Contains(adv))
                    {
                        newList.Add(adv);
                        break;
                    }
                }   
            }
        }
        // Rotina para 'adicionar' ADS caso o SERVER nao tenha os mesmos do CLIENTE
        foreach (CTE.ADVERTISE_LIST adv in System.Enum.GetValues(typeof(CTE.ADVERTISE_LIST)))
        {
            string[] adv_info = adv.ToString().Split('_');
            bool found = false;
            // The second pass checks only the first part of the name, so entries of this kind that
            // the server left out are still added.
            if (adv_info[0] == type_st && adv != CTE.ADVERTISE_LIST.NONE)
            {
                foreach (CTE.ADVERTISE_LIST item in newList) 
                {
                    if (item == adv) found = true;
                }
                if (!found && !newList.Contains(adv)) newList.Add(adv);
            }
        }

        return newList;
    }
}

#endregion
