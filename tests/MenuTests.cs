/*
 * Tests the Prototype scene's menu kit, its screen effects and the three IMGUI demo scenes by
 * driving them through the harness and reading back scene state, prefs and coins. MenuBase adds
 * read helpers (visibility, current menu scene, popup text, approximate vector checks) and a
 * scripted walk from Intro to Gameover. Each test starts with Launch, runs about 200 frames so the
 * intro menu settles, then alternates clicks or key presses with frame runs long enough for the
 * menu's animations before asserting. The IMGUI tests press buttons by their drawn text, and
 * Host.Program.Run("gui", "TEXT#N") presses the Nth button with that text.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shared helpers for the menu test classes; all are static and read the live scene, so they only
/// work after Launch has loaded one.
/// </summary>
public abstract class MenuBase : Harness
{
    /// <summary>
    /// GameObject.Find only returns active objects, so a hidden or missing object gives null and
    /// reads as false instead of throwing.
    /// </summary>
    protected static bool Shown(string name) => GameObject.Find(name)?.activeInHierarchy == true;

    /// <summary>
    /// The menu scene currently held by the UIScene component; it throws if the loaded scene has no
    /// UIScene.
    /// </summary>
    protected static UIScenes Scene => Get<UIScene>().Scene;

    /// <summary>
    /// Joins title and message as "Title: Message" so one assertion checks both, e.g. "Thanks for
    /// watching!: Here's your free ..."; null means no popup is visible, which the tests use to
    /// confirm a popup closed.
    /// </summary>
    protected static string PopupText => Get<UIPopup>().IsVisisble ? Get<UIPopup>().Title.text + ": " + Get<UIPopup>().Message.text : null;

    /// <summary>
    /// Sizes and positions ease toward their targets, so equality is checked as a Euclidean
    /// distance under 1 unit rather than exactly.
    /// </summary>
    protected static void Near(Vector2 expected, Vector2 actual) =>
        Assert.True(Vector2.Distance(expected, actual) < 1f, "expected " + expected + ", got " + actual);

    // Intro -> Tutorial -> Gameplay -> Continue -> Gameover through the menu kit's buttons.
    protected static void MenuRunToGameover()
    {
        // PopupNoButton answers the popup the first play raises; without it TutorialPlayButton
        // would sit behind that popup and the click assertion would fail.
        Click("MenuPlayButton"); Frames(20);
        Click("PopupNoButton"); Frames(20);
        Click("TutorialPlayButton"); Frames(20);
        Click("GameplayEndButton"); Frames(20);
        Click("ContinueNoButton"); Frames(20);
    }
}

// The menu kit of Prototype: screens, popups, the store, the skins, more games and the options.
public class MenuTests : MenuBase
{
    [Fact]
    public void SceneButtonsBackEscapeAndQuitMoveBetweenScreens()
    {
        Launch();
        // 200 frames lets the intro finish its entry animations before the first click.
        Frames(200);
        Click("StoreButton"); Frames(20);
        Assert.Equal(UIScenes.Store, Scene);
        Assert.True(Shown("StoreMenuPanel"));
        Assert.False(Shown("IntroMenuPanel"));
        Click("StoreBackButton"); Frames(20);
        Assert.Equal(UIScenes.Intro, Scene);
        Assert.True(Shown("IntroMenuPanel"));
        Click("SkinsButton"); Frames(20);
        // Escape from Skins behaves as Back: it returns to Intro and does not request a quit,
        // unlike QuitButton below.
        Engine.PressKey(KeyCode.Escape); Frames(20);
        Assert.Equal(UIScenes.Intro, Scene);
        Assert.False(Engine.QuitRequested);
        MenuRunToGameover();
        Assert.Equal(UIScenes.Gameover, Scene);
        Click("GameoverHomeButton"); Frames(20);
        Assert.Equal(UIScenes.Intro, Scene);
        Assert.False(Engine.QuitRequested);
        Click("QuitButton");
        Assert.True(Engine.QuitRequested);
        // Cleared after the check so the request flag does not remain set.
        Engine.QuitRequested = false;
    }

    [Fact]
    public void OptionsButtonUnfoldsThePanelAndItsItemsAndASceneChangeFoldsIt()
    {
        Launch();
        Frames(200);
        var panel = (RectTransform)GameObject.Find("OptionsPanel").transform;
        var options = panel.GetComponent<UIOptions>();
        // Folded, the options panel is 140 by 140; unfolded it grows to 900 wide over the 40
        // frames waited after the click.
        Near(new Vector2(140, 140), panel.sizeDelta);
        Assert.False(Shown("OptionsItems"));
        Assert.False(Shown("OptionsShade"));
        Click("OptionsButton"); Frames(40);
        Near(new Vector2(900, 140), panel.sizeDelta);
        Assert.Equal(1f, GameObject.Find("OptionsShade").GetComponent<Image>().color.a);
        Assert.True(options.IsOn);
        Assert.Equal(1f, GameObject.Find("OptionsItems").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(Vector3.one, GameObject.Find("CreditsButton").transform.localScale);
        Click("OptionsButton"); Frames(40);
        Assert.False(Shown("OptionsItems"));
        Near(new Vector2(140, 140), panel.sizeDelta);
        Click("OptionsButton"); Frames(40);
        // A scene change while unfolded must fold the panel: after Store and back, IsOn is false
        // and the items are hidden.
        Click("StoreButton"); Frames(40);
        Click("StoreBackButton"); Frames(40);
        Assert.False(options.IsOn);
        Assert.False(Shown("OptionsItems"));

        // Switched off, the panel takes the last request when it is switched on again: the fold asked while it was off
        // in the middle of unfolding, and nothing once a scene change took back an unfold asked while it was off.
        Click("OptionsButton"); Frames(5);
        // Switched off five frames into an unfold; the click while off asks for a fold, and on
        // reactivation the panel finishes at the folded 140 size.
        panel.gameObject.SetActive(false);
        Click("OptionsButton");
        panel.gameObject.SetActive(true); Frames(40);
        Near(new Vector2(140, 140), panel.sizeDelta);
        panel.gameObject.SetActive(false);
        Click("OptionsButton");
        // Here the click while off asks for an unfold, but the Store round trip cancels it, so
        // reactivation still leaves the panel folded.
        Click("StoreButton"); Frames(40);
        Click("StoreBackButton"); Frames(40);
        panel.gameObject.SetActive(true); Frames(40);
        Near(new Vector2(140, 140), panel.sizeDelta);
    }

    [Fact]
    public void BackReturnsToTheScreenLeftAndNoSceneChangesWhileAPopupShows()
    {
        Launch();
        Frames(200);
        var bar = (RectTransform)GameObject.Find("CoinsBar").transform;
        // The coins bar sits at y 860 on Intro and Gameover and drops to 700 on a Store opened
        // from Gameover.
        Near(new Vector2(0, 860), bar.anchoredPosition);
        MenuRunToGameover();
        Click("GameoverStoreButton"); Frames(60);
        Near(new Vector2(0, 700), bar.anchoredPosition);
        Click("StoreBackButton"); Frames(60);
        // Back from a Store opened on Gameover returns to Gameover, not Intro: Back goes to the
        // screen left.
        Assert.Equal(UIScenes.Gameover, Scene);
        Assert.True(Shown("GameoverMenuPanel"));
        Near(new Vector2(0, 860), bar.anchoredPosition);
        Click("ReplayButton"); Frames(60);
        // Gameplay hides the coins bar entirely.
        Assert.False(Shown("CoinsBar"));

        Click("GameplayQuitButton"); Frames(20);
        Click("OptionsButton"); Frames(40);
        Click("CreditsButton"); Frames(20);
        // Credits leaves a popup open, so the Store request is refused: the scene stays Intro and
        // the refusal is logged with the requested scene's name.
        Click("StoreButton"); Frames(20);
        Assert.Equal(UIScenes.Intro, Scene);
        Assert.True(Logged("Tried changing the scene while a Popup is visible: Store"));
    }

    [Fact]
    public void CreditsShowADialogAndANoAnswerBuysNothing()
    {
        Launch();
        Frames(200);
        Click("OptionsButton"); Frames(40);
        Click("CreditsButton"); Frames(20);
        // The credits popup is an information dialog: only the Yes button is shown.
        Assert.StartsWith("About the crew: ", PopupText);
        Assert.False(Shown("PopupNoButton"));
        Assert.True(GameObject.Find("PopupPanel").GetComponent<Canvas>().enabled);
        Click("PopupYesButton"); Frames(20);
        Assert.Null(PopupText);
        Assert.False(Shown("PopupPanel"));

        Click("OptionsButton"); Frames(40);
        Click("SkinsButton"); Frames(20);
        int coins = Coins;
        // "#2" picks the second object of that name, so this selects the second skin row,
        // Database.Collectables[1].
        Click("CollectableView(Clone)#2"); Frames(2);
        Click("SkinsBuyButton"); Frames(20);
        Assert.Contains("Wanna buy this for", PopupText);
        // Answering No closes the popup without spending coins or marking the skin bought.
        Click("PopupNoButton"); Frames(20);
        Assert.Null(PopupText);
        Assert.Equal(coins, Coins);
        Assert.False(Get<Database>().Collectables[1].IsBought);
    }

    [Fact]
    public void StoreListsItsRowsAndPaysAVideo()
    {
        Launch();
        Frames(200);
        Click("StoreButton"); Frames(20);
        var rows = Object.FindObjectsOfType<PurchaseView>();
        // Five rows in this order; the first, the video offer, is selected when the store opens.
        Assert.Equal(new[] { "Watch a video", "Pile of coins", "Bag of coins", "Chest of coins", "Restore purchases" }, rows.Select(r => r.Name.text));
        Assert.Equal(new[] { true, false, false, false, false }, rows.Select(r => r.Switch.IsSelected));
        int coins = Coins;

        // Buying with the video row selected plays a video; 200 frames let it finish and the
        // reward of 50 coins is paid with a thank-you popup.
        Click("StoreBuyButton"); Frames(200);
        Assert.Equal(coins + 50, Coins);
        Assert.Equal("Thanks for watching!: Here's your free <color=#FFD000>50</color> coins!", PopupText);
        Click("PopupYesButton"); Frames(20);

        Click("PurchaseView(Clone)#2"); Frames(2);
        Assert.Equal(new[] { false, true, false, false, false }, rows.Select(r => r.Switch.IsSelected));

        // A chosen row hidden passes the choice to the first row shown; another row hidden (as the video row is while
        // no video is ready) leaves the choice as it is.
        Click("PurchaseView(Clone)#3"); Frames(2);
        rows[2].gameObject.SetActive(false);
        Assert.Equal(new[] { true, false, false, false, false }, rows.Select(r => r.Switch.IsSelected));
        Click("PurchaseView(Clone)#3"); Frames(2);   // the third row shown: the fourth
        rows[0].gameObject.SetActive(false);
        Assert.Equal(new[] { false, false, false, true, false }, rows.Select(r => r.Switch.IsSelected));

        // Switched on again, the store lists each row once.
        Named("StoreMenu").SetActive(false);
        // Toggling the store off and on must not add rows again: still exactly five PurchaseView
        // objects.
        Named("StoreMenu").SetActive(true); Frames(1);
        Assert.Equal(5, Object.FindObjectsOfType<PurchaseView>().Length);
    }

    [Fact]
    public void SkinsListTheirRowsSellForCoinsRefuseWhenShortAndKnowWhatIsOwned()
    {
        Launch();
        Frames(200);
        // 100 extra coins so Ninja's price of 50 is affordable; coins records the total to compare
        // against later.
        Get<CoinsManager>().AddCoins(100);   // as a purchase would
        int coins = Coins;

        Click("SkinsButton"); Frames(20);
        var rows = Object.FindObjectsOfType<CollectableView>();
        Assert.Equal(new[] { "Frog", "Ninja", "Robot", "King" }, rows.Select(r => r.Name.text));
        // At launch only the first skin, Frog, is unlocked and it carries the active check mark.
        Assert.Equal(new[] { false, true, true, true }, rows.Select(r => r.Lock.enabled));
        Assert.Equal(new[] { true, false, false, false }, rows.Select(r => r.Check.enabled));

        Click("CollectableView(Clone)#2"); Frames(2);
        Assert.Equal("50", GameObject.Find("SkinsPrice").GetComponent<Text>().text);
        Click("SkinsBuyButton"); Frames(20);
        Click("PopupYesButton"); Frames(20);
        Assert.Equal(coins - 50, Coins);
        // Spending also updates the Int_Cash pref, which holds the same value as CoinsManager.
        Assert.Equal(coins - 50, Pref(CTE.PPref.Int_Cash));
        Assert.False(rows[1].Lock.enabled);
        Assert.False(Shown("SkinsPrice"));
        // A bought skin is unlocked, its price hidden, and it becomes the active skin in place of
        // Frog.
        Assert.Equal(new[] { false, true, false, false }, rows.Select(r => r.Check.enabled));

        Click("CollectableView(Clone)#4"); Frames(2);
        Click("SkinsBuyButton"); Frames(20);
        Click("PopupYesButton"); Frames(20);
        // King costs more than the coins left, so the popup's title is the skin name, its message
        // the description followed by the refusal, and nothing is spent.
        Assert.Equal("King: Rules the rings.\n\nYou don't have enough coins! :(", PopupText);
        Assert.Equal(coins - 50, Coins);
        Assert.True(rows[3].Lock.enabled);
        Click("PopupYesButton"); Frames(20);

        Click("CollectableView(Clone)#1"); Frames(2);
        Click("SkinsBuyButton"); Frames(20);
        // Buying an owned skin spends nothing, shows only Yes, and makes it the active one again:
        // the check moves back to Frog.
        Assert.Equal("Frog: The classic jumper.\n\nThis item is already active.", PopupText);
        Assert.False(Shown("PopupNoButton"));
        Assert.Equal(coins - 50, Coins);
        Assert.Equal(new[] { true, false, false, false }, rows.Select(r => r.Check.enabled));

        // Switched on again, the screen lists each skin once, and one bought there is bought.
        Get<CoinsManager>().AddCoins(150);
        Named("SkinsMenu").SetActive(false);
        // After the menu is switched off and on, rows are read again; the four names confirm no
        // duplicates were listed.
        Named("SkinsMenu").SetActive(true); Frames(1);
        rows = Object.FindObjectsOfType<CollectableView>();
        Assert.Equal(new[] { "Frog", "Ninja", "Robot", "King" }, rows.Select(r => r.Name.text));
        Click("CollectableView(Clone)#3"); Frames(2);
        Click("SkinsBuyButton"); Frames(20);
        Click("PopupYesButton"); Frames(20);
        // Collectables[2] is the third row, Robot, bought through the reactivated list.
        Assert.True(Get<Database>().Collectables[2].IsBought);
    }

    [Fact]
    public void MoreGamesListsTheServersAppsWithIconsAndOpensTheClickedOne()
    {
        Launch();
        Frames(200);
        Click("MoreGamesButton"); Frames(20);
        var rows = Object.FindObjectsOfType<MoreView>();
        // Rows come from the server's app list, in its order, each with its icon loaded, so the
        // placeholder is hidden.
        Assert.Equal(new[] { "Promo App One", "Promo App Two" }, rows.Select(r => r.Name.text));
        Assert.All(rows, r => Assert.True(r.Image.IsLoaded));
        Assert.False(Shown("MorePlaceholder"));
        Click("MoreView(Clone)#2");
        // Single also proves that only this one link was opened.
        Assert.Equal(Server.BaseUrl + "/promo/app2.html", Engine.OpenedUrls.Single());
    }

    [Fact]
    public void MuteAndSpeedAreSavedButtonsClickAndRatingOpensTheRateLink()
    {
        Launch();
        Frames(200);
        // 70 frames, longer than elsewhere, so the unfolded items are fully shown and clickable.
        Click("OptionsButton"); Frames(70);
        var click = GameObject.Find("ClickSound").GetComponent<AudioSource>();
        Assert.False(click.isPlaying);
        // Mute plays the click sound, sets the global volume to 0, saves MuteValue as 0 and swaps
        // in the MuteOff image.
        Click("MuteButton");
        Assert.True(click.isPlaying);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("MuteValue"));
        Assert.True(GameObject.Find("MuteOff").GetComponent<Image>().enabled);
        Click("SettingsButton");
        // Two Settings clicks toggle twice; the saved SettingsValue after them is 0.
        Click("SettingsButton");
        Assert.Equal(0, PlayerPrefs.GetInt("SettingsValue"));
        Click("RatingButton");
        Assert.Equal(Server.BaseUrl + "/rate.html", Engine.OpenedUrls.Single());

        // A new process starts at full volume; the saved choice mutes it again.
        AudioListener.volume = 1f;
        // Reloading Prototype with full volume reads the saved MuteValue and mutes again.
        Scenes.Load("Prototype");
        Frames(1);
        Assert.Equal(0f, AudioListener.volume);
        // The global volume is put back to full after the check.
        AudioListener.volume = 1f;
    }
}

// The screen effects of Prototype.
public class MenuEffectsTests : MenuBase
{
    /// <summary>
    /// Screens zoom uniformly, so the x scale stands for the whole scale.
    /// </summary>
    static float ScaleOf(string name) => GameObject.Find(name).transform.localScale.x;

    [Fact]
    public void ARunZoomsTheScreensFadesInTheSecondTrackAndTurnsTheBackground()
    {
        Launch();
        Frames(200);
        var tracks = GameObject.Find("BGM").GetComponents<AudioSource>();
        var camera = GameObject.Find("MainCamera").GetComponent<Camera>();
        Assert.Equal(new Color(0.1f, 0.1f, 0.2f, 1f), camera.backgroundColor);
        // The intro screen is at normal scale while the tutorial screen waits zoomed out at 10.
        Assert.Equal(1f, ScaleOf("IntroScreen"), 2);
        Assert.Equal(10f, ScaleOf("TutorialScreen"), 2);
        // Before play only the first music track is audible; the second fades in during the
        // tutorial.
        Assert.True(tracks[0].volume > 0.99f);
        Assert.True(tracks[1].volume < 0.01f);

        Click("PlayButton"); Frames(150);
        Assert.Equal(GameState.Tutorial, Get<Game>().State);
        Assert.Equal(1f, ScaleOf("TutorialScreen"), 2);
        Assert.False(Shown("IntroContent"));
        Assert.True(tracks[1].volume > 0.9f);

        Click("TutorialButton");
        // Moving the second track past 30 s triggers the background's turn toward the light colour
        // within the next 60 frames.
        tracks[1].time = 31f;
        Frames(60);
        Assert.Equal(GameState.Playing, Get<Game>().State);
        Assert.True(camera.backgroundColor.r > 0.5f, "the background turns toward the light colour once the music passes 30 s");
    }

    [Fact]
    public void PerturbatorsShakeTheTitleThePlayButtonAndThePostProduction()
    {
        Launch();
        Frames(200);
        var play = (RectTransform)GameObject.Find("PlayButton").transform;
        var title = GameObject.Find("Title").transform;
        var camera = GameObject.Find("MainCamera");
        var positions = new System.Collections.Generic.HashSet<Vector2>();
        var scales = new System.Collections.Generic.HashSet<float>();
        // Sampled over 120 frames: the play button's offset always has length 3, so only its
        // direction moves, while the title's scale stays within 0.8 to 1.2 and changes almost
        // every frame.
        for (int i = 0; i < 120; i++)
        {
            Frames(1);
            positions.Add(play.anchoredPosition);
            scales.Add(title.localScale.x);
            Assert.Equal(3f, play.anchoredPosition.magnitude, 3);
            Assert.InRange(title.localScale.x, 0.8f, 1.2f);
        }
        Assert.True(positions.Count > 1);
        Assert.True(scales.Count > 100);
        Assert.NotEqual(Vector2.zero, camera.GetComponent<ChromaticAberration>().ChromaticAberation);
        Assert.NotEqual(Vector2.zero, camera.GetComponent<PostProduction>().ChromaticAberation);
        // The post-production vignette power stays near 3 with one-decimal precision.
        Assert.Equal(3f, camera.GetComponent<PostProduction>().VignettePower, 1);
    }

    [Fact]
    public void CameraFogHoldsOnlyWhileItsCameraRendersUnlessNotRestoring()
    {
        Launch();
        Frames(10);
        var settings = Get<CameraSettings>();
        bool fog = RenderSettings.fog;
        var color = RenderSettings.fogColor;
        try
        {
            // While IsRestoring holds, the camera's fog applies only during its render and the
            // previous values are back after each frame.
            settings.Fog = !fog;
            settings.FogColor = Color.red;
            Frames(1);
            Assert.Equal(fog, RenderSettings.fog);
            Assert.Equal(color, RenderSettings.fogColor);
            // With restoring off, the camera's fog and colour remain in RenderSettings after the
            // frame.
            settings.IsRestoring = false;
            Frames(1);
            Assert.Equal(!fog, RenderSettings.fog);
            Assert.Equal(Color.red, RenderSettings.fogColor);
        }
        finally
        {
            // RenderSettings is global, so the original fog values are put back whatever the
            // assertions did.
            RenderSettings.fog = fog;
            RenderSettings.fogColor = color;
        }
    }

    [Fact]
    public void AWiderScreenWidensTheSkinSpacersAndTheOptionsPanelOnTheNextTick()
    {
        Launch();
        Frames(200);
        Click("SkinsButton"); Frames(20);
        var spacer = GameObject.Find("SkinsListHead").GetComponent<LayoutElement>();
        // At the default 720 by 1280 screen each skin list spacer is 100 wide.
        Assert.Equal(100f, spacer.preferredWidth, 1);
        try
        {
            // 960 x 1280 at the 1920-high reference is 1440 wide: 360 more than the 1080 reference.
            // A spacer gone leaves the others to follow the screen.
            Object.Destroy(spacer.gameObject);
            Frames(1);
            spacer = GameObject.Find("SkinsListTail").GetComponent<LayoutElement>();
            // Worked numbers: 1440 minus 1080 gives 360 extra width; the tail spacer takes half,
            // 100 + 180 = 280, and the options panel takes all, 900 + 360 = 1260.
            Engine.SetScreen(960, 1280);
            // 61 frames, so the change is seen by the next periodic layout tick rather than at
            // once.
            Frames(61);
            Assert.Equal(280f, spacer.preferredWidth, 1);
            Click("SkinsBackButton"); Frames(20);
            Click("OptionsButton"); Frames(40);
            Near(new Vector2(1260, 140), ((RectTransform)GameObject.Find("OptionsPanel").transform).sizeDelta);
        }
        finally
        {
            // The screen goes back to 720 by 1280 even if an assertion failed.
            Engine.SetScreen(720, 1280);
        }
    }

    [Fact]
    public void TheMenuBackgroundGradientRunsFromItsStartColourOnTheLeftToItsEndColourOnTheRight()
    {
        Launch();
        Frames(1);
        // global:: selects the game's Gradient effect rather than UnityEngine.Gradient.
        var gradient = GameObject.Find("MenuBackground").GetComponent<global::Gradient>();
        // Five vertices: two at x = -50, two at x = 50 and one at 0, so the gradient spans -50 to
        // 50.
        var quad = new[] { -50f, -50f, 50f, 50f, 0f }.Select(x => new UIVertex { position = new Vector3(x, 0, 0) }).ToList();
        gradient.ModifyVertices(quad);
        Assert.Equal(new Color32(255, 255, 255, 255), quad[0].color);
        Assert.Equal(new Color32(0, 0, 0, 255), quad[2].color);
        // The middle vertex sits halfway between white and black: 127.5 becomes 127 or 128 as a
        // byte.
        Assert.InRange(quad[4].color.r, 127, 128);
    }
}

// The three IMGUI demo scenes: each button acts on its service, and some switch scenes.
public class MenuDemoTests : MenuBase
{
    /// <summary>
    /// The button must be drawn before the press, so a missing button fails here with its text
    /// rather than doing nothing; two frames let the press take effect.
    /// </summary>
    static void Press(string text)
    {
        Assert.Contains(Engine.Gui, g => g.Kind == "Button" && g.Text == text);
        Engine.PressGui(text);
        Frames(2);
    }

    /// <summary>
    /// Prefix match, since labels like the Game Center status carry extra text after the part
    /// checked.
    /// </summary>
    static bool Drawn(string text) => Engine.Gui.Any(g => g.Text.StartsWith(text));

    [Fact]
    public void DemoAutoButtonsActOnTheServicesManagerStartedAndGameLoadsPrototype()
    {
        Launch("DEMO_AUTO");
        Frames(200);
        Press("+Scr");
        Assert.True(Drawn("GAME CENTER: Score=10 "));
        Press("LEAD");
        Assert.Equal(new[] { "leaderboards" }, UM_GameServiceManager.ShownUI);
        Press("LOCAL");
        Assert.Equal("AVISO !", UM_NotificationController.Scheduled.Single().Text);
        Press("CANC DLY");
        Assert.Empty(UM_NotificationController.Scheduled);
        // CREATE then SHOW, with frames between, leave the AdMob banner displayed.
        Press("CREATE"); Frames(10);
        Press("SHOW"); Frames(10);
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_AdMob());
        Press("GAME");
        Assert.Equal("Prototype", Scenes.Current);
        Frames(200);
        Assert.Equal(UIScenes.Intro, Get<UIScene>().Scene);
        // The purchases were set up once, in the demo: a paid one pays once.
        Click("StoreButton"); Frames(20);
        Click("PurchaseView(Clone)#2"); Frames(2);
        AndroidInAppPurchaseManager.PayNextPurchaseForTest();
        // The purchase set up in the demo pays once: the coins reach 100, not a multiple.
        Click("StoreBuyButton"); Frames(30);
        Assert.Equal(100, Coins);
    }

    [Fact]
    public void DemoManualButtonsInitTheirServicesAndAnUnknownSceneKeepsTheDemo()
    {
        Launch("DEMO_MANUAL");
        Frames(100);
        // Before authentication the Game Center line shows its waiting text.
        Assert.True(Drawn("GameCenter : ..."));
        Press("Authent"); Frames(5);
        Assert.True(INTRASERVICE.GameCenter_IsReady());
        Assert.True(Drawn("ShwBrd"));
        Press("Up+Scr");
        Press("Up+Ach");
        // Score and achievement both read back 10 after the Up+ buttons.
        Assert.Equal(10, INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.SCORE, true));
        Assert.Equal(10f, INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv_10_MATCH, true));
        // INIT#3 and SHOW#2 press the third INIT and second SHOW of the repeated rows, which act
        // on RevMob here.
        Host.Program.Run("gui", "INIT#3");
        Host.Program.Run("gui", "SHOW#2");
        Frames(1);
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_RevMob());
        Host.Program.Run("gui", "HIDE#3");
        Assert.False(INTRASERVICE.AdsBanner_IsDisplay_RevMob());
        Press("AdMOB");
        Press("SHOW");
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_AdMob());
        Press("TkPhoto");
        Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "parse" && ((string)c.Args[0]).EndsWith(".png"));
        Press("Register"); Frames(5);
        Assert.True(INTRASERVICE.PushNotification_IsReady());
        Assert.True(Drawn("CLEAR"));
        Press("STATS"); Frames(5);
        Assert.True(INTRASERVICE.Analytics_IsReady());
        // FORM asks for a scene the host does not know, so the demo scene stays loaded with its
        // manager.
        Press("FORM");
        Assert.Equal("DEMO_MANUAL", Scenes.Current);
        Assert.NotNull(Get<Manager_Demo_MANUAL>());
        Press("AUTO");
        Assert.Equal("DEMO_AUTO", Scenes.Current);
        Assert.NotNull(Get<Manager_Demo_AUTO>());
    }

    [Fact]
    public void BaseTutorialButtonsRecordAndSwitchScenes()
    {
        Launch("BaseTutorial");
        Frames(200);
        Press("START");
        Assert.True(Drawn("Everyplay >> Recording ..."));
        Press("SHOW");
        Press("HIDE");
        // SHOW and HIDE in this scene leave neither the RevMob nor the StartApp banner displayed
        // and raise no null reference.
        Assert.False(INTRASERVICE.AdsBanner_IsDisplay_RevMob());
        Assert.False(INTRASERVICE.AdsBanner_IsDisplay_StartApp());
        Assert.False(Logged("NullReferenceException"));
        Press("AUTO");
        Assert.Equal("DEMO_AUTO", Scenes.Current);
    }
}
