using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Banner = Manager.BannerIosType;
using Net = CTE.ADVERTISE_LIST;
using Local = ServiceAjax.PPrefLocal;
using P = CTE.PPref;

// What the ad and report tests share: prefs, the server's sums, and long runs of game time.
public abstract class AdsBase : Harness
{

    protected static void SetLocal(Local key, string value) => PlayerPrefs.SetString(key.ToString(), value);

    protected static long Summed(string counter) =>
        Server.Counters(SystemInfo.deviceUniqueIdentifier).TryGetValue(counter, out long v) ? v : 0;

    protected static int Reports() => Server.Requests.Count(r => r.EndsWith(" STAT") || r.EndsWith(" INFO"));

    protected static GuiItem GuiButton(string text) => Engine.Gui.First(g => g.Kind == "Button" && g.Text == text);

    /// <summary>Runs the game in quarter-second frames for that long, or until the condition holds.</summary>
    protected static bool Run(float seconds, Func<bool> until = null)
    {
        float step = Engine.StepSeconds;
        try
        {
            Engine.StepSeconds = 0.25f;
            for (int i = 0; i < seconds * 4; i++)
            {
                Frames(1);
                if (until != null && until()) return true;
            }
            return false;
        }
        finally { Engine.StepSeconds = step; }
    }

    /// <summary>Runs the game until ServiceAjax sends its next report of that type; its reply is read in the next frame.</summary>
    protected static void UntilSent(string type)
    {
        int seen = Engine.Logs.Count;
        Assert.True(Run(60, () => Engine.Logs.Skip(seen).Any(l => l.Message.Contains("Sendig " + type + " Report"))), type + " not sent");
    }

}

// Banners, the promo banner, the stats reports, video ads and error reports.
public class AdsTests : AdsBase
{
    [Fact]
    public void BannerRotationTakesTheSavedFirstChoiceAndMovesOnWhenItsBannerDies()
    {
        Launch();
        // As an earlier run saved the server's list; Manager reads it when it starts.
        SetLocal(Local.Config_LAST_PRIORITY_LIST_RECEIVED_BANNER, "BANNER_ADMOB,BANNER_STARTAPP");
        Frames(60);
        Assert.Equal(Banner.ADMOB, Manager.BannerIosSts);
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_AdMob());
        Assert.False(INTRASERVICE.AdsBanner_IsLoaded_StartApp());

