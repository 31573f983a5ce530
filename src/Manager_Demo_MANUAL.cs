/*
 * Draws an IMGUI test screen on every GUI pass where services are started by hand through buttons
 * and many controls appear only once INTRASERVICE reports them ready. Awake sets the static
 * demo_active flag. OnGUI resets the layout cursors and places each label and button through the
 * private Button and Label helpers. Those helpers position widgets from row and column counters,
 * so the number and order of calls fixes the layout. A static AdMobInit flag turns the AdMob init
 * button into a show button after the first use. The pass ends with a yellow status summary, and
 * several buttons load other scenes, including the automatic demo.
 */
using UnityEngine;

/// <summary>
/// Builds a Demo UI
/// </summary>
public class Manager_Demo_MANUAL : MonoBehaviour
{
    // CONST ============================      
    //for all screens              
    private const float X_OFFSET = 10;
    /// <summary>
    /// Margin and gap sizes: buttons sit 2 * X_OFFSET apart, and each row adds Y_OFFSET on top of
    /// half a cell height.
    /// </summary>
    private const float Y_OFFSET = 10;

    private const int SMALL_SCREEN_SIZE = 800;
    private const int LARGE_FONT_SIZE = 34;
    private const int SMALL_FONT_SIZE = 24;

    private const int LARGE_WIDTH = 380;
    private const int SMALL_WIDTH = 160;

    private const int LARGE_HEIGHT = 100;
    private const int SMALL_HEIGHT = 40;

    /// <summary>
    /// Static, so once any instance has woken it stays true after other scenes load; this class
    /// never clears it.
    /// </summary>
    public static bool demo_active;
    // Status     
    private bool UnityAdVideoStarted;
    /// <summary>
    /// Set by DemoGlobal_UnityVideoSTS; the status line shows FINISHED or ABORTED from it only
    /// while UnityAdVideoStarted is true.
    /// </summary>
    private bool UnityAdVideoFinishedOK;
    //position gui demo
    private int _column;
    /// <summary>
    /// Button cursor: four slots per row, wrapping from column 3 to the next row.
    /// </summary>
    private int _row;      
    /// <summary>
    /// Label cursor, separate from the button cursor; every label takes a new row at column 0.
    /// </summary>
    private int _column2 = 0;
    private int _row2 = 0;
    /// <summary>
    /// Cell size recomputed from the screen before each widget.
    /// </summary>
    private float width;
    private float height;
    /// <summary>
    /// Status text rebuilt on every pass.
    /// </summary>
    private string text = string.Empty;
    private string text_purchase_sku = string.Empty;
    private string text_purchase_sts = string.Empty;

    /// <summary>
    /// Maps a Unity Ads result string onto UnityAdVideoFinishedOK. "1" sets it true, "0" and "-1"
    /// set it false, and any other value, null included, leaves it unchanged.
    /// </summary>
    private void DemoGlobal_UnityVideoSTS(string msg)
    {
        // unity AD result
        switch (msg)
        {
            case "0":
                this.UnityAdVideoFinishedOK = false;
                break;
            case "1":
                this.UnityAdVideoFinishedOK = true;
                break;
            case "-1":
                this.UnityAdVideoFinishedOK = false;
                break;
        }
    }

