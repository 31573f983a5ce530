using UnityEngine;
using System.Collections.Generic;



//	====================================================================================================
//	SUB-SERVICES
//	====================================================================================================
//
public class ServiceRevMob : MonoBehaviour
{
	/// <summary>
	/// Chosen once in Init and only read when the banner is created.
	/// </summary>
	public enum BannerPosition { TOP, BOTTOM };

	/// <summary>
	/// Static, so the callback set by the last Init applies to every instance; it is called without
	/// a null check.
	/// </summary>
	static private INTRASERVICE.MyCallBack_Advertise		delegateFunction;

	private BannerPosition													banner_position;
	static private Dictionary<string, string>	 REVMOB_APP_IDS;

	private RevMob revmob;

	bool banner_visible = false;
	private RevMobBanner banner;


	//	====================================================================================================
	/// <summary>
	/// Set in Awake; the last awakened instance wins.
	/// </summary>
	public static ServiceRevMob instance = null;
	void Awake()
	{
		ServiceRevMob.instance = this;
	}

	//	====================================================================================================
	//	AUX
	//	====================================================================================================


	public bool IsReady() { return true; }
	/// <summary>
	/// Must run before BannerCreate, which uses revmob without a null check.
	/// </summary>
	public void Init( INTRASERVICE.MyCallBack_Advertise _delegateFunction, BannerPosition my_banner_position, string RevMobID_IOs, string RevMobID_Android)
	{
		ServiceRevMob.delegateFunction = _delegateFunction;
		banner_position                = my_banner_position;
		ServiceRevMob.REVMOB_APP_IDS   = new Dictionary<string, string>() {{ "Android", RevMobID_Android }, { "IOS", RevMobID_IOs }};

		// The second argument names the object that receives the SDK callbacks below by name, so
		// renaming these methods stops them being called.
		revmob = RevMob.Start( ServiceRevMob.REVMOB_APP_IDS, "RevMobEventListener" );
		if( revmob == null )		Debug.LogError(	"# # # (Ads REV-MOB) Awake, ERRO revmob 'null'" );
		else						Debug.	Log(	"* * * (Ads REV-MOB) Awake, revmob OK" );
	}

	/// <summary>
	/// In the editor no banner is created.
	/// </summary>
	public void BannerCreate()
	{
		if (UnityEngine.Application.isEditor)
			return;

		Debug.Log( "* * * (Ads REV-MOB) -  Create Banner trying ..." );
		
		switch( banner_position )
		{
		case(	BannerPosition.TOP		):		banner = revmob.CreateBanner( RevMob.Position.TOP );		break;
		case(	BannerPosition.BOTTOM	):		banner = revmob.CreateBanner( RevMob.Position.BOTTOM );	break;
		}
		if( banner == null )		Debug.LogError( 	"# # # (Ads REV-MOB) Create Banner, ERRO banner: 'null'" );
		else						Debug.	Log(		"* * * (Ads REV-MOB) Create Banner, banner : OK" );
	}

	/// <summary>
	/// Hide, Show and Destroy do nothing to a banner that was not created or was destroyed.
	/// </summary>
	public void BannerHide()
	{ 
		if( banner != null )		banner.Hide();
		banner_visible = false;
	}
	public void BannerShow()
	{ if( banner != null )		banner.Show();
	}
	
	public void BannerDestroy()
	{
		if( banner != null )
		{
			banner.Hide();
			banner.Release();
		}
		banner = null;
		
		banner_visible = false;
	}

	/// <summary>
	/// Tracks the SDK's displayed and hidden callbacks and the local hide calls; BannerShow does
	/// not set it.
	/// </summary>
	public bool IsDisplay() { return banner_visible; }

	//	VIDEO
	public bool IsVideoReady() { return false; }

	//	participar
	public void Play()
	{}





	//	==========================================================================
	//	Revmob Delegates - //	MSG BACK
	//	==========================================================================
	
	//	A aplicação injeta esse módulo quando sai a publicidade
	public void AdDidReceive( string revMobAdType )
	{
		Debug.Log( "> > > (Ads REV-MOB) Ad did receive ***" );
	}
	
	//	A aplicação injeta esse módulo quando NÃO sai a publicidade
	public void AdDidFail( string revMobAdType )
	{
		Debug.Log( "> > > (Ads REV-MOB) # # # Ad did fail." );
	}

	
	//	A aplicação injeta esse módulo quando aparece a publicidade da id passada
	public void AdDisplayed( string revMobAdType )
	{
	banner_visible = true;
		Debug.Log( "> > > (Ads REV-MOB) Ad displayed ***" );
	}
	
