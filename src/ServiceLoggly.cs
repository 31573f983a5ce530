using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


//	====================================================================================================
//	--------------------------------------------  API  -------------------------------------------------
//	====================================================================================================
//
//		GetState												returns E_Service type, current state of the service
//
//		Init
//			Init												no return, initialize the service
//
//		ReportLog( msg )										(String) Logs string only if it has a log callback, exception, warning or an error
//		ReportLog( msg, lvl ) 									(String, LogType) Logs string at a specified priority level
//		ReportException( e )									(Exception) Logs an exception
//


public class ServiceLoggly : Service< ServiceLoggly >
{
	//	----------------------------------------
	//	VARS
	//	----------------------------------------

	public string Token = "YOUR_LOGGLY_TOKEN";
	public bool IsAutoRegistering = true;


	//	====================================================================================================
	//	AWAKE
	//	====================================================================================================


	void Awake()
	{
		// Only when auto-registering is every engine log routed through HandleLog; without it only
		// ReportLog, ReportException and unhandled exceptions reach it.
		if( IsAutoRegistering )
			Application.RegisterLogCallback(HandleLog);


		// Subscribed on every Awake with no matching unsubscribe, so a second instance would
		// report each unhandled exception twice.
		AppDomain.CurrentDomain.UnhandledException += currentDomain_UnhandledException;
	}


	//	====================================================================================================
	//	DUBLIC MNETHODS
	//	====================================================================================================


	public void ReportLog( string message, LogType type = LogType.Log )
	{
		HandleLog( message, null, type );
	}
	public void ReportException( Exception exception )
	{
		if( exception == null )
			return;

		HandleLog( exception.Message, exception.StackTrace, LogType.Exception );
	}


	//	====================================================================================================
	//	LOG HANDLERS
	//	====================================================================================================


	public void HandleLog( string logString, string stackTrace, LogType type )
	{
		// Plain Log entries are dropped; Warning, Assert, Error and Exception entries are sent.
		if( type == LogType.Log )
			return;

		// KEY.appName prefixes every message so entries from several apps can be told apart in one
		// log account.
		logString = "[" + KEY.appName + "] " + logString;

		var form = new WWWForm();
		form.AddField( "UID", SystemInfo.deviceUniqueIdentifier );
		form.AddField( "Level", type.ToString() );
		// WWWForm fields are given empty strings rather than null for a missing message or trace.
		form.AddField( "Message", logString ?? string.Empty );
		form.AddField( "Trace", stackTrace ?? string.Empty );

		if( type == LogType.Error || type == LogType.Exception || type == LogType.Assert )
		{
			form.AddField( "Device-Model", SystemInfo.deviceModel );
			form.AddField( "Device-Name", SystemInfo.deviceName );
			form.AddField( "System-OS", SystemInfo.operatingSystem );
			form.AddField( "System-Memory", SystemInfo.systemMemorySize );
			form.AddField( "GPU-Name", SystemInfo.graphicsDeviceName );
			form.AddField( "GPU-Memory", SystemInfo.graphicsMemorySize );
		}

		// Each accepted log starts its own coroutine and request; there is no batching or
		// throttling.
		StartCoroutine( send( form ) );
	}
	private void currentDomain_UnhandledException( object sender, UnhandledExceptionEventArgs e )
	{
		ReportException( e.ExceptionObject as Exception );
	}


	//	====================================================================================================


	IEnumerator send( WWWForm form )
	{
		// The token is placed in the URL path and the tag is fixed as Unity3D; the response is
		// neither read nor checked.
		var sendLog = new WWW( string.Format( "https://logs-01.loggly.com/inputs/{0}/tag/Unity3D/", Token ), form );
		yield return sendLog;
	}
}