    /// <summary>
    /// Static, so the AdMob init-and-create step offered on this screen runs once per session even
    /// if the scene is loaded again; after that the slot offers SHOW.
    /// </summary>
    static bool AdMobInit = false;
    // ####################################     START
    void Awake()
    {        
        Debug.Log("* * * (DEMO MANUAL) -------- STARTED ------\n");        

        // Set in Awake, so the flag is already true before this object's first GUI pass.
        demo_active = true;
     }
    // ####################################     GUI    
    void OnGUI()
    {
        // OnGUI runs once per GUI event, several times a frame, so the cursors are reset to give
        // every pass the same layout.
        _column = 0;
        _row = 0;
        _column2 = 0;
        _row2 = 0;
        
        // BANNERS  
        Label(">> Banner AdMOB <<");
        // Every label here is followed by exactly four button slots, drawn or empty, so label rows
        // and button rows stay in step. Empty text reserves a slot without drawing.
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
        Label("GAME CENTER (MANUAL)");
        
        // Green when the game center is ready, white otherwise; the same variable is later reused
        // for the push notification colors.
        Color color1;
        if (INTRASERVICE.GameCenter_IsReady() == true)
        {
            color1 = Color.green;
        }
        else
        {
            color1 = Color.white;
        }
        // Before authentication the first slot offers Authent, and afterwards ShwBrd, so the slot
        // count is the same in both states.
        if (INTRASERVICE.GameCenter_IsReady() == false)
        {
            if (Button("Authent", color1))
            {
                INTRASERVICE.GameCenter_Authenticate();
            }
        }
        else
        {
            if (Button("ShwBrd", color1))
            {
                INTRASERVICE.GameCenter_LeaderboardShow();
            }
        }
        // Achievements can be opened in either state.
        if (Button("ShwAchv", color1))
        {
            INTRASERVICE.GameCenter_AchievementShow();
        }

        // The score update adds 10 to the stored value, so 50 becomes 60. When not ready, a
        // space-text button keeps the slot.
        if (INTRASERVICE.GameCenter_IsReady() == true)
        {
            if (Button("Up+Scr", color1))
            {
                long s = INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.SCORE, false);
                s += 10;
                INTRASERVICE.GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens.SCORE, s);
            }
        }
        else
        {
            Button(" ");
        }
        if (INTRASERVICE.GameCenter_IsReady() == true)
        {
            if (Button("Up+Ach", color1))
            {
                float c = INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, false);
                c += 10.0f;
                INTRASERVICE.GameCenter_AchievementSet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, c);
            }
        }
        else
        {
            Button(" ");
        }
        

        // PURCHASES
        Label("InApp PURCHASE");
        // The purchase button appears only while purchasing is ready; otherwise an empty slot
        // keeps its place.
        if (INTRASERVICE.InApp_IsReady() == true)
        {
            if (Button("NO BANN", Color.green))
            {
                INTRASERVICE.InApp_Purchase(KEY.InAPP_ITEM.buy_cash_tier_1);
            }
        }
        else
        {
            Button(string.Empty);
        }
        // Three empty slots complete the purchase row.
        Button(string.Empty);
        Button(string.Empty);
        Button(string.Empty);

        // SHARE
        Label("SHARE SERVICE      &      AdMob");
        // Calls the share service directly, with no readiness check.
        if (Button("TkPhoto", Color.green))
        {            
            INTRASERVICE.Share_Image();               	
        }

        // " - " is not empty text, so it is drawn as a button that fills the second slot and does
        // nothing.
        Button(" - ");
                
        // ADS BANNERS : AdMob
        if (AdMobInit == false)
        {
            // The first click initialises AdMob, creates its banner and sets AdMobInit, so from
            // the next pass this slot becomes SHOW.
            if (Button("AdMOB", Color.white))
            {
                INTRASERVICE.AdsInit_ServiceAdMob();
                INTRASERVICE.AdsBanner_Create_AdMob();
                AdMobInit = true;
            }            
        }
        else
        {

            // Both branches call the same show method; only the color differs, green while the
            // banner is displayed and red while it is not.
            if (INTRASERVICE.AdsBanner_IsDisplay_AdMob() == true)
            {
                if (Button("SHOW", Color.green))
                {
                    INTRASERVICE.AdsBanner_Show_AdMob();
                }
            }
            else
            {
                if (Button("SHOW", Color.red))
                {
                    INTRASERVICE.AdsBanner_Show_AdMob();
                }
            }
        }
        // HIDE is offered in every state and fills the fourth slot of the row.
        if (Button("HIDE", Color.white))
        {
            INTRASERVICE.AdsBanner_Hide_AdMob();
        }
        

        // PUSH NOTIFICATION
        Label("PUSH NOTIFICATION");                  
        // Push readiness now decides color1 for the buttons that follow.
        if (INTRASERVICE.PushNotification_IsReady() == true)
        {
            color1 = Color.green;
        }
        else
        {
            color1 = Color.white;
        }
        // Register is offered in both states with the same action; only the color shows whether
        // push is ready.
        if (INTRASERVICE.PushNotification_IsReady() == false) 
        {
            if (Button("Register",color1))
            {
                INTRASERVICE.PushNotification_Register();
            }
        }
        else
        {
            if (Button("Register",color1))
            {
                INTRASERVICE.PushNotification_Register();
            }
        }
        // CLEAR, POP and SERVER need push to be ready; otherwise space-text buttons hold their
        // slots.
        if (INTRASERVICE.PushNotification_IsReady() == true)
        {
            if (Button("CLEAR", color1))
            {
                INTRASERVICE.PushNotification_ClearAllMsgAndBadge();
            }
        }
        else
        {
            Button(" ");
        }
        if (INTRASERVICE.PushNotification_IsReady() == true)
        {
            if (Button("POP", color1))
            {
                INTRASERVICE.PushNotification_LocalPopUpMsgShow("Title","AVISO !");
            }
        }
        else
        {
            Button(" ");
        }
        if (INTRASERVICE.PushNotification_IsReady() == true)
        {
            if (Button("SERVER", color1))
            {
                INTRASERVICE.PushNotification_SetAutoServerEchoMsg("111", "IAM BACK","1");
            }
        }
        else
        {
            Button(" ");
        }


        // ADS ONLY STARTAPP BANNER
        if (INTRASERVICE.AdsBanner_IsDisplay_StartApp() == true)
        {
            // The label turns green while the StartApp banner is displayed.
            Label("STARTAPP", Color.green);
        }
        else
        {
            Label("STARTAPP");
        }
        // The four StartApp buttons are always shown and call their service without a readiness
        // check.
        if (Button("INIT",Color.white))
        {
            INTRASERVICE.AdsInit_ServiceStartApp();
        }
        if (Button("SHOW",Color.green))
        {
            INTRASERVICE.AdsBanner_Show_StartApp();
        }
        if(Button("HIDE",Color.green))
        {            
          INTRASERVICE.AdsBanner_Hide_StartApp();
        }
	    if(Button("VIDEO",Color.green))
        {            
          INTRASERVICE.AdsVideo_Play_StartApp();			   
         }


        // VIDEO ADS
        Label("UNITY                &               VUNGLE    (Video Ads)");
        // Before Unity Ads is ready this slot initialises it. Once ready, it shows a green " >>> "
        // marker whose click is ignored apart from the sound.
        if (INTRASERVICE.AdsVideo_IsReady() == false)
        {
            if (Button("INIT", Color.white))
            {
                INTRASERVICE.AdsInit_ServiceUnityAds();
            }
        }
        else
        {
            Button(" >>> ", Color.green);
        }
        // The play button exists only while Unity Ads reports ready; otherwise a two-space button
        // keeps the slot.
        if (INTRASERVICE.AdsVideo_IsReady_UnityAds() == true)
        {            
            if (Button("VIDEO",Color.green))
            {
                INTRASERVICE.AdsVideo_Play_UnityAds();
            }
        }
        else
        {
            Button("  ");
        }
        // Unlike the Unity Ads marker, the " >>> " shown here calls the Vungle init again when
        // clicked.
        if (INTRASERVICE.AdsVideo_IsReady_Vungle() == false)
        {
            if (Button("VUNG-Init",Color.white))
            {
                INTRASERVICE.AdsInit_ServiceVungle();
            }
        }
        else
        {
            if (Button(" >>> ",Color.green))
            {
                INTRASERVICE.AdsInit_ServiceVungle();
            }
        }
        // Without a ready Vungle video, this slot instead offers loading the VungleCombo scene.
        if (INTRASERVICE.AdsVideo_IsReady_Vungle() == true)
        {
            if (Button("VIDEO",Color.green))
            {
                INTRASERVICE.AdsVideo_Play_Vungle();
            }
        }
        else
        {
            if (Button("FORM",Color.yellow))
            {
                Application.LoadLevel("VungleCombo");
            }            
        }

        // ANALYTICS
        Label("UNITY STATYSTICS");
        // Before analytics is ready, the first slot initialises it; afterwards it sends custom
        // data and user info in one click.
        if (INTRASERVICE.Analytics_IsReady() == false)
        {
            if (Button("STATS",Color.red))
            {
                INTRASERVICE.Analytics_Init();
            }
        }
        else
        {
            if (Button("CUSTOM",Color.green))
            {
                INTRASERVICE.Analytics_DEBUG_ONLY_SendCustomData();
                INTRASERVICE.Analytics_DEBUG_ONLY_SendUserInfo();
            }

        }
        // VALIDATE and USER appear only while analytics is ready, otherwise " - " placeholders,
        // and a final " - " completes the row.
        if (INTRASERVICE.Analytics_IsReady() == true)
        {
            if (Button("VALIDATE",Color.green))
            {
                INTRASERVICE.Analytics_DEBUG_ONLY_ValidatePurchase();
            }
        }
        else
        {
            Button(" - ");
        }
        if (INTRASERVICE.Analytics_IsReady() == true)
        {
            if (Button("USER",Color.green))
            {
                INTRASERVICE.Analytics_DEBUG_ONLY_SendUserInfo();
            }
        }
        else
        {
            Button(" - ");
        }
        Button(" - ");
        

        // FACEBOOK
        Label("FACE");        
        // The first slot stays empty until Facebook is ready, then shows a green marker with no
        // action.
        if (INTRASERVICE.Facebook_IsReady() == false)
        {            
            Button(string.Empty);            
        }
        else
        {            
            Button("  >>>  ", Color.green);
        }
        // Login is offered only when Facebook reports ready.
        if (INTRASERVICE.Facebook_IsReady() == true)
        {
            if (Button("LOGIN",color1))
            {
                INTRASERVICE.Facebook_Login();
            }
        }
        else
        {
            Button(" ");            
        }

        Button(string.Empty);
        // Loads the InteractiveConsole scene whatever Facebook's state.
        if (Button("FORM", Color.yellow))
        {
            Application.LoadLevel("InteractiveConsole");
        }


        // REVMOB
        Label("REVMOB   &     PROMO LINK");        
        // Initialises RevMob and creates its banner in one step; with no once-only flag, every
        // click repeats both calls.
        if(Button("INIT",Color.yellow))
        {
           INTRASERVICE.AdsInit_ServiceRevMob();
           INTRASERVICE.AdsBanner_Create_RevMob();
        }
        if(Button("HIDE",Color.yellow))
        {            
           INTRASERVICE.AdsBanner_Hide_RevMob(); 
        }
        if(Button("SHOW",Color.yellow))
        {            
           INTRASERVICE.AdsBanner_Show_RevMob();
        }
        // Switches to the DEMO_AUTO scene.
        if (Button("AUTO",Color.yellow))
        {            
            Application.LoadLevel("DEMO_AUTO");
        }

        // Developers
        GUIStyle areaStyle = new GUIStyle(GUI.skin.textArea);
        // Yellow 16-point text on the skin's text-area style.
        areaStyle.fontSize = 16;
        areaStyle.normal.textColor = Color.yellow;
        // Cleared each pass so lines are not appended again.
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
                text = text + "UnityAd        : Video Ready" + "\n";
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
            // Unlike the automatic demo, the push key is shown in full here.
            text = text + "PushID         : " + INTRASERVICE.PushNotification_GetKey() + "\n";
        }
        else
        {
            text = text + "PushID         : ..." + "\n";
        }

        // y = _row2*Y_OFFSET + (_row2+1)*height/2. Eleven labels leave _row2 at 11, so at height
        // 80 the area starts at 110 + 480 = 590. That is below the last button row, which runs
        // from 528 to about 555.
        GUI.TextArea(new Rect(X_OFFSET, _row2 * Y_OFFSET + (_row2 +1) * height / 2.0f , width * 4, height * 2), text, areaStyle);
    }

    // ####################################
    private void GetSize()
    {
        // At 1920 x 1080 a cell is about 376.5 x 113.7.
        width = Screen.width / 5.1f;
        height = Screen.height / 9.5f;
    }
    /// <summary>
    /// Draws a button in the next slot and returns true on the event it is clicked. The default
    /// color is new Color(), all zeros, which equals Color.clear.
    /// </summary>
    private bool Button(string text, Color cor_text= new Color ())
    {        
        GetSize();
        // An omitted or clear color falls back to gray.
        if (cor_text == Color.clear)
        {
            cor_text = Color.gray;
        }
        // A new style is built on every call from the current skin, sized from the current cell.
        GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);        
        buttonStyle.fontSize = 18;        
        buttonStyle.fixedHeight = height / 3; // Height
        buttonStyle.fixedWidth = width; // Width        
        buttonStyle.normal.textColor = cor_text;
        bool ret = false;
        // Example at 1920 x 1080 in slot _column 3, _row 0: x = 10 + 60 + 1129.4 = 1199.4, y = 28,
        // size 376.5 x 37.9.
        if (text != string.Empty)
            ret=GUI.Button(new Rect(X_OFFSET + _column * X_OFFSET * 2 + _column * width, Y_OFFSET + _row * Y_OFFSET + _row * height / 2.0f + 18.0f , width, height / 3.0f), text, buttonStyle);
        // The cursor advances even for empty text; after column 3 it wraps to the next row.
        _column++;
        if (_column > 3)        
        {
            _column = 0;
            _row++;
        }        
        // A click plays the AudioSource attached to this GameObject.
        if (ret == true)
        {
            audio.Play();
        }
        return ret;
    }
    /// <summary>
    /// Draws text at the start of the next label row; an omitted or clear color becomes white.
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
        // _column2 is 0 on every call, so x is always X_OFFSET. The label is 1.9 cells wide and a
        // quarter cell tall, starting 5% of a cell below its row line.
        GUI.Label(new Rect(X_OFFSET + _column2 * X_OFFSET * 2.2f + _column2 * width, _row2 * Y_OFFSET + _row2 * height / 2.0f + height * 0.05f , width * 1.9f, height / 4.0f), text, labelStyle);        
        _column2++;
        // After the increment _column2 is always above 0, so each label ends its row.
        if (_column2 > 0)        
        {
            _column2 = 0;
            _row2++;
        }
    }
}