	//	A aplicação injeta esse módulo quando desaparece a publicidade da id passada
	public void AdHidden( string revMobAdType )
	{
		banner_visible = false;
		Debug.Log( "> > > (Ads REV-MOB) Ad AdHidden. $$$$$$$" );
	}
	
	//	A aplicação injeta esse módulo quando desaparece a publicidade da id passada
	public void AdHid( string revMobAdType )
	{
		banner_visible = false;
		Debug.Log( "> > > (Ads REV-MOB) Ad AdHid. $$$$$$" );
	}
	
	//	A aplicação injeta esse módulo quando o usuário clicar em uma publicidade (banner ou teaser)
	public void UserClickedInTheAd( string revMobAdType )
	{
		Debug.Log( "> > > (Ads REV-MOB) Ad clicked." );


		// A click reports BANNER_CLICK to the game through the callback passed to Init.
		delegateFunction( CTE.ADVERTISE_CODE.BANNER_CLICK, CTE.ADVERTISE_SERVICE.REVMOB );
	}
	
	
	//	A aplicação NÃO PRECISA injetar esse módulo, ele serve para análise na WEB
	public void UserClosedTheAd( string revMobAdType )
	{
		Debug.Log( "> > > (Ads REV-MOB) Ad closed." );
	}
	
	// Menu Install, NÃO FOI TESTADO COMO USAR !
	public void InstallDidReceive( string revMobAdType )
	{
		Debug.Log( "> > > (Ads REV-MOB) Ad InstallDidReceive." );
	}
	public void InstallDidFail( string revMobAdType )
	{
		Debug.Log( "> > > (Ads REV-MOB) Ad InstallDidFail." );
	} 
	

	//  A aplicação injeta esse módulo quando termina de baixar o vídeo
	public void RewardedVideoLoaded()
	{
		Debug.Log( "> > > (Ads REV-MOB) RewardedVideoLoaded" );
	}

	//  A aplicação injeta esse módulo quando não terminar de baixar o vídeo
	public void RewardedVideoNotCompletelyLoaded()
	{
		Debug.Log( "> > > (Ads REV-MOB) RewardedVideoNotCompletelyLoaded" );
	}

	//  A aplicação injeta esse módulo quando começa a propaganda em vídeo
	public void RewardedVideoStarted()
	{
		Debug.Log( "> > > (Ads REV-MOB) RewardedVideoStarted" );
	}

	//  A aplicação injeta esse módulo quando o vídeo terminar de rodar
	public void RewardedVideoFinished()
	{
		Debug.Log( "> > > (Ads REV-MOB) RewardedVideoFinished AAAA" );

		// Both Finished and Completed send VIDEO_REWARD_OK, so a video firing both events rewards
		// twice.
		delegateFunction( CTE.ADVERTISE_CODE.VIDEO_REWARD_OK, CTE.ADVERTISE_SERVICE.REVMOB );
	}

	public void RewardedVideoCompleted()
	{
		Debug.Log( "> > > (Ads REV-MOB) RewardedVideoCompleted BBBB" );

		delegateFunction( CTE.ADVERTISE_CODE.VIDEO_REWARD_OK, CTE.ADVERTISE_SERVICE.REVMOB );
	}

	public void RewardedPreRollDisplayed()
	{
		Debug.Log( "> > > (Ads REV-MOB) RewardedPreRollDisplayed" );
	}

	public void VideoLoaded()
	{
		Debug.Log( "> > > (Ads REV-MOB) VideoLoaded." );
	}

	public void VideoNotCompletelyLoaded()
	{
		Debug.Log( "> > > (Ads REV-MOB) VideoNotCompletelyLoaded." );
	}

	public void VideoStarted()
	{
		Debug.Log( "> > > (Ads REV-MOB) VideoStarted." );
	}

	public void VideoFinished()
	{
		Debug.Log( "> > > (Ads REV-MOB) VideoFinished." );
	}

	public void EulaIsShown()
	{
		Debug.Log( "> > > (Ads REV-MOB) Eula is displayed" );
	}
	
	public void EulaAccepted()
	{
		Debug.Log( "> > > (Ads REV-MOB) Eula was accepted" );
	}
	
	public void EulaRejected()
	{
		Debug.Log( "> > > (Ads REV-MOB) Eula was rejected" );
	}
}
