using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Drives the game (Game.State, the zoomed game screens) and the menu kit (UIScene) of the Prototype scene.
public abstract class GameFlow : Harness
{
    protected static Game Game => Get<Game>();
    protected static Level Level => Get<Level>();
    protected static UIScenes Menu => Get<UIScene>().Scene;

    protected static UIPopup Popup => Get<UIPopup>();

    // The menu's panels take clicks ~15 frames after their scene is entered.
    protected static void Clicks(params string[] names)
    {
        foreach (var name in names) { Click(name); Frames(20); }
    }

    // The game screens take clicks once zoomed in, ~40 frames after their state is entered.
    protected static void Press(string name) { Frames(45); Click(name); }

    /// <summary>PLAY on the game's intro, on to Playing (through the tutorial on the session's first run).</summary>
    protected static void StartRun()
    {
        Press("PlayButton");
        Until(() => Game.State == GameState.Tutorial || Game.State == GameState.Playing);
        if (Game.State == GameState.Tutorial) Press("TutorialButton");
        Assert.Equal(GameState.Playing, Game.State);
    }

    /// <summary>A tap, with every part of the rings made solid or a hole first, so the landing is decided.</summary>
    protected static void Jump(bool solid)
    {
        foreach (var step in Level.Steps)
            foreach (var part in step.Parts) part.gameObject.SetActive(solid);
        Engine.PressMouse(0);
        Frames(15);
    }

    /// <summary>From the game over, NEXT and NO THANKS: the rings unmount and the game is back on its intro.</summary>
    protected static void Refuse()
    {
        Press("GameOverButton");
        Assert.Equal(GameState.Continue, Game.State);
        Press("ContinueSkipButton");
        Until(() => Game.State == GameState.Intro);
    }

    /// <summary>The menu kit to Gameplay; a run of the game that lands one jump and falls; the menu on to Gameover.</summary>
    protected static void MenuRunToGameover()
    {
        Frames(60);
        // PopupNoButton refuses the Facebook prompt of the first play.
        Clicks("MenuPlayButton", "PopupNoButton", "TutorialPlayButton");
        StartRun();
        Jump(true);
        Jump(false);
        Frames(20);
        Clicks("GameplayEndButton", "ContinueNoButton");
        Assert.Equal(UIScenes.Gameover, Menu);
    }
}

public class GameRunTests : GameFlow
{
    [Fact]
    public void PlayMountsFiveRingsTeachesAndScoresUntilAHole()
    {
        Launch();
        Frames(40);
        // PLAY before the StartApp banner displays: the display during the mount must not end the run.
        Click("PlayButton");
        Assert.Equal(GameState.MountLevel, Game.State);
        Until(() => Game.State == GameState.Tutorial);
        Assert.Equal(new[] { 4, 3, 2, 1, 0 }, Level.Steps.Select(s => s.Order));
        Assert.Same(Level.Steps[2], Get<Player>().Step);
        Press("TutorialButton");
        Assert.Equal(GameState.Playing, Game.State);

        Jump(true);
        Assert.Equal(1, Game.Score);
        Assert.Equal(1, Get<ScoreManager>().currentScore);
        Assert.Equal(GameState.Playing, Game.State);
        Jump(false);
        Assert.Equal(GameState.GameOver, Game.State);
        var photo = Assert.Single(Get<Database>().Photos);
        Assert.Equal(1, photo.Score);
        Assert.Equal(Screen.width, photo.Texture.width);
    }

    [Fact]
    public void ContinueIsRefusedDownToTheIntroOrWonByAVideo()
    {
        Launch();
        StartRun();
        Jump(false);
        Refuse();
        Assert.Empty(Level.Steps);

        StartRun();
        Jump(false);
        Press("GameOverButton");
        Press("ContinueVideoButton");
        Assert.Equal(GameState.EnterContinue, Game.State);
        // A banner shown while the video plays is no answer to the offer.
        INTRASERVICE.myCallBack_Advertise(CTE.ADVERTISE_CODE.BANNER_DISPLAY, CTE.ADVERTISE_SERVICE.STARTAPP);
        Assert.Equal(GameState.EnterContinue, Game.State);
        Until(() => Game.State == GameState.PostContinue, 300);
        Assert.Equal(5, Level.Steps.Count);
        Assert.True(Get<Player>().Step.IsContinued);
        Frames(45);
        Assert.True(Named("PlayContent").activeInHierarchy);
        Assert.False(Named("ContinueContent").activeInHierarchy);
        Click("ResumeButton");
        Assert.Equal(GameState.Playing, Game.State);
        // One continue a run.
        Jump(false);
        Press("GameOverButton");
        Assert.Equal(GameState.UnmountLevel, Game.State);
    }

    [Fact]
    public void ABestScoreIsSavedShownSubmittedAndItsRingColoured()
    {
        Launch();
        StartRun();
        Jump(true);
        Jump(true);
        Jump(false);
        Refuse();
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal("2", TextOf("BestText"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("ServiceGameCenter_SCORE"));
        Assert.True(Logged("(Game Center) Score submitted !"));

        StartRun();
        // The ring reached at the best score (two rings past the frog's first) wears the record colour.
        var record = Assert.Single(Level.Steps, s => s.Color == Level.Last);
        Assert.Equal(2 + 3, record.StepIndex);
    }

    [Fact]
    public void ScoreAndBestLabelsFollowTheRunAndThePromoIconReachesItsRenderer()
    {
        Launch();
        StartRun();
        Jump(true);
        foreach (var label in new[] { "RunScore", "ScoreLabel", "GameoverScore", "GameplayBest", "GameoverBest" })
            Assert.Equal("1", TextOf(label));
        Jump(false);
        Refuse();
        StartRun();
        Assert.Equal("0", TextOf("RunScore"));
        Assert.Equal("1", TextOf("GameplayBest"));

        var icon = Named("PromoBillboard").GetComponent<Renderer>().material.mainTexture;
        Assert.Equal(64, icon.width);
        Assert.Contains(Server.Requests, r => r.Contains("/icons/app1.png"));
    }
}

public class GameMenuTests : GameFlow
{
    [Fact]
    public void RankingLeaderboardAndAchievementsButtonsOpenGameCenter()
    {
        Launch();
        Frames(60);
        Click("RankingButton");
        Click("OptionsButton");
        Frames(20);
        Click("LeaderboardButton");
        Click("AchievementsButton");
        Assert.Equal(new[] { "leaderboards", "leaderboards", "achievements" }, UM_GameServiceManager.ShownUI);
    }

