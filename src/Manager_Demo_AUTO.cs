/*
 * Draws an IMGUI test screen on every GUI pass that shows whether each INTRASERVICE integration is
 * ready and calls into it when a button is clicked. The integrations are game center, purchases,
 * sharing, the rate link, Facebook, push notifications, ad banners, video ads, Everyplay recording
 * and analytics. Start registers purchase and advertise callbacks, which only write log lines, and
 * then initialises the RevMob ad service. OnGUI resets the layout cursors and places every widget
 * through the private Button and Label helpers. Those helpers compute positions from shared row
 * and column counters, so the number and order of calls decides where everything appears. The pass
 * ends with a yellow text area summarising each service's state.
 */
using UnityEngine;

/// <summary>
/// Builds a Demo UI
/// </summary>
public class Manager_Demo_AUTO : MonoBehaviour
{
    // CONST ============================                          
    private const float X_OFFSET = 10; 
    /// <summary>
    /// These are the pixel margin and gaps of the grid: buttons sit 2 * X_OFFSET apart across, and
    /// each row adds Y_OFFSET on top of half a cell height.
    /// </summary>
    private const float Y_OFFSET = 10;   
    private const int SMALL_SCREEN_SIZE = 800;
    private const int LARGE_FONT_SIZE = 34;
    private const int SMALL_FONT_SIZE = 24;
    private const int LARGE_WIDTH = 380;
    private const int SMALL_WIDTH = 160;
    private const int LARGE_HEIGHT = 100;
    private const int SMALL_HEIGHT = 40;    
    // Status          
    private bool UnityAdVideoStarted;
    /// <summary>
    /// Read only by the status text: a started video reports FINISHED or ABORTED from this flag,
    /// otherwise the line reads Video Ready.
    /// </summary>
    private bool UnityAdVideoFinishedOK;
    // Demo UI Position
    private int _column;
    /// <summary>
    /// The button cursor: Button moves _column from 0 to 3 and then wraps to the next _row, so each
    /// button row holds four slots.
    /// </summary>
    private int _row;    
    /// <summary>
    /// The label cursor, kept apart from the button cursor; Label always leaves _column2 at 0 and
    /// moves _row2 down one, so every label takes its own row.
    /// </summary>
    private int _column2 = 0;
    private int _row2 = 0;
    /// <summary>
    /// Cell size in pixels, recomputed from the screen by GetSize before every widget so the grid
    /// follows resolution changes.
    /// </summary>
    private float width;
    private float height;     
    /// <summary>
    /// Status text for the developer area, rebuilt from scratch on every OnGUI pass.
    /// </summary>
    private string text = string.Empty;
    /// <summary>
    /// Inserted as they stand into the InAPP status line while purchasing is available.
    /// </summary>
    private string text_purchase_sku = string.Empty;
    private string text_purchase_sts = string.Empty;

    /// <summary>
    /// Registered in Start; it writes a log line for video reward success, video abort and banner
    /// click, and ignores any other code.
    /// </summary>
    private void CallBack_Advertise(CTE.ADVERTISE_CODE code)     
    {
        switch (code)
        {
            case CTE.ADVERTISE_CODE.VIDEO_REWARD_OK:
                Debug.Log("* * * (DEMO AUTO) Advertise CALLBACK VIDEO OK");
                break;
            case CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT:
                Debug.Log("* * * (DEMO AUTO) Advertise CALLBACK VIDEO ABORT");
                break;
            case CTE.ADVERTISE_CODE.BANNER_CLICK:
                Debug.Log("* * * (DEMO AUTO) Advertise CALLBACK BANNER CLICKED");
                break;
        }        
    }

