using UnityEngine;
using System.Collections.Generic;

using ANMiniJSON;






//	====================================================================================================
//	PUSH-NOTIFICATION
//	====================================================================================================
//
//
//	====================================================================================================
//	SUB-SERVICES
//	====================================================================================================
//
//
public class ServicePush : Service< ServicePush >
{
	private bool id_recieved	= false;


	//	====================================================================================================
	//	VARS
	//	====================================================================================================


	public string		pushId = string.Empty;


	//	====================================================================================================
	//	SET GET
	//	====================================================================================================


	public string PushId	{ get { return pushId; } }


	//	====================================================================================================
	//	METHODS
	//	====================================================================================================

	//	INIT ------------------------------
	public void Register()
	{
		//	Android
		#if( UNITY_ANDROID )
		Debug.Log( "* * * (Push Notification) Trying to Register (Android) A ..." );

		GoogleCloudMessageService.ActionCMDRegistrationResult	+= HandleActionCMDRegistrationResult;
		GoogleCloudMessageService.ActionCouldMessageLoaded		+= OnMessageLoaded;
		GoogleCloudMessageService.ActionGCMPushLaunched			+= HandleActionGCMPushLaunched;
		GoogleCloudMessageService.ActionGCMPushReceived			+= HandleActionGCMPushReceived;

		SA_Singleton<GoogleCloudMessageService>.Instance.Init();
		SA_Singleton<GoogleCloudMessageService>.Instance.RgisterDevice();

		Debug.Log( "* * * (Push Notification) Trying to Register (Android) B ..." );

		//	IOS
		#elif( UNITY_IOS )
		Debug.Log( "* * * (Push Notification) Trying to Register (iOS A) ..." );
		#endif
	}

	public bool IsReady()		{ return id_recieved; }

	public void Unregister()
	{
	}

	//	CHECK msg state
	public void ClearAllMsgAndBadge()
	{
		//	Android
		#if( UNITY_ANDROID )
		Debug.Log( "* * * (Push) Clear ALL MSG & BADGE" );
		#endif
	}
	public void LocalPopUpMsgShow( string title, string text )
	{
		//	Android
		#if( UNITY_ANDROID )
		AN_PoupsProxy.showMessage( title, text );
		Debug.Log( "* * * (Push) Local PopUp Nsg Show: " + text );
		#endif
	}

	//	SET A LOCAL PUSH MESSAGE
	public void SetAutoServerEchoMsg( string id, string text, string wait_days )
	{
		//ANDROID
		#if( UNITY_ANDROID )

		PlayerPrefs.SetString( CTE.PPref.Str_PushMsgID.ToString(), id );
		PlayerPrefs.SetString( CTE.PPref.Str_PushMsgType.ToString(), "CUSTOM" );
		PlayerPrefs.SetString( CTE.PPref.Str_PushMsgText.ToString(), text );
		PlayerPrefs.SetString( CTE.PPref.Str_PushMsgWait.ToString(), wait_days );
		Debug.Log( "* * * (Push) Set Auto Server Echo Msg: " + text + "(" + wait_days + ")" ); 

		#endif
	}

	private void Toast()
	{
		AndroidToast.ShowToastNotification("Hello Toast", 1);
	}
	public void LocalMsgShow( string st )
	{
		SA_Singleton<UM_NotificationController>.Instance.ShowNotificationPoup(KEY.appName, st);

		Debug.Log( "* * * (Push) Show Local Msg: " + st );
	}

	//DELAYED
	public int LocalMsgDelayedShow( string title, string text, int delay_in_seconds )
	{
		Debug.Log( "* * * (Push) Local Msg Delayed Show: " + text + "(" + delay_in_seconds + ")" ); 

		int NotificationId = SA_Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(title, text, delay_in_seconds);
		return NotificationId;
	}
	//	CANCEL
	public void LocalMsgDelayedCancel( int NotificationId = -1 )
	{
		Debug.Log( "* * * (Push) Local Msg Delayed Cancel, id: " + NotificationId );

		if (NotificationId != -1) {
			SA_Singleton<UM_NotificationController>.Instance.CancelLocalNotification(NotificationId);
		} else {
			SA_Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
		}
	}


	//	LOCAL MSG DELETE
	public void LocalMsgDelete()
	{
		Debug.Log( "* * * (Push) Local Msg Delete" );
	}

	//	LOAD
	private void LoadLastMessage()
	{
		SA_Singleton<GoogleCloudMessageService>.Instance.LoadLastMessage();
		Debug.Log( "* * * (Push) Load Last Message" );
	}

	// When app is opened we need to check the notifications and remove all fired ones
	public void CheckNotifications()
	{
		SA_Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
		
		Debug.Log( "* * * (Push) Check Notification" );
	}



	//	====================================================================================================
	//	HANDLERS
	//	====================================================================================================

	//	ANDROID --------------
	private void HandleActionCMDRegistrationResult( GP_GCM_RegistrationResult res )	//	REGISTER ID
	{
		if( res.IsSucceeded )
		{
			id_recieved 		= true;
			pushId				= SA_Singleton<GoogleCloudMessageService>.Instance.registrationId;
			Debug.Log( "> > > (Push) GCM Registraion ID OK: " + pushId );

			PlayerPrefs.SetString( CTE.PPref.Str_PushID.ToString(), pushId );

			INTRASERVICE.PushNotification_PushIdReceived( pushId );
		}
		else
		{
			Debug.Log( "> > > (Push) GCM Registraion FAIL !!!" );
		}
	}
	private void OnMessageLoaded( string msg )										//	EMIT MSG BACK
	{
		AN_PoupsProxy.showMessage( "* * * (Push) Message Loaded", "Last GCM Message: " + SA_Singleton<GoogleCloudMessageService>.Instance.lastMessage );
	}
	private void HandleActionGCMPushReceived( string message, Dictionary< string, object > data )		//	RELEASE
	{
		Debug.Log( "* * * (Push) [HandleActionGCMPushReceived]" );
		Debug.Log( "* * * (Push) Message: " + message );

		foreach( KeyValuePair< string, object > item in data )
			Debug.Log( "* * * (Push) Data Entity: " + item.Key + " " + item.Value.ToString() );


		AN_PoupsProxy.showMessage( message, Json.Serialize( data ) );
	}
	private void HandleActionGCMPushLaunched( string message, Dictionary< string, object > data )	//	EMIT
	{
		Debug.Log( "> > > (Push) [HandleActionGCMPushLaunched]" );
		Debug.Log( "> > > (Push) Message: " + message );

		foreach( KeyValuePair< string, object > item in data )
			Debug.Log( "* * * (Push) Data Entity: " + item.Key + " " + item.Value.ToString() );


		AN_PoupsProxy.showMessage( message, Json.Serialize( data ) );
	}

	//	IOS ------------------
	private void OnDeviceTokenReceived( IOSNotificationDeviceToken token )	//	REGISTER ID
	{
		id_recieved = true;
		pushId		= token.tokenString;
		Debug.Log( "> > > (Push) iOS Registraion ID OK: " + pushId );

		IOSNotificationController.OnDeviceTokenReceived -= OnDeviceTokenReceived;

		PlayerPrefs.SetString( CTE.PPref.Str_PushID.ToString(), pushId );


		INTRASERVICE.PushNotification_PushIdReceived( pushId );
	}
}
