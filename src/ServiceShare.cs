/*
 * Captures the screen, saves it as a PNG under the app's persistent data folder and, outside the
 * editor, hands it to Android's share sheet through an ACTION_SEND intent. Share starts
 * UnityHelper.ReadScreen as a coroutine with ShareScreenshot as its callback. The OnFinished
 * action is raised once the intent is started or sharing is skipped.
 */
using System;



using UnityEngine;



using System.IO;



using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ANMiniJSON;





//	====================================================================================================
public class ServiceShare : Service< ServiceShare >
{
	public Action	OnFinished	= null;

	//	====================================================================================================
	public void Init()
	{
		print(	"* * * (ShareSocial) Init ..." );
	}
	public void Share()
	{
		print( "* * * (ShareSocial) Start 'Take Screen Shot' COROUTINE ..." );
		StartCoroutine( UnityHelper.ReadScreen( ShareScreenshot ) );
	}

	public void ShareScreenshot( Texture2D texture )
	{
		byte[] bytes = texture.EncodeToPNG ();
		// The file name has one-second resolution, so two shares within the same second write to
		// the same file.
		string filename = System.IO.Path.Combine( Application.persistentDataPath,
		                                         System.DateTime.Now.ToString ("yyyy-MM-dd-HHmmss") + ".png");
		System.IO.File.WriteAllBytes( filename, bytes );

		Debug.Log( "* * * (ShareSocial) Screenshot in 1 :" + Application.persistentDataPath );
		Debug.Log( "* * * (ShareSocial) full path :" + filename );
		
		//Android

		
		if( !Application.isEditor)
		{
			AndroidJavaClass		intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject		intent		= new AndroidJavaObject ("android.content.Intent");
			intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass fileClass			= new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uri				= fileClass.CallStatic<AndroidJavaObject>("parse", "file://" + filename);

			intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
			intent.Call<AndroidJavaObject>("setType", "image/png");

			AndroidJavaClass unity		= new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );

			AndroidJavaObject currentActivity	= unity.GetStatic<AndroidJavaObject>("currentActivity");

			currentActivity.Call("startActivity", intent);


			// OnFinished fires right after startActivity returns, not when the user finishes
			// sharing.
			if (OnFinished != null)
			{
				OnFinished();
			}
		}
		else
		{
			Debug.LogError( "# # # (ShareSocial) Sharing is only available for Android or iOS devices !" );
			
			if (OnFinished != null)
			{
				OnFinished();
			}
		}
	}

	/// <summary>
	/// Also raises OnFinished; its log text labels it as an iOS callback.
	/// </summary>
	private void onFinished( string message )
	{
		Debug.LogWarning( "ServiceShare iOS callback: " + message );

		if (OnFinished != null)
		{
			OnFinished();
		}
	}
}
