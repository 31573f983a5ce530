/*
 * Builds an on-screen test menu with Unity's immediate-mode GUI for the INTRASERVICE features:
 * Start registers the purchase and advertising callbacks and starts the ad service, then each
 * OnGUI pass draws a grid of labels and buttons and calls the matching service method on a click.
 * Button and Label each keep their own cursor: buttons fill four columns per row, and each label
 * takes a full row. Groups are padded to four buttons so label row N sits just above button row N.
 * OnGUI resets both cursors on every pass and ends with a text area that summarises each service's
 * state.
 */
using UnityEngine;

public class BaseTutorial_Just_Delete_Me : MonoBehaviour
{

   #region Private Fileds
   const float X_OFFSET = 10; // __ Fixed value [do not change] __
   const float Y_OFFSET = 10;
   const int SMALL_SCREEN_SIZE = 800;
   const int LARGE_FONT_SIZE = 34;
   const int SMALL_FONT_SIZE = 24;
   const int LARGE_WIDTH = 380;
   const int SMALL_WIDTH = 160;
   const int LARGE_HEIGHT = 100;
   const int SMALL_HEIGHT = 40;
   bool UnityAdVideoStarted;
   bool UnityAdVideoFinishedOK;
   int _column = 0;
   int _row = 0;
   int _column2 = 0;
   int _row2 = 0;
   float width;
   float height;
   string text = string.Empty;
   string text_purchase_sku = string.Empty;
   string text_purchase_sts = string.Empty;
   
   
   /// <summary>
   /// Turns an advertising result code into a log line; codes not listed in the switch are ignored.
   /// </summary>
   void CallBack_Advertise(CTE.ADVERTISE_CODE code)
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
   /// Logs purchase results by code only; the item argument is not used in the message, and
   /// unlisted codes are ignored.
   /// </summary>
   void CallBack_Purchase(CTE.InAPP_CODE code, KEY.InAPP_ITEM item)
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
   #endregion