    /// <summary>
    /// Registered in Start; it logs the info, success and error codes and does not read the item
    /// argument.
    /// </summary>
    private void CallBack_Purchase(CTE.InAPP_CODE code, KEY.InAPP_ITEM item)     // set callback on start
    {
        switch (code)
        {
            case CTE.InAPP_CODE.INFO_RECEIVED:
                Debug.Log("* * * (DEMO AUTO) InApp CALLBACK INFO RECEIVED");
                break;
            case CTE.InAPP_CODE.PURCHASE_OK:
                Debug.Log("* * * (DEMO AUTO) InApp CALLBACK PURCHASE OK");
                break;
            case CTE.InAPP_CODE.PURCHASE_ERROR:
                Debug.Log("* * * (DEMO AUTO) InApp CALLBACK PURCHASE ERROR");
                break;
        }        
    }
    // ####################################     START    
    void Start()
    {       
        Debug.Log("* * * (DEMO AUTO) -------- STARTED ------");
        // The handlers are stored before RevMob is initialised, so they are already in place for
        // anything that happens after that init call.
        INTRASERVICE.DelegatePurchase = new INTRASERVICE.MultiDelegatePurchase(CallBack_Purchase);                               
        INTRASERVICE.DelegateAdvertise = new INTRASERVICE.MultiDelegateAdvertise(CallBack_Advertise);
        INTRASERVICE.AdsInit_ServiceRevMob();
    }    
    // ####################################     GUI    
    void OnGUI()
    {        
        // OnGUI can run several times per frame, once per GUI event such as layout and repaint, so
        // both cursors are reset here to give every pass the same positions.
        _column = 0;
        _row = 0;
        _column2 = 0;
        _row2 = 0;        
        
        // BANNERS          
        Label(">> Banner AdMOB <<");                       
        // Each label must be followed by exactly four Button calls, drawn or empty, because labels
        // and buttons count rows separately. Label row k is drawn at y = k*Y_OFFSET + k*height/2 +
        // 0.05*height, and button row k at y = 28 + k*Y_OFFSET + k*height/2. That keeps each group
        // of four buttons just under its label. Empty text draws nothing but still uses a slot.
        Button(string.Empty);
        Button(string.Empty);
        Button(string.Empty);
        Button(string.Empty);        

        Label(">> Banner RevMOB <<");                       
        Button(string.Empty);
        Button(string.Empty);
        Button(string.Empty);
        Button(string.Empty);        
               
        // GAME CENTER                        
        long score = INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.SCORE, false);
        // Read on every pass, so the header shows the latest score and achievement values
        // INTRASERVICE returns.
        float archiv = INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, false);        
        Label("GAME CENTER: Score=" + score.ToString() + "  Medals=" + archiv.ToString(), Color.white);        
        Color gc_btn;
        // Green when the game center reports ready and red otherwise; the color is only a hint,
        // and the three buttons stay clickable either way.
        gc_btn = INTRASERVICE.GameCenter_IsReady() == true ? Color.green : Color.red;        

        if (Button("AUTH",gc_btn))        
        {
            INTRASERVICE.GameCenter_Authenticate();             
        }
        if (Button("LEAD",gc_btn))
        {
            INTRASERVICE.GameCenter_LeaderboardShow();
        }
        if (Button("ACHV",gc_btn))
        {
            INTRASERVICE.GameCenter_AchievementShow();
        }        
        // A blank fourth slot completes the game center row.
        Button(string.Empty);
        
        // An empty label still advances _row2. It opens a row whose four slots are the two update
        // buttons, or two placeholders, plus the two empty buttons further down.
        Label(string.Empty);
        if (INTRASERVICE.GameCenter_IsReady() == true)
        {            
            // Reads the stored score, adds 10 and writes it back; a score of 30 becomes 40.
            if (Button("+Scr",Color.white))
            {
                // update (add score)
                long s = INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.SCORE, false);
                s += 10;
                INTRASERVICE.GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens.SCORE, s);
            }
            if (Button("+Ach",Color.white))
            {
                // update (add goal)
                float c = INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, false);
                // The achievement value grows by 10.0 per click, so 20 becomes 30.
                c += 10.0f;
                INTRASERVICE.GameCenter_AchievementSet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, c);
            }
        }
        else
        {
            // A single space is not empty text, so these are drawn as blank buttons that keep the
            // row at four slots while the game center is not ready.
            Button(" "); Button(" ");
        }
        
        // PURCHASE        
        Button(string.Empty);
        Button(string.Empty);
        
        // Store details for the first cash tier item; its currency and price are shown in the
        // label.
        CTE.STORE_DETAILS info = INTRASERVICE.InAPP_ItemGetInfo(KEY.InAPP_ITEM.buy_cash_tier_1);
        Label("InAPP: Curr=" + info.currency + " price=" + info.price, Color.white);        
        Color inapp_btn, inapp_busy_btn;
        inapp_btn = INTRASERVICE.InApp_IsReady() == true ? Color.green : Color.red;
        inapp_busy_btn = INTRASERVICE.InApp_IsProcessing() == true ? Color.magenta : Color.white;
        // Starts buying the first cash tier item whatever color the readiness check gives the
        // button.
        if (Button("CASH 1", inapp_btn))        
        {            
            INTRASERVICE.InApp_Purchase(KEY.InAPP_ITEM.buy_cash_tier_1);
        }        
        Button(string.Empty);
        Button(string.Empty);
        Button(string.Empty);

        Label("SHARE  -  PROMO   -   FACEBOOK", Color.white);        
        if (Button("SHARE",Color.green))
        {
            INTRASERVICE.Share_Image();
        }
        Color rate_btn;
        // Rate turns red and Facebook magenta when their service is not ready; both turn green
        // once it is.
        rate_btn = !INTRASERVICE.Ajax_IsReady() ? Color.red : Color.green;
        if (Button("RATE",rate_btn))
        {
            INTRASERVICE.Ajax_GoToRateLink();                                
        }
        Color fb;
        fb = !INTRASERVICE.Facebook_IsReady() ? Color.magenta : Color.green;                
        if (Button("FACEBOOK",fb))
        {
            INTRASERVICE.Facebook_Login();
        }
        Button(string.Empty);               

        // PUSH NOTIFICATION
        Label("PUSH NOTIFICATION", Color.white);                          
        if (Button("SET PUSH", Color.white))
        {
            INTRASERVICE.PushNotification_SetAutoServerEchoMsg("111", "IAM BACK", "0");
        }
        Color push;
        push = !INTRASERVICE.PushNotification_IsReady() ? Color.red : Color.green;                
        if (Button("LOCAL",push))
        {
            INTRASERVICE.PushNotification_LocalMsgShow("Titulo", "AVISO !", 15);               
        }
        if (Button("POP",push))
        {
            INTRASERVICE.PushNotification_LocalPopUpMsgShow("Titulo", "AVISO !");
        }
        if (Button("CANC DLY",push))
        {
            INTRASERVICE.PushNotification_LocalMsgDelayedCancelAll();
        }

        // ADS BANNERS, 
        Label("BANNER AdMob   << IsDIsplayed    --   IsLoaded >> ", Color.white);
        // Banner colors are yellow when not displayed or not loaded and green otherwise. SHOW and
        // HIDE take the displayed color, while CREATE and REFRESH or DESTROY take the loaded
        // color.
        Color admob_shown_btn, admob_loaded_btn, startapp_shown_btn, startapp_loaded_btn, revmob_shown_btn;
        admob_shown_btn = !INTRASERVICE.AdsBanner_IsDisplay_AdMob() ? Color.yellow : Color.green;
        admob_loaded_btn = !INTRASERVICE.AdsBanner_IsLoaded_AdMob() ? Color.yellow : Color.green;
        startapp_shown_btn = !INTRASERVICE.AdsBanner_IsDisplay_StartApp() ? Color.yellow : Color.green;
        startapp_loaded_btn = !INTRASERVICE.AdsBanner_IsLoaded_StartApp() ? Color.yellow : Color.green;
        revmob_shown_btn = !INTRASERVICE.AdsBanner_IsDisplay_RevMob() ? Color.yellow : Color.green;
        if (Button("SHOW",admob_shown_btn))
        {
            INTRASERVICE.AdsBanner_Show_AdMob();            
        }
        if (Button("HIDE",admob_shown_btn))
        {
            INTRASERVICE.AdsBanner_Hide_AdMob();
        }
        if (Button("CREATE",admob_loaded_btn))
        {
            INTRASERVICE.AdsBanner_Create_AdMob();
        }        
        if (Button("REFRESH", admob_loaded_btn))
        {
            // Refresh goes straight to the ServiceAdMob singleton rather than through
            // INTRASERVICE.
            ServiceAdMob.Instance.BannerRefresh();
        }

        Label("BANNER StarApp  << IsDIsplayed    --   IsLoaded >> ", Color.white);
        if (Button("SHOW",startapp_shown_btn))
        {
            INTRASERVICE.AdsBanner_Show_StartApp();            
        }
        if (Button("HIDE",startapp_shown_btn))
        {
            INTRASERVICE.AdsBanner_Hide_StartApp();
        }
        if (Button("CREATE",startapp_loaded_btn))
        {
            INTRASERVICE.AdsBanner_Create_StartApp();
        }
        if (Button("DESTROY", startapp_loaded_btn))
        {
            INTRASERVICE.AdsBanner_Destroy_StartApp();
        }

        Label("BANNER RevMob", Color.white);
        if (Button("SHOW", revmob_shown_btn))
        {
            INTRASERVICE.AdsBanner_Show_RevMob();                        
        }        
        if (Button("HIDE", revmob_shown_btn))
        {
            INTRASERVICE.AdsBanner_Hide_RevMob();
        }
        // All four RevMob buttons share the displayed-state color, since RevMob is queried only
        // for that state.
        if (Button("CREATE", revmob_shown_btn))
        {
            INTRASERVICE.AdsBanner_Create_RevMob();
        }
        if (Button("DESTROY", revmob_shown_btn))
        {
            INTRASERVICE.AdsBanner_Destroy_RevMob();
        }

        // VIDEO ADS        
        Label("VIDEO (UnityAds/Vungle/StartApp)", Color.white);
        Color video_btn, unityads_btn, vungle_btn, startapp_video_btn;
        // ANY uses the combined video readiness, and the other three use each provider's own
        // readiness.
        video_btn = INTRASERVICE.AdsVideo_IsReady() == false ? Color.red : Color.green;
        unityads_btn = INTRASERVICE.AdsVideo_IsReady_UnityAds() == false ? Color.red : Color.green;
        vungle_btn = INTRASERVICE.AdsVideo_IsReady_Vungle() == false ? Color.red : Color.green;
        startapp_video_btn = INTRASERVICE.AdsVideo_IsReady_StartApp() == false ? Color.red : Color.green;

        if (Button("ANY",video_btn))
        {
            INTRASERVICE.AdsVideo_Play(0);
        }
        if (Button("UNITY", unityads_btn))
        {
            INTRASERVICE.AdsVideo_Play_UnityAds();
        }
        if (Button("VUNGLE", vungle_btn))
        {
            INTRASERVICE.AdsVideo_Play_Vungle();
        }
        if (Button("STARTAPP", startapp_video_btn))
        {
            INTRASERVICE.AdsVideo_Play_StartApp();
        }        

        // The header text changes to show that a recording is in progress.
        if (INTRASERVICE.Everyplay_IsRecording())
        {
            Label("Everyplay >> Recording ...");
        }
        else
        {
            Label("Everyplay");
        }
        Color rec_btn;
        rec_btn = INTRASERVICE.Everyplay_IsRecordingReady() == false ? Color.red : Color.green;
        // Controls are drawn only when Everyplay is ready, and their color shows whether recording
        // is ready.
        if (INTRASERVICE.Everyplay_IsReady() == true)
        {
            if (Button("START", rec_btn))
            {
                INTRASERVICE.Everyplay_Start();
            }
            if (Button("STOP", rec_btn))
            {
                INTRASERVICE.Everyplay_Stop();
            }
            if (Button("PLAY", rec_btn))
            {
                INTRASERVICE.Everyplay_Playback();
            }
            if (Button("SHARE", rec_btn))
            {
                INTRASERVICE.Everyplay_Share();
            }
        }
        else
        {
            // Four space-text buttons hold the Everyplay row when the service is not ready.
            Button(" "); Button(" "); Button(" "); Button(" ");
        }
        // SPECIAL
        if (Button("ALL INIT",Color.yellow))
        {
            // These three buttons have no label of their own; they take the first three slots of
            // the row after Everyplay.
            INTRASERVICE.GlobalInit();
        }
        if (Button("UniAnal",Color.yellow))
        {
            // Sends the three analytics test calls in one click: user info, custom data and
            // purchase validation.
            INTRASERVICE.Analytics_DEBUG_ONLY_SendUserInfo();
            INTRASERVICE.Analytics_DEBUG_ONLY_SendCustomData();
            INTRASERVICE.Analytics_DEBUG_ONLY_ValidatePurchase();
        }
        // Loads the scene named Prototype, leaving this screen.
        if (Button("GAME",Color.yellow))
        {
            // load game in another scene
            Application.LoadLevel("Prototype");                                                            
        }               
        
        // Developers
        GUIStyle areaStyle = new GUIStyle(GUI.skin.textArea);
        // The developer area uses the skin's text-area style with 16-point yellow text.
        areaStyle.fontSize = 16;
        areaStyle.normal.textColor = Color.yellow;
        // Clearing the text here stops lines from piling up across OnGUI passes.
        text = string.Empty;
        if (INTRASERVICE.GameCenter_IsReady() == true)
        {
            text = text + "GameCenter : Authorized" + "\n";
        }
        else
        {
            text = text + "GameCenter : ..." + "\n";
        }
        if (INTRASERVICE.InApp_IsReady() == true)
        {
            text = text + "InAPP           : Can Buy (" + this.text_purchase_sts + ") sku: " + this.text_purchase_sku + "\n";
        }
        else
        {
            text = text + "InAPP           : USER CANNOT BUY!" + "\n";            
        }
        // The UnityAd line has four states: not ready, ready but not started, started and
        // finished, and started and aborted.
        if (INTRASERVICE.AdsVideo_IsReady() == true)
        {
            if (this.UnityAdVideoStarted == true)
            {
                if (this.UnityAdVideoFinishedOK == true)
                {
                    text = text + "UnityAd        : Video FINISHED Ok !" + "\n";
                }
                else
                {
                    text = text + "UnityAd        : Video ### ABORTED ###" + "\n";
                }
            }
            else
            {
                text = text + "UnityAd        : Video Ready"+ "\n";
            }
        }
        else
        {
            text = text + "UnityAd        : ..." + "\n";
        }
        if (INTRASERVICE.Ajax_IsReady() == true)
        {
            text = text + "PromoLink   : " + INTRASERVICE.Ajax_GetPromoLink() + "\n";
        }
        else
        {
            text = text + "PromoLink   : ..." + "\n";
        }
        if (INTRASERVICE.PushNotification_IsReady() == true)
        {
            string s = INTRASERVICE.PushNotification_GetKey();
            // Keys longer than 25 characters are cut to their first 20. A 25-character key is
            // shown whole, while a 40-character key shows only its first 20.
            if (s.Length > 25)
                s=s.Substring(0, 20);
            text = text + "PushID         : " + s + "\n";
        }
        else
        {
            text = text + "PushID         : ..." + "\n";
        }

        // The area is placed below the last label row at y = _row2*Y_OFFSET + (_row2+1)*height/2 +
        // 15, four cells wide and two tall. Twelve labels leave _row2 at 12, so at height 80 it
        // starts at 120 + 520 + 15 = 655. That is just below the label-less button row, which runs
        // from 628 to about 655.
        GUI.TextArea(new Rect(X_OFFSET, _row2 * Y_OFFSET + (_row2 + 1) * height / 2.0f + 15, width * 4, height * 2), text, areaStyle);
    }    

    /// <summary>
    /// A cell is a little under a fifth of the screen, leaving room for the margin and gaps. At
    /// 1024 x 768 it is about 200.8 x 80.8, and four buttons with their 70 px of margin and gaps
    /// end near x = 873.
    /// </summary>
    private void GetSize()
    {
        width = Screen.width / 5.1f;
        height = Screen.height / 9.5f;
    }
    /// <summary>
    /// Draws one button in the next grid slot and returns whether it was clicked in this event. The
    /// default color is new Color(), all zeros, which equals Color.clear and is turned into gray
    /// below.
    /// </summary>
    private bool Button(string text, Color cor_text = new Color ())
    {        
        // Size is refreshed before every widget so the rectangles match the current screen.
        GetSize();
        if (cor_text == Color.clear)
        {
            cor_text = Color.gray;
        }
        GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);        
        buttonStyle.fontSize = 18;        
        // The fixed size matches the rectangle below: one cell wide and a third of a cell tall.
        buttonStyle.fixedHeight = height / 3; // Height
        buttonStyle.fixedWidth = width; // Width        
        buttonStyle.normal.textColor = cor_text;
        bool ret = false;
        // Example at 1024 x 768 in slot _column 2, _row 1: x = 10 + 40 + 401.6 = 451.6, y = 10 +
        // 10 + 40.4 + 18 = 78.4, size 200.8 x 26.9.
        if (text != string.Empty)
            ret=GUI.Button(new Rect(X_OFFSET + _column * X_OFFSET * 2 + _column * width, Y_OFFSET + _row * Y_OFFSET + _row * height / 2.0f + 18.0f , width, height / 3.0f), text, buttonStyle);
        // The cursor advances whether or not anything was drawn; after column 3 it wraps to column
        // 0 of the next row.
        _column++;
        if (_column > 3)        
        {
            _column = 0;
            _row++;
        }        
        if (ret == true)
        {
            // A click plays the AudioSource attached to this GameObject as feedback.
            audio.Play();
        }        
        return ret;
    }
    /// <summary>
    /// Draws text at the start of the next label row; an omitted color equals Color.clear and
    /// becomes white.
    /// </summary>
    private void Label(string text, Color cor = new Color())
    {
        GetSize();
        if (cor == Color.clear)
        {
            cor = Color.white;
        }
        GUIStyle labelStyle = new GUIStyle();        
        labelStyle.fontSize = 20;        
        labelStyle.normal.textColor = cor;
        // Because _column2 is 0 on every call, x is always X_OFFSET. The label is 1.9 cells wide
        // and a quarter cell tall, starting 5% of a cell below its row line.
        GUI.Label(new Rect(X_OFFSET + _column2 * X_OFFSET * 2.2f + _column2 * width, _row2 * Y_OFFSET + _row2 * height / 2.0f + height * 0.05f , width * 1.9f, height / 4.0f), text, labelStyle);        
        _column2++;
        // After the increment _column2 is always above 0, so every label closes its row and the
        // next one goes a row lower.
        if (_column2 > 0)        
        {
            _column2 = 0;
            _row2++;
        }
    }
}