        Run(61); // AdMob's watchdog (60 s) sees no new ad
        Assert.Equal(Banner.STARTAPP, Manager.BannerIosSts);
        Assert.False(INTRASERVICE.AdsBanner_IsDisplay_AdMob());
        Assert.True(INTRASERVICE.AdsBanner_IsLoaded_StartApp());
        Assert.True(INTRASERVICE.AdsBanner_IsAlive_StartApp());
    }

    [Fact]
    public void PromoBannerDriftsThroughTheServersAppsAndAClickOpensItsLinkAndCounts()
    {
        Launch();
        Frames(30);
        long promos = Summed("Promo");
        var ad = Get<Ad>();
        Assert.Equal(new[] { "Promo App One", "Promo App Two" }, ad.Moregames.Select(m => m.Name));
        Assert.EndsWith("/icons/app1.png", ad.Texture.Url);
        float y = ad.transform.localPosition.y;
        Frames(30);
        Assert.True(ad.transform.localPosition.y < y);

        Click("PromoButton");
        Assert.Equal(Server.BaseUrl + "/promo/app1.html", Engine.OpenedUrls.Last());
        Assert.Equal(1, Pref(P.Int_Promo));

        Run(175); // one pass down the screen takes 100 to 150 s
        Assert.EndsWith("/icons/app2.png", ad.Texture.Url);
        Assert.Equal(promos + 1, Summed("Promo"));
        Click("PromoButton");
        Assert.Equal(Server.BaseUrl + "/promo/app2.html", Engine.OpenedUrls.Last());
    }

    [Fact]
    public void StatsReportIsCountedThenThePromoAndRateLinksOpenAndAReceiptIsDenied()
    {
        Launch("BaseTutorial");
        Frames(1); // the first report goes in the next frame
        long awake = Summed("Awake");
        Frames(9);
        Assert.Equal(awake + 1, Summed("Awake"));
        Assert.Equal(0, Pref(P.Int_Awake));
        Assert.Contains("PromoLink   : " + Server.BaseUrl + "/promo.html", Engine.Gui.Single(g => g.Kind == "TextArea").Text);

        Engine.PressGui("PROMO");
        Frames(1);
        Assert.Equal(Server.BaseUrl + "/promo.html", Engine.OpenedUrls.Last());
        Assert.Equal(1, Pref(P.Int_Promo));

        int receipts = Server.Requests.Count(r => r.EndsWith(" RECP"));
        AndroidInAppPurchaseManager.PayNextPurchaseForTest();
        Engine.PressGui("CASH 1");
        Frames(5);
        Assert.Equal(receipts + 1, Server.Requests.Count(r => r.EndsWith(" RECP")));
        Assert.True(Logged("InApp CALLBACK PURCHASE ERROR"));
        Assert.Equal(1, Pref(P.Int_BuyERROR));

        Server.GrantNextReceipt(); // the store takes a new purchase once the last one is answered
        AndroidInAppPurchaseManager.PayNextPurchaseForTest();
        Engine.PressGui("CASH 1");
        Frames(5);
        Assert.Equal(receipts + 2, Server.Requests.Count(r => r.EndsWith(" RECP")));
        Assert.Equal(1, Pref(P.Int_BuyERROR));

        Engine.PressGui("AUTO");
        Frames(2);
        Engine.PressGui("RATE");
        Frames(1);
        Assert.Equal(Server.BaseUrl + "/rate.html", Engine.OpenedUrls.Last());
    }

    [Fact]
    public void VideoAdPlaysWhenReadyRelaysItsResultAndCounts()
    {
        Launch("BaseTutorial");
        Frames(10);
        Assert.True(INTRASERVICE.AdsVideo_IsReady());
        Assert.Equal(Color.green, GuiButton("PLAY").Color);

        Engine.PressGui("PLAY");
        Frames(1);
        Assert.Equal(1, Pref(P.Int_VideoShow));
        Assert.Equal(1, Pref(P.Int_VideoShow_UnityAds));
        Assert.False(INTRASERVICE.AdsVideo_IsReady());
        Frames(200);
        Assert.True(Logged("Advertise CALLBACK VIDEO OK"));
        Assert.Equal(1, Pref(P.Int_VideoDone));

        Advertisement.NextResultForTest = ShowResult.Skipped;
        Engine.PressGui("PLAY");
        Frames(120);
        Assert.True(Logged("Advertise CALLBACK VIDEO ABORT"));
        Assert.Equal(1, Pref(P.Int_VideoError));
        Assert.Equal(2, Pref(P.Int_VideoShow));
    }

    [Fact]
    public void BannersOfEachNetworkAreCreatedShownAndHiddenByTheDemoButtons()
    {
        Launch("DEMO_AUTO");
        SetLocal(Local.Config_LAST_PRIORITY_LIST_RECEIVED_BANNER, "BANNER_ADMOB");
        Frames(3);
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_AdMob());
        Assert.Equal(Color.green, GuiButton("SHOW").Color);

        // Each network's row repeats SHOW, HIDE and CREATE: the host presses the Nth as TEXT#N. This StartApp
        // banner is set at the top, where HIDE takes it from.
        Service<ServiceStartApp>.Instance.Init(INTRASERVICE.myCallBack_Advertise, ServiceStartApp.BannerPosition.TOP);
        Host.Program.Run("gui", "CREATE#2");
        Frames(61);
        Assert.True(INTRASERVICE.AdsBanner_IsLoaded_StartApp());
        Host.Program.Run("gui", "SHOW#2");
        Assert.True(INTRASERVICE.AdsBanner_IsAlive_StartApp());
        Host.Program.Run("gui", " HIDE #2");
        Assert.False(INTRASERVICE.AdsBanner_IsAlive_StartApp());
        Assert.Empty(StartApp.StartAppWrapper.BannersShown);
        Service<ServiceStartApp>.Instance.ShowInterstitial(); // its display listener hears it shown
        Frames(1);
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_StartApp());

        // This build is Android's: RevMob starts with the Android app id.
        ServiceRevMob.instance.Init(INTRASERVICE.myCallBack_Advertise, ServiceRevMob.BannerPosition.BOTTOM, "ios-app", "android-app");
        Assert.True(Logged("session started for app android-app"));
        Host.Program.Run("gui", "CREATE#3");
        Host.Program.Run("gui", "SHOW#3");
        Frames(1);
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_RevMob());
        Host.Program.Run("gui", "HIDE#3");
        Frames(1);
        Assert.False(INTRASERVICE.AdsBanner_IsDisplay_RevMob());
        Host.Program.Run("gui", "DESTROY#2"); // RevMob's; HIDE and SHOW then find no banner
        Host.Program.Run("gui", "HIDE#3");
        Host.Program.Run("gui", "SHOW#3");
        Assert.False(Logged("NullReferenceException"));

        // SHOW restarts the watchdog of the banner the rotation holds, for the server's switch time (45 s).
        Run(48);
        Host.Program.Run("gui", "SHOW");
        Run(40);
        Assert.Equal(Banner.ADMOB, Manager.BannerIosSts);
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_AdMob());
        Run(10);
        Assert.NotEqual(Banner.ADMOB, Manager.BannerIosSts);
    }

    [Fact]
    public void ErrorsReachTheLogCollector()
    {
        Launch();
        Frames(5);
        int before = Server.LogLines.Count;
        INTRASERVICE.AdsBanner_Show_AdMob(); // no AdMob banner yet: the service logs its watchdog, then an error
        Frames(2);
        var sent = Server.LogLines.Skip(before).ToList();
        Assert.Contains(sent, l => l.StartsWith("Error: [" + KEY.appName + "] ") && l.Contains("AdMob Show Banner"));
        Assert.DoesNotContain(sent, l => l.StartsWith("Log:"));
        // Warnings and exceptions go too: the quit button's when the menu comes up, and one the game reports.
        Get<ServiceLoggly>().ReportException(new InvalidOperationException("save lost"));
        Frames(60);
        Assert.Contains("Warning: [" + KEY.appName + "] OnQuit was not set in Editor.", Server.LogLines);
        Assert.Contains("Exception: [" + KEY.appName + "] save lost", Server.LogLines);
    }
}

