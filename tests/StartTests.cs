using System.Linq;
using Xunit;

public class StartTests : Harness
{
    [Fact]
    public void PrototypeStartsItsServicesAndGetsTheConfig()
    {
        Launch();
        Frames(200);
        Assert.Equal(GameState.Intro, Get<Game>().State);
        Assert.Equal(UIScenes.Intro, Get<UIScene>().Scene);
        Assert.True(INTRASERVICE.Ajax_IsReady());
        Assert.Equal(2, INTRASERVICE.GetAppPromoInfo().Count);
        Assert.Contains(Server.Requests, r => r.Contains("LINK"));
    }
}