	void Start ()   // ----------------------  START  ----------------------  START  ----------------------  START  --------
   {
      Debug.Log("* * * 'BASE TUTORIAL' -------- STARTED ------");
      // The delegates are assigned before the ad service is initialised and the banner is created,
      // so handlers are already in place when those calls run.
      INTRASERVICE.DelegatePurchase = CallBack_Purchase;
      INTRASERVICE.DelegateAdvertise = CallBack_Advertise;
      INTRASERVICE.AdsInit_ServiceRevMob();
      INTRASERVICE.AdsBanner_Create_RevMob();
	}
	
    
	void OnGUI() // ---------------------------  ON GUI  ----------------------  ON GUI  ----------------------  ON GUI  ----------
   {
      // OnGUI runs several times per frame, once per GUI event such as layout and repaint, so the
      // cursors must restart at the top-left or the controls would drift further down on each
      // pass.
      _column = 0;
      _row = 0;
      _column2 = 0;
      _row2 = 0;

      // A label followed by four empty buttons takes up one full row without drawing any buttons;
      // these two groups push the service controls down.
      Label(">> Banner AdMOB <<");
      Button(string.Empty);
      Button(string.Empty);
      Button(string.Empty);
      Button(string.Empty);
      Label(">> Banner RevMOB <<");
      Button(string.Empty);
      Button(string.Empty);
      Button(string.Empty);
      Button(string.Empty);
      
      #region ---------------    GAME CENTER    ---------------    GAME CENTER    ---------------    GAME CENTER
      long score_get = INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.SCORE, false);
      float achv_get = INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, false);
      Label("GAME CENTER: Score=" + score_get + "  Medals=" + achv_get, Color.white);
      // The colour only shows readiness; the buttons can still be clicked when the service is not
      // ready.
      Color gc_btn = INTRASERVICE.GameCenter_IsReady() ? Color.green : Color.red;
      if (Button("AUTH", gc_btn))
         INTRASERVICE.GameCenter_Authenticate();
      if (Button("LEAD", gc_btn))
         INTRASERVICE.GameCenter_LeaderboardShow();
      if (Button("ACHV", gc_btn))
         INTRASERVICE.GameCenter_AchievementShow();
      Button(string.Empty);
      Label("... more ...");
      // When the service is not ready, the " " buttons are drawn as blank but visible buttons in
      // the two slots, whereas string.Empty reserves a slot without drawing anything.
      if (INTRASERVICE.GameCenter_IsReady())
      {
         if (Button("+Scr", Color.white))
         {
            // The score is read again just before the increment, so a stored value of 30 is
            // submitted as 40.
            score_get = INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.SCORE, false);
            score_get += 10;
            INTRASERVICE.GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens.SCORE, score_get);
         }
         if (Button("+Ach", Color.white))
         {
            achv_get = INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, false);
            achv_get += 10.0f;
            INTRASERVICE.GameCenter_AchievementSet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, achv_get);
         }
      }
      else
      {
         Button(" ");
         Button(" ");
      }
      Button(string.Empty);
      Button(string.Empty);
      #endregion
    
      #region ---------------    INAPP 3   ---------------    INAPP 3    ---------------    INAPP 3
      CTE.STORE_DETAILS inapp = INTRASERVICE.InAPP_ItemGetInfo(KEY.InAPP_ITEM.buy_cash_tier_1);
      Label("InAPP: Curr=" + inapp.currency + " price=" + inapp.price, Color.white);
      Color inapp_btn = INTRASERVICE.InApp_IsReady() ? Color.green : Color.red;
      if (Button("CASH 1", inapp_btn))
         INTRASERVICE.InApp_Purchase(KEY.InAPP_ITEM.buy_cash_tier_1);
      if (Button("CASH 3", inapp_btn))
         INTRASERVICE.InApp_Purchase(KEY.InAPP_ITEM.buy_cash_tier_3);
      if (Button("CASH 6", inapp_btn))
         INTRASERVICE.InApp_Purchase(KEY.InAPP_ITEM.buy_cash_tier_6);
      Button(string.Empty);
      #endregion
     
      #region ---------------    FacebookShare     ---------------    FacebookShare     ---------------    FacebookShare
      Label("SHARE        &         FACEBOOK Login", Color.white);
      if (Button("SHARE", Color.green))
         INTRASERVICE.Share_Image();
 		// This empty slot keeps the row at four buttons, so LOGIN and LOGOUT land in the last two
 		// columns.
 		Button(string.Empty);
		Color fb = INTRASERVICE.Facebook_IsReady() ? Color.green : Color.magenta;
		if (Button("LOGIN", fb))
         INTRASERVICE.Facebook_Login();
		if (Button("LOGOUT", fb))
         INTRASERVICE.Facebook_Logout();
      #endregion
		
      #region ---------------    PUSH NOTIFICATION     --------------    PUSH NOTIFICATION     ---------------    
      Label("PUSH NOTIFICATION", Color.white);
      // SET PUSH is not tied to push readiness and is always drawn in white.
      if (Button("SET PUSH", Color.white))
         INTRASERVICE.PushNotification_SetAutoServerEchoMsg("111", "IAM BACK", "0");
      Color push = INTRASERVICE.PushNotification_IsReady() ? Color.green : Color.red;
      if (Button("LOCAL", push))
         INTRASERVICE.PushNotification_LocalMsgShow("Titulo", "AVISO !", 15);
      if (Button("POP", push))
         INTRASERVICE.PushNotification_LocalPopUpMsgShow("Titulo", "AVISO !");
      if (Button("CANC DLY", push))
         INTRASERVICE.PushNotification_LocalMsgDelayedCancelAll();
      #endregion

      #region ---------------    PROMO LINK    ---------------    PROMO LINK    ---------------    PROMO LINK
      Label("PROMO LINKs", Color.white);
      Color promo_btn = INTRASERVICE.Ajax_IsReady() ? Color.green : Color.red;
      if (Button("PROMO", promo_btn))
         INTRASERVICE.Ajax_GoToPromoLink();
      Button(string.Empty);
      Button(string.Empty);
      Button(string.Empty);
      #endregion
      
      #region ---------------    ADS Banner   ---------------    ADS Banner   ---------------    ADS Banner
      Label("BANNER", Color.white);
      // SHOW and HIDE share one colour: green while the banner is displayed, yellow otherwise.
      Color banner_btn = INTRASERVICE.AdsBanner_IsDisplay() ? Color.green : Color.yellow;
      if (Button("SHOW", banner_btn))
         INTRASERVICE.AdsBanner_Show();
      if (Button("HIDE", banner_btn))
         INTRASERVICE.AdsBanner_Hide();
      Button(string.Empty);
      Button(string.Empty);
      #endregion

      #region ---------------    ADS Video    ---------------    ADS Video    ---------------    ADS Video
      Label("VIDEO", Color.white);
      Color video_btn = INTRASERVICE.AdsVideo_IsReady() ? Color.green : Color.red;
      if (Button("PLAY", video_btn))
         INTRASERVICE.AdsVideo_Play(0);
      Button(string.Empty);
      Button(string.Empty);
      Button(string.Empty);
      #endregion
      
      #region ---------------    EVERYPLAY    ---------------    EVERYPLAY    ---------------    EVERYPLAY
      // Only the label text changes while recording; the row it takes up stays the same.
      if (INTRASERVICE.Everyplay_IsRecording())
         Label("Everyplay >> Recording ...");
      else
         Label("Everyplay");
      if (INTRASERVICE.Everyplay_IsReady())
      {
         if (Button("START", Color.green))
            INTRASERVICE.Everyplay_Start();
         if (Button("PLAY", Color.green))
            INTRASERVICE.Everyplay_Playback();
         Button(string.Empty);
         Button(string.Empty);
      }
      else
      {
         Button(" ");
         Button(" ");
         Button(" ");
         Button(" ");
      }
      #endregion

      #region ---------------    ANALYTICS & POOL    ---------------    ANALYTICS & POOL   ---------------    ANALYTICS & POOL
      Label("UNITY ANALITICS", Color.white);
      if (INTRASERVICE.Analytics_IsReady())
      {
         if (Button("VALUE", Color.green))
            INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.DeadZombiesPerExplosion, 1);
         if (Button("POOL", Color.green))
            INTRASERVICE.Analytics_TriggerPool(ANA.PPref.DeadZombiesPerExplosion);
         if (Button("SEND", Color.green))
            INTRASERVICE.Analytics_TriggerSendPool();
      }
      else
      {
         Button(string.Empty);
         Button(string.Empty);
         Button(string.Empty);
      }
      #endregion

      // GAME fills the fourth slot of the analytics row, and AUTO wraps to column 0 of a new
      // button row.
      if (Button("GAME", Color.yellow))
      {
         Application.LoadLevel("Prototype");
      }

      if (Button("AUTO", Color.yellow))
      {
         Application.LoadLevel("DEMO_AUTO");
      }

      #region ---------------    MESSAGES    ---------------    MESSAGES    ---------------    MESSAGES
      GUIStyle textStyle = new GUIStyle(GUI.skin.textArea);
      textStyle.fontSize = 16;
      textStyle.normal.textColor = Color.yellow;
      // The status text is rebuilt from empty on every pass; without this reset, lines would pile
      // up across OnGUI calls.
      text = string.Empty;
      
      if (INTRASERVICE.GameCenter_IsReady())
         text += "GameCenter : Authorized\n";
      else
         text += "GameCenter : ...\n";
      
      if (INTRASERVICE.InApp_IsReady())
         text +=  "InAPP           : Can Buy (" + text_purchase_sts + ") sku: " + text_purchase_sku + "\n";
      else
         text +=  "InAPP           : USER CANNOT BUY!\n";
         
      if (INTRASERVICE.AdsVideo_IsReady())
      {
         // With the video ready there are three states: started and finished, started but not
         // finished (shown as aborted), and not started.
         if (UnityAdVideoStarted)
         {
            if (UnityAdVideoFinishedOK)
               text += "UnityAd        : Video FINISHED Ok !\n";
            else
               text += "UnityAd        : Video ### ABORTED ###\n";
         }
         else
            text += "UnityAd        : Video Ready\n";
      }
      else
         text += "UnityAd        : ...\n";

      if (INTRASERVICE.Ajax_IsReady())
         text += "PromoLink   : " + INTRASERVICE.Ajax_GetPromoLink() + "\n";
      else
         text += "PromoLink   : ...\n";

      if (INTRASERVICE.PushNotification_IsReady())
         text += "PushID         : " + INTRASERVICE.PushNotification_GetKey() + "\n";
      else
         text += "PushID         : ...\n";

      // The status area is placed by the label cursor: with twelve labels, y = 12*10 +
      // 13*(height/2), which is half a row below where a thirteenth label would start. It is four
      // columns wide and two rows tall.
      GUI.TextArea(new Rect(X_OFFSET, _row2 * Y_OFFSET + (_row2 + 1) * (height / 2), width * 4, height * 2), text, textStyle);
      #endregion
   }

	
	
   /// <summary>
   /// Sizes are recalculated on every Button and Label call, so a resize or rotation takes effect
   /// straight away; on a 1280x720 screen width is about 251 and height about 75.8.
   /// </summary>
   void GetSize() // ---------------------------  GET_SIZE  ----------------------  GET_SIZE  ----------------------  GET_SIZE
   {
      width = Screen.width / 5.1f;
      height = Screen.height / 9.5f;
   }
   
   
   /// <summary>
   /// Draws one grid cell and moves the button cursor, returning true only when a drawn button is
   /// clicked.
   /// </summary>
   bool Button(string text, Color cor_text = default(Color)) // ---------------------------  BUTTON  ---------  BUTTON
   {
      GetSize();
      
      // default(Color) is (0,0,0,0), which equals Color.clear, so a call without a colour gets
      // gray text.
      if (cor_text == Color.clear)
         cor_text = Color.gray;
      
      GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
      buttonStyle.fontSize = 18;
      buttonStyle.fixedHeight = (height / 3);
      buttonStyle.fixedWidth = width;
      buttonStyle.normal.textColor = cor_text;
      bool click = false;

      // Empty text skips drawing, so click stays false, but the slot is still used below. Example
      // with width 251, height 75.8, row 1, column 2: x = 10 + 40 + 502 = 552, y = 10 + 10 + 37.9
      // + 18 = 75.9.
      if (text != string.Empty)
         click = GUI.Button(new Rect(X_OFFSET + (_column * X_OFFSET * 2) + (_column * width), Y_OFFSET + (_row * Y_OFFSET) + (_row * height / 2) + 18, width, (height / 3)), text, buttonStyle);
      
      _column++;
      // The cursor wraps after column 3, which gives four buttons per row.
      if (_column > 3)
      {
         _column = 0;
         _row++;
      }
      
      // Plays the AudioSource on this GameObject as click feedback; it runs only for real clicks,
      // never for reserved empty slots.
      if (click)
         audio.Play();

      return click;
   }


   void Label(string text, Color cor = default(Color)) // ---------------------------  LABEL  ----------------------  LABEL
   {
      GetSize();
      
      // As in Button, a call without a colour matches Color.clear; here it falls back to white.
      if (cor == Color.clear)
         cor = Color.white;
      
      GUIStyle _textStyle = new GUIStyle();
      _textStyle.fontSize = 20;
      _textStyle.normal.textColor = cor;
      
      // Label y = row*10 + row*height/2 + 0.05*height; with height 75.8 and row 1 this is 51.7,
      // and the label is 18.95 tall, so it ends at 70.7, just above button row 1 at 75.9.
      GUI.Label(new Rect(X_OFFSET + (_column2 * X_OFFSET * 2.2f) + (_column2 * width)
         , (_row2 * Y_OFFSET) + (_row2 * height / 2) + (height * 0.05f), width * 1.9f, (height / 4)), text, _textStyle);
      
      _column2++;
      // _column2 is always greater than 0 after the increment, so every label moves to a new row
      // and the label column stays at 0.
      if (_column2 > 0)
      {
         _column2 = 0;
         _row2++;
      }
   }

}