// The rules the ad and report jobs rest on: priority lists and cooldown, report counters and replies, pref types.
public class AdsRulesTests : AdsBase
{
    [Fact]
    public void PriorityListsTakeTheServersOrderThenTheDefaultOne()
    {
        Launch();
        Assert.Equal(new[] { Net.BANNER_STARTAPP, Net.BANNER_ADMOB, Net.BANNER_REVMOB }, ServiceAjax.advs_priority_banner);
        Assert.Equal(new[] { Net.VIDEO_UNITYADS, Net.VIDEO_STARTAPP, Net.VIDEO_VUNGLE }, ServiceAjax.advs_priority_video);

        Frames(5); // the server's lists are saved
        SetLocal(Local.Config_LAST_PRIORITY_LIST_RECEIVED_BANNER, "BANNER_REVMOB,VIDEO_VUNGLE,BANNER_NONE,BANNER_REVMOB");
        Application.LoadLevel("Prototype");
        Frames(1); // ServiceAjax wakes again on the saved lists
        Assert.Equal(new[] { Net.BANNER_REVMOB, Net.BANNER_STARTAPP, Net.BANNER_ADMOB }, ServiceAjax.advs_priority_banner);
        Assert.Equal(new[] { Net.VIDEO_UNITYADS, Net.VIDEO_VUNGLE, Net.VIDEO_STARTAPP }, ServiceAjax.advs_priority_video);
        Assert.Empty(ServiceAjax.advs_priority_inter);
    }

    [Fact]
    public void VideoPlayTakesTheFirstChoiceThenTheFixedOrderAfterACooldown()
    {
        Launch();
        INTRASERVICE.AdsInit_ServiceVungle();
        Frames(5);
        SetLocal(Local.Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO, "VIDEO_VUNGLE,VIDEO_UNITYADS");
        Vungle.NextViewIncompleteForTest();
        INTRASERVICE.AdsVideo_Play();
        Assert.Equal(1, Pref(P.Int_VideoShow_Vungle));

        Assert.True(INTRASERVICE.AdsVideo_IsReady_UnityAds());
        INTRASERVICE.AdsVideo_Play();
        Assert.Equal(1, Pref(P.Int_VideoShow));

        Frames(125); // the 2 s cooldown is over, Vungle is still playing
        INTRASERVICE.AdsVideo_Play();
        Assert.Equal(1, Pref(P.Int_VideoShow_UnityAds));
        Assert.Equal(2, Pref(P.Int_VideoShow));

        Frames(60); // Vungle's video was closed before its end
        Assert.Equal(1, Pref(P.Int_VideoError));
        Assert.Equal(0, Pref(P.Int_VideoDone));
    }