    [Fact]
    public void ContinueWithCoinsNeedsTheCoinsAndSpendsThem()
    {
        Launch();
        Frames(60);
        Clicks("MenuPlayButton", "PopupNoButton", "TutorialPlayButton", "GameplayEndButton", "ContinueCoinsButton");
        Assert.Equal("Wanna continue for <color=#FFD000>10</color> coins?", Popup.Message.text);
        Clicks("PopupYesButton");
        Assert.Equal(UIScenes.Gameover, Menu);
        Assert.Equal("You don't have enough coins! :(", Popup.Message.text);
        Click("PopupYesButton");

        Get<CoinsManager>().AddCoins(15);   // as a purchase would
        Clicks("ReplayButton", "GameplayEndButton", "ContinueCoinsButton", "PopupYesButton");
        Assert.Equal(UIScenes.Gameplay, Menu);
        Assert.Equal(5, INTRASERVICE.Cash_GetAppAmount());
        Assert.Equal("5", TextOf("CoinsText"));
    }

    [Theory]
    [InlineData(RewardType.Free, "Free Coins!")]
    [InlineData(RewardType.Rating, "Thanks for rating!")]
    [InlineData(RewardType.VideoAd, "Thanks for watching!")]
    [InlineData(RewardType.ShareVideo, "Thanks for sharing!")]
    [InlineData(RewardType.SharePhoto, "Thanks for sharing!")]
    public void EachRewardAtTheGameoverPaysItsCoins(RewardType type, string title)
    {
        Launch();
        foreach (var reward in Get<Database>().Rewards) { reward.Type = type; reward.Coins = 10; }
        MenuRunToGameover();
        Click("RewardButton");
        if (type == RewardType.SharePhoto) { Frames(20); Click("PhotoView(Clone)"); }
        Until(() => Popup.IsVisisble, 400);
        Assert.Equal(title, Popup.Title.text);
        // The video's reward is CoinsManager's own 50.
        Assert.Equal(type == RewardType.VideoAd ? 50 : 10, Get<CoinsManager>().coinsAmount);
        Assert.False(Named("RewardButton").GetComponent<Button>().interactable);
        if (type == RewardType.Rating) Assert.EndsWith("/rate.html", Engine.OpenedUrls.Single());
    }

    [Fact]
    public void PhotosOfTheRunAreCapturedSharedAndLeftForTheGameover()
    {
        Launch();
        MenuRunToGameover();
        Clicks("PhotosButton");
        var card = Assert.Single(Engine.SceneObjects, g => g.name == "PhotoView(Clone)");
        Assert.Equal(1, card.GetComponent<PhotoView>().Data.Score);
        Assert.NotNull(card.GetComponent<RawImage>().texture);

        Click("PhotoView(Clone)");
        Assert.Equal("1", TextOf("PhotoCardScore"));
        Until(() => Menu == UIScenes.Gameover, 200);
        Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "startActivity");
        Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "parse" && ((string)c.Args[0]).EndsWith(".png"));
    }
}

public class GameRuleTests : GameFlow
{
    [Fact]
    public void AContinueIsOfferedUntilItsCountdownEndsAndTheTutorialOncePerSession()
    {
        Launch();
        StartRun();
        Jump(false);
        Press("GameOverButton");
        Assert.Equal("5", TextOf("ContinueCounter"));
        int offered = Engine.FrameCount;
        Until(() => Game.State == GameState.UnmountLevel, 400);
        Assert.InRange(Engine.FrameCount - offered, 290, 310);
        Until(() => Game.State == GameState.Intro);

        Press("PlayButton");
        Until(() => Game.State != GameState.MountLevel);
        Assert.Equal(GameState.Playing, Game.State);   // the tutorial only once a session
    }

    [Fact]
    public void PiledUpRingsEndTheRunAndAContinueBringsBackFive()
    {
        Launch();
        StartRun();
        int first = Level.Steps[0].StepIndex;
        Until(() => Game.State == GameState.GameOver, 300);
        // Three rings pushed in at Order 0 while the frog waited: its ring left at Order 5.
        Assert.Equal(new[] { 4, 3, 2, 1, 0 }, Level.Steps.Select(s => s.Order));
        Assert.Equal(Enumerable.Range(first + 3, 5), Level.Steps.Select(s => s.StepIndex));

        Press("GameOverButton");
        Press("ContinueVideoButton");
        Until(() => Game.State == GameState.PostContinue, 300);
        Frames(1);
        Assert.Equal(new[] { 4, 3, 2, 1, 0 }, Level.Steps.Select(s => s.Order));
        Assert.Equal(Enumerable.Range(first, 5), Level.Steps.Select(s => s.StepIndex));
        var ring = Get<Player>().Step;
        Assert.Same(Level.Steps[2], ring);
        Assert.True(ring.IsContinued);
    }
}
