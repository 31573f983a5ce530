/*
 * Launches the app through Harness and checks startup in two stages: after one frame the splash
 * scene is showing, and after 200 more the game and UI are in the intro, each INTRASERVICE service
 * reports ready, two promo entries exist, a LINK request was sent, and two log lines were written.
 */
using System.Linq;
using Xunit;

public class StartTests : Harness
{
    [Fact]
    public void PrototypeStartsItsServicesAndGetsTheConfig()
    {
        Launch();
        Frames(1);
        Assert.Equal(UIScenes.Splash, Get<UIScene>().Scene);
        // The intro checks need enough frames for startup to move past the splash.
        Frames(200);
        Assert.Equal(GameState.Intro, Get<Game>().State);
        Assert.Equal(UIScenes.Intro, Get<UIScene>().Scene);
        Assert.True(INTRASERVICE.Ajax_IsReady());
        Assert.Equal(2, INTRASERVICE.GetAppPromoInfo().Count);
        // This passes if any recorded server request contains LINK.
        Assert.Contains(Server.Requests, r => r.Contains("LINK"));
        // Every service Manager's GlobalInit starts is up.
        Assert.True(INTRASERVICE.AdsVideo_IsReady());
        Assert.True(INTRASERVICE.GameCenter_IsReady());
        Assert.True(INTRASERVICE.PushNotification_IsReady());
        Assert.True(INTRASERVICE.Analytics_IsReady());
        Assert.True(INTRASERVICE.InApp_IsReady());
        Assert.True(INTRASERVICE.Facebook_IsReady());
        Assert.True(Logged("StartApp: initialized"));
        Assert.True(Logged("AdMob Init"));
    }
}