    [Fact]
    public void ARefusedReportKeepsTheCountersAndAnAcceptedOneSubtractsWhatItSent()
    {
        Launch();
        PlayerPrefs.SetInt(Local.Config_LAST_TIME_PLAYING.ToString(), 30); // the last session's time, as it was saved
        Server.RefuseReports = true;
        Frames(1);
        long awake = Summed("Awake"), play = Summed("Play");
        Frames(4); // the first STAT and its one retry
        Server.RefuseReports = false;
        Assert.True(Logged("STS not OK"));
        Assert.Equal(1, Pref(P.Int_Awake));
        Assert.Equal(awake, Summed("Awake"));

        UntilSent("STAT"); // tried again 15 s later
        Click("PlayButton"); // a play counted while the report is on its way; the reply is read after it
        Assert.Equal(0, Pref(P.Int_Awake));
        Assert.Equal(1, Pref(P.Int_Play));
        Assert.Equal(awake + 1, Summed("Awake"));
        Assert.Equal(play, Summed("Play"));
        Assert.Equal(30, Summed("TimeGameTot")); // added once, not at each try
    }

    [Fact]
    public void TheReplysFaceConfirmsTheFacebookIdAndItsStopEndsTheReports()
    {
        Launch();
        Frames(5);
        INTRASERVICE.Ajax_FacebookIdReceived("100200300");
        UntilSent("INFO"); // 20 s on, for the ID
        Frames(1);
        Server.StopReports = true;
        try
        {
            UntilSent("INFO"); // 40 s on, as the reply's FACE confirmed the ID
            Frames(1);
        }
        finally { Server.StopReports = false; }
        Assert.Single(Engine.Logs, l => l.Message.Contains("SEND-WWW (INFO): ID:Facebook"));
        int reports = Reports();
        Run(45);
        Assert.Equal(reports, Reports());
    }

    [Fact]
    public void TheStoreIsRedeemedFromTheServerOnTheFirstLoadOnly()
    {
        Launch();
        Frames(5);
        INTRASERVICE.Cash_SetAppAmount(77);
        INTRASERVICE.Owned_StoreList(OWN.SKIN.Mario, 1);
        INTRASERVICE.Owned_StoreList(OWN.ATTRIBUTE.MoreTime, 2);
        UntilSent("INFO"); // after the first load's redeem the reports carry the store
        Frames(1);
        Assert.Equal("77", Server.Kept(SystemInfo.deviceUniqueIdentifier)["Cash"]);

        Launch(sameServer: true); // a new install on the same device: its first report leaves the server's store alone
        UntilSent("STAT");
        Frames(1);
        Assert.Equal(77, INTRASERVICE.Cash_GetAppAmount());
        Assert.Equal(1, INTRASERVICE.Owned_StoreList(OWN.SKIN.Mario));
        Assert.Equal(2, INTRASERVICE.Owned_StoreList(OWN.ATTRIBUTE.MoreTime));

        UntilSent("INFO");
        INTRASERVICE.Cash_SetAppAmount(90); // spent while the report is on its way: the reply's 77 is not taken again
        Frames(1);
        Assert.Equal(90, INTRASERVICE.Cash_GetAppAmount());
    }

    [Fact]
    public void PrefsKeepIntAndStringKeysApart()
    {
        Launch();
        foreach (P key in Enum.GetValues(typeof(P)))
        {
            string name = key.ToString();
            if (name.StartsWith("Int_")) Assert.True(PlayerPrefs.GetInt(name, -1) >= 0, name);
            else Assert.True(PlayerPrefs.GetString(name, null) != null, name);
        }

        var ajax = Get<ServiceAjax>();
        INTRASERVICE.Cash_SetAppAmount(12);
        Assert.Equal("12", ajax.PPrefStrGet(P.Int_Cash));
        Assert.Equal(0, ajax.PPrefIntAdd(P.Str_Age, 1));
        ajax.PPrefStrSet(P.Int_Cash, "99");
        Assert.Equal(12, INTRASERVICE.Cash_GetAppAmount());
        Assert.Equal("", PlayerPrefs.GetString(P.Str_Age.ToString(), null));
        Assert.Equal(2, Engine.Logs.Count(l => l.Type == LogType.Error && l.Message.Contains("(ServiceAjax) 'PPref")));
    }
}
