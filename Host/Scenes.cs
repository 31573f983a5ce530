// The console host that does Unity's part: the four scenes built in code the way the Unity scenes hold them
// (objects, components, inspector values and references, prefabs, Database lists, button wiring).
//
// Clickable objects, by screen (Engine.Click(GameObject.Find(name)); rows made from one prefab share a name):
//  Prototype, the game (Game.State, zoomed in by Scene):
//   Intro:        PlayButton (Buttons.Play), RankingButton (Buttons.Ranking), PromoButton (Ad.OnClick, once the server's apps arrived)
//   Tutorial:     TutorialButton (GotoState -> Playing)
//   GameOver:     GameOverButton (GotoState -> Continue)
//   Continue:     ContinueVideoButton (Continue.OnPlayVideoClick), ContinueSkipButton (GotoState -> UnmountLevel)
//   PostContinue: ResumeButton (Continue.OnContinueClick)
//  Prototype, the menu kit (UIScene.Scene, slid in by ToggleScene):
//   Intro:     MenuPlayButton (UIFacebookConnect, automatic: Tutorial, then Gameplay), StoreButton, SkinsButton,
//              MoreGamesButton (UIGotoScene), QuitButton (UIQuit), OptionsButton (ToggleButton: the options panel)
//   Options:   MuteButton (UIMute), SettingsButton (UISettings), RatingButton (UIRating), CreditsButton (UIInfo),
//              FacebookButton (UIFacebookConnect), LeaderboardButton (UIRanking), AchievementsButton (UIAchievements)
//   Tutorial:  TutorialPlayButton (UIGotoScene -> Gameplay)
//   Gameplay:  GameplayEndButton (UIGotoScene -> Continue), GameplayQuitButton (UIQuit -> Intro)
//   Continue:  ContinueCoinsButton (UIContinue), ContinueNoButton (UIGotoScene -> Gameover)
//   Gameover:  RewardButton (UIReward), ShareVideoButton (UIShareVideo), PhotosButton (-> Photos), ReplayButton (-> Gameplay),
//              GameoverStoreButton, GameoverSkinsButton (UIGotoScene), GameoverHomeButton (UIQuit -> Intro)
//   Store:     rows "PurchaseView(Clone)" (a Switch each; the host's click takes NAME#N for the Nth), StoreBuyButton
//              (the button of the UIStore on StoreMenu), StoreBackButton (UIBack)
//   Skins:     rows "CollectableView(Clone)", SkinsBuyButton (the button of the UISkinsFat on SkinsMenu), SkinsBackButton
//   Moregames: rows "MoreView(Clone)" (once the server's apps arrived), MoreBackButton (UIBack)
//   Photos:    cards "PhotoView(Clone)" (one per run's end), PhotosBackButton (UIBack)
//   Popup:     PopupYesButton, PopupNoButton;  Loading: none
//  DEMO_AUTO, DEMO_MANUAL, BaseTutorial: IMGUI buttons, pressed by their text (Engine.PressGui).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static class Scenes
    {
        public static readonly string[] Names = { "Prototype", "DEMO_AUTO", "DEMO_MANUAL", "BaseTutorial" };

        // The scene built last.
        public static string Current { get; private set; }

        // Lets Application.LoadLevel reach the builders (the engine resets the scene before calling LevelLoader).
        public static void Install()
        {
            Engine.HasLevel = name => Array.IndexOf(Names, name) >= 0;
            Engine.LevelLoader = Build;
        }

        public static void Load(string name)
        {
            if (Array.IndexOf(Names, name) < 0) throw new ArgumentException("No scene named " + name);
            Install();
            Engine.Reset();
            Build(name);
        }

        static void Build(string name)
        {
            Current = name;
            switch (name)
            {
                case "Prototype": Prototype(); break;
                case "DEMO_AUTO": Demo<Manager_Demo_AUTO>("DemoAuto", true); break;
                case "DEMO_MANUAL": Demo<Manager_Demo_MANUAL>("DemoManual", false); break;
                case "BaseTutorial": Demo<BaseTutorial_Just_Delete_Me>("BaseTutorial", true); break;
            }
        }

        // Roots are built inactive and switched on in this order once every reference is in place.
        static void Activate(params GameObject[] roots) { foreach (var r in roots) r.SetActive(true); }

        // ------------------------------------------------------------------ services

        // The service components INTRASERVICE reaches, one object each; Manager (which inits them all in its
        // Awake) goes last. ServiceRevMob's object has the name RevMob.Start sends its events to.
        static GameObject Services(bool manager, bool game)
        {
            var root = Root("Services");
            var types = new List<Type>
            {
                typeof(WebService), typeof(MemoryService),
                typeof(ServiceAjax), typeof(ServiceCash), typeof(ServiceOwned), typeof(ServiceUnityAds), typeof(ServiceVungle),
                typeof(ServiceStartApp), typeof(ServiceAdMob), typeof(ServiceGameCenter), typeof(ServicePush), typeof(ServiceInApp),
                typeof(ServiceEveryplay), typeof(ServiceShare), typeof(ServiceUnityAnalytics),
            };
            if (game) types.InsertRange(0, new[] { typeof(TickService), typeof(TickScreenSize) });
            foreach (var t in types) Obj(t.Name, root, t);
            Obj("ServiceFacebook", root).Add<ServiceFacebook>(("pictureSize", new Vector2(128, 128)));
            Obj("RevMobEventListener", root, typeof(ServiceRevMob));
            if (game) Obj("ServiceLoggly", root, typeof(ServiceLoggly));
            Obj("INTRASERVICE", root, typeof(INTRASERVICE));
            Obj("ScoreManager", root, typeof(ScoreManager));
            if (game)
            {
                Obj("Database", root).Add<Database>(
                    ("Collectables", Collectables()), ("Maps", new List<Map> { new Map(), new Map(), new Map() }),
                    ("Purchases", Purchases()), ("Rewards", Rewards()));
                Obj("CoinsManager", root, typeof(CoinsManager));
            }
            if (manager) Obj("Manager", root, typeof(Manager));
            return root;
        }

        static List<CollectableData> Collectables() => new List<CollectableData>
        {
            new CollectableData { Id = "default", Name = "Frog", Description = "The classic jumper.", Icon = Blank(), Cost = 0, IsBought = true, IsEquipped = true, IsSelectable = true },
            new CollectableData { Id = "ninja", Name = "Ninja", Description = "Silent and quick.", Icon = Blank(), Cost = 50, IsSelectable = true },
            new CollectableData { Id = "robot", Name = "Robot", Description = "Made of bolts.", Icon = Blank(), Cost = 200, IsSelectable = true },
            new CollectableData { Id = "king", Name = "King", Description = "Rules the rings.", SelectedMessage = "Long live the king!", Icon = Blank(), Cost = 1000 },
        };

        // One row per store tier, plus the free rows the store handles itself.
        static List<PurchaseData> Purchases() => new List<PurchaseData>
        {
            new PurchaseData { Id = "watchvideo", Name = "Watch a video", Icon = Blank(), Coins = 50 },
            new PurchaseData { Id = "buy_cash_tier_1", Name = "Pile of coins", Icon = Blank(), ItemKey = KEY.InAPP_ITEM.buy_cash_tier_1, Currency = "USD", Price = 0.99f, Coins = 100 },
            new PurchaseData { Id = "buy_cash_tier_3", Name = "Bag of coins", Icon = Blank(), ItemKey = KEY.InAPP_ITEM.buy_cash_tier_3, Currency = "USD", Price = 2.99f, Coins = 500 },
            new PurchaseData { Id = "buy_cash_tier_6", Name = "Chest of coins", Icon = Blank(), ItemKey = KEY.InAPP_ITEM.buy_cash_tier_6, Currency = "USD", Price = 5.99f, Coins = 1500 },
            new PurchaseData { Id = "restorepurchases", Name = "Restore purchases", Icon = Blank() },
        };

        // One reward of each type.
        static List<Reward> Rewards() => new List<Reward>
        {
            new Reward { Type = RewardType.ShareVideo, Weight = 1, Coins = 30, Message = "Share your run: 30 coins" },
            new Reward { Type = RewardType.VideoAd, Weight = 1, Coins = 50, Message = "Watch a video: 50 coins" },
            new Reward { Type = RewardType.SharePhoto, Weight = 1, Coins = 20, Message = "Share a photo: 20 coins" },
            new Reward { Type = RewardType.Free, Weight = 1, Coins = 10, Message = "Free gift: 10 coins" },
            new Reward { Type = RewardType.Rating, Weight = 1, Coins = 40, Message = "Rate us: 40 coins" },
        };

        static Camera MainCamera(GameObject go)
        {
            var camera = go.Add<Camera>();
            go.Add<AudioListener>();
            return camera;
        }

        // ------------------------------------------------------------------ demo scenes

        // An IMGUI demo panel (with an AudioSource for its click sound) over the services; the AUTO panels rely
        // on Manager to init them, the MANUAL one has its own init buttons.
        static void Demo<T>(string name, bool manager) where T : MonoBehaviour
        {
            var services = Services(manager, false);
            var camera = Root("MainCamera");
            MainCamera(camera);
            var panel = Root(name);
            Audio(panel, "click");
            panel.Add<T>();
            Activate(services, camera, panel);
        }

        // ------------------------------------------------------------------ Prototype

        static void Prototype()
        {
            var prefabs = new Prefabs();
            var services = Services(true, true);

            // Game before Level: the script execution order.
            var game = Root("Game");
            game.Add<Game>();

            var buttons = Root("Buttons");
            Audio(buttons, "press");
            var pressed = buttons.Add<Buttons>();

            // The music runs two minutes, past ColorInvert's 30 s turn.
            var bgm = Root("BGM");
            Audio(bgm, "music-base", true, 120);
            var music = Audio(bgm, "music-play", true, 120);
            bgm.Add<BGM>(("TransitionTime", 3f));

            var uiCamera = Root("UICamera");
            uiCamera.Add<Camera>();
            var postUI = uiCamera.Add<PostProduction>();

            var cameraGo = Root("MainCamera");
            var camera = MainCamera(cameraGo);
            var post = cameraGo.Add<PostProduction>();
            cameraGo.Add<PostProductionPerturbator>(("PostProductionCamera", post), ("PostProductionUI", postUI));
            cameraGo.Add<ChromaticAberration>();
            cameraGo.Add<ChromaticPerturbator>();
            cameraGo.Add<CameraSettings>(("IsRestoring", true));
            cameraGo.Add<ColorInvert>(("musicSource", music), ("baseColor", new Color(0.1f, 0.1f, 0.2f, 1f)),
                ("altColor", new Color(0.9f, 0.9f, 0.8f, 1f)), ("timeToChange", 30f), ("speed", 1f));

            var gameCanvas = GameCanvas(prefabs, pressed);

            // A 3D billboard showing a promoted app's icon.
            var billboard = Root("PromoBillboard");
            billboard.Add<Renderer>();
            billboard.Add<GetImageFromURL>(("AppNameExemplo", "promo1"));

            var menu = MenuCanvas(prefabs, camera);

            // The menu kit goes before the game canvas, whose score label looks the UIScene up in its Awake.
            Activate(services, game, buttons, bgm, uiCamera, cameraGo, menu, gameCanvas, billboard);
        }

        static GameObject Canvas(string name)
        {
            var root = Root(name, true);
            root.Add<Canvas>();
            root.Add<CanvasScaler>(("referenceResolution", new Vector2(1080, 1920)));
            root.Add<GraphicRaycaster>();
            return root;
        }

        // A screen of the game: zoomed in while Game.State is one of `states`; its content is switched off when out.
        static GameObject GameScreen(string name, GameObject parent, GameState states, out GameObject content)
        {
            var screen = UI(name, parent);
            screen.Add<CanvasGroup>();
            content = UI(name.Replace("Screen", "Content"), screen);
            screen.Add<Scene>(("Container", content.transform), ("State", states), ("ScaleIn", 1f), ("ScaleOut", 10f), ("Speed", 10f));
            return screen;
        }

        static GameObject GameCanvas(Prefabs prefabs, Buttons pressed)
        {
            var canvas = Canvas("GameCanvas");
            UI("Background", canvas).Add<Image>(("sprite", Blank()));

            // The rings sit behind the screens, but Level and Player update after the screens' scripts: Level
            // moves Start on to MountLevel in the same frame, and Continue must see Start to reset its countdown.
            var level = UI("Level", canvas);
            var player = UI("Player", level);
            Audio(player, "jump");
            Audio(player, "die");
            var frog = Picture("Frog", player);
            var shadow = Picture("Shadow", player);

            var introScreen = GameScreen("IntroScreen", canvas, GameState.Intro, out var intro);
            var title = Label("Title", intro, KEY.appName.Replace('_', ' '));
            title.gameObject.Add<ScalePerturbator>(("Intensity", 0.02f), ("IsChromaticSynced", true));
            // The best score sits on the screen itself, not in its content: Ranking saves a record during UnmountLevel.
            var best = Label("BestText", introScreen, "0");
            Audio(best.gameObject, "record");
            best.gameObject.Add<Ranking>();
            Btn("PlayButton", intro, "PLAY", pressed.Play).gameObject.Add<PositionPerturbator>();
            Btn("RankingButton", intro, "RANKING", pressed.Ranking);
            // The drifting promo banner sits outside the zoomed content, so its loading goes on during a run.
            var promo = UI("Promo", introScreen);
            var outdoor = UI("PromoButton", promo);
            var outdoorImage = outdoor.Add<Image>(("sprite", Blank()));
            var icon = UI("PromoIcon", outdoor).Add<RawImageLoader>();
            var ad = promo.Add<Ad>(("Outdoor", outdoorImage), ("Texture", icon),
                ("OutdoorColors", new[] { new Color(1f, 0.4f, 0.4f, 1f), new Color(0.4f, 0.6f, 1f, 1f), new Color(1f, 0.9f, 0.3f, 1f) }));
            outdoor.Add<Button>().onClick.AddListener(ad.OnClick);

            GameScreen("TutorialScreen", canvas, GameState.Tutorial, out var tutorial);
            Label("TutorialText", tutorial, "Tap to jump to the next ring");
            Btn("TutorialButton", tutorial, "GO").With<GotoState>(("State", GameState.Playing), ("ConditionalPreviousState", GameState.Tutorial));

            GameScreen("PlayScreen", canvas, GameState.Playing | GameState.Tutorial | GameState.PostContinue, out var play);
            Label("RunScore", play, "0").gameObject.Add<UIScore>();

            GameScreen("GameOverScreen", canvas, GameState.GameOver, out var over);
            Label("GameOverText", over, "GAME OVER");
            Btn("GameOverButton", over, "NEXT").With<GotoState>(("State", GameState.Continue), ("ConditionalPreviousState", GameState.GameOver));

            var continueScreen = GameScreen("ContinueScreen", canvas, GameState.Continue, out var cont);
            var counter = Label("ContinueCounter", cont, "");
            var offer = continueScreen.Add<Continue>(("continueTime", 5f), ("Counter", counter));
            Btn("ContinueVideoButton", cont, "WATCH A VIDEO TO CONTINUE", offer.OnPlayVideoClick);
            Btn("ContinueSkipButton", cont, "NO THANKS").With<GotoState>(("State", GameState.UnmountLevel), ("ConditionalPreviousState", GameState.Continue));

            GameScreen("PostContinueScreen", canvas, GameState.PostContinue, out var post);
            Btn("ResumeButton", post, "RESUME", offer.OnContinueClick);

            level.Add<Level>(("StepPrefab", prefabs.Step), ("Steps", new List<Step>()), ("StepMin", new Color(0.2f, 0.6f, 0.3f, 1f)),
                ("StepMax", new Color(0.3f, 0.9f, 0.5f, 1f)), ("Last", new Color(1f, 0.8f, 0f, 1f)),
                ("StepSpeedMin", 60f), ("StepSpeedMax", 180f));
            player.Add<Player>(("Container", frog.gameObject), ("Shadow", shadow));
            return canvas;
        }

        // ------------------------------------------------------------------ the menu kit

        // A menu screen: its root holds a Tween and a ToggleScene sliding its panel in while UIScene's scene is
        // one of `visible`, and switching the panel off when it is out.
        static GameObject MenuScreen(string name, GameObject parent, UIScenes visible, out GameObject panel)
        {
            var screen = UI(name, parent);
            screen.Add<Tween>(("isOn", visible == UIScenes.Splash), ("TweenTime", 0.25f), ("EasingType", EasingType.EaseOutQuad));
            panel = UI(name + "Panel", screen);
            screen.Add<ToggleScene>(("VisibleScene", visible), ("Target", panel.transform), ("InvisiblePosition", new Vector2(0, -2400)),
                ("IsDeactivatingOnInvisible", true));
            return screen;
        }

        static T With<T>(this Button b, params (string, object)[] values) where T : UIButton => b.gameObject.Add<T>(values);
        static UIGotoScene GotoScene(string name, GameObject parent, string label, UIScenes scene) =>
            Btn(name, parent, label).With<UIGotoScene>(("Scene", scene));

        static GameObject MenuCanvas(Prefabs prefabs, Camera camera)
        {
            var canvas = Canvas("MenuCanvas");
            canvas.Add<NestedCanvas>();
            var ui = canvas.Add<UIScene>();
            UI("MenuBackground", canvas).Add<Image>(("sprite", Blank()), ("color", new Color(1f, 1f, 1f, 0.2f)))
                .gameObject.Add<global::Gradient>();

            MenuScreen("SplashMenu", canvas, UIScenes.Splash, out var splash).Add<UISplash>();
            Label("SplashText", splash, KEY.appName.Replace('_', ' '));

            // Intro, with the options panel.
            MenuScreen("IntroMenu", canvas, UIScenes.Intro, out var intro);
            var menuPlay = Btn("MenuPlayButton", intro, "PLAY");
            menuPlay.With<UIFacebookConnect>(("IconImage", menuPlay.GetComponent<Image>()), ("IsAutomatic", true));
            GotoScene("StoreButton", intro, "STORE", UIScenes.Store);
            GotoScene("SkinsButton", intro, "SKINS", UIScenes.Skins);
            GotoScene("MoreGamesButton", intro, "MORE GAMES", UIScenes.Moregames);
            Btn("QuitButton", intro, "QUIT").With<UIQuit>();
            var options = UI("OptionsPanel", intro);
            ((RectTransform)options.transform).sizeDelta = new Vector2(900, 140);
            options.Add<Image>(("sprite", Blank()));
            var optionsTween = options.Add<Tween>(("TweenTime", 0.25f));
            var uiOptions = options.Add<UIOptions>(("CollapsedSize", new Vector2(140, 140)), ("CollapsedColor", new Color(0.5f, 0.5f, 0.5f, 1f)));
            ui.Set("options", uiOptions);
            Btn("OptionsButton", intro, "OPTIONS").gameObject.Add<ToggleButton>(("Tween", optionsTween));
            Picture("OptionsShade", options).gameObject.Add<ToggleGraphic>(("Tween", optionsTween), ("IsDeactivatingOnInvisible", true));
            var items = UI("OptionsItems", options);
            items.Add<CanvasGroup>();
            options.Add<ToggleCanvas>(("Tween", optionsTween), ("Target", items), ("IsDeactivatingOnInvisible", true));
            Button Option(string name, string label)
            {
                var b = Btn(name, items, label);
                b.gameObject.Add<Tween>(("TweenTime", 0.2f));
                b.gameObject.Add<ToggleOption>(("TweenSource", optionsTween));
                return b;
            }
            var mute = Option("MuteButton", "SOUND");
            mute.With<UIMute>(("On", Picture("MuteOn", mute.gameObject)), ("Off", Picture("MuteOff", mute.gameObject)));
            var settings = Option("SettingsButton", "SPEED");
            settings.With<UISettings>(("Rotation", Picture("SettingsGear", settings.gameObject).transform),
                ("Progression", AnimationCurve.Linear(0, 0, 1, 1)), ("States", 3));
            Option("RatingButton", "RATE").With<UIRating>();
            Option("CreditsButton", "CREDITS").With<UIInfo>(("Icon", Blank()));
            Option("FacebookButton", "FACEBOOK").With<UIFacebookConnect>(("IconSprite", Blank()));
            Option("LeaderboardButton", "LEADERBOARD").With<UIRanking>();
            Option("AchievementsButton", "ACHIEVEMENTS").With<UIAchievements>();

            MenuScreen("TutorialMenu", canvas, UIScenes.Tutorial, out var tutorial);
            Label("TutorialHint", tutorial, "Tap to jump");
            Picture("TutorialFrog", tutorial).gameObject.Add<UIJumping>();
            GotoScene("TutorialPlayButton", tutorial, "GOT IT", UIScenes.Gameplay);

            MenuScreen("GameplayMenu", canvas, UIScenes.Gameplay, out var gameplay);
            Label("ScoreLabel", gameplay, "0").gameObject.Add<UIScore>();
            Label("GameplayBest", gameplay, "0").gameObject.Add<UIHighscore>();
            var friend = UI("NextFriend", gameplay);
            var card = UI("NextFriendCard", friend);
            friend.Add<UIFacebook>(("nextFriendScoreText", Label("NextFriendScore", friend, "")),
                ("nextFriendPicture", UI("NextFriendPicture", card).Add<RawImageLoader>()), ("nextFriendContainer", card));
            GotoScene("GameplayEndButton", gameplay, "END RUN", UIScenes.Continue);
            Btn("GameplayQuitButton", gameplay, "HOME").With<UIQuit>();

            MenuScreen("ContinueMenu", canvas, UIScenes.Continue, out var cont);
            var coins = Btn("ContinueCoinsButton", cont, "CONTINUE");
            coins.With<UIContinue>(("Icon", Blank()), ("Counter", Label("ContinueCoinsCounter", cont, "")),
                ("Cost", Label("ContinueCoinsCost", coins.gameObject, "10")), ("Countdown", 5));
            GotoScene("ContinueNoButton", cont, "NO", UIScenes.Gameover);

            MenuScreen("GameoverMenu", canvas, UIScenes.Gameover, out var over);
            Label("GameoverScore", over, "0").gameObject.Add<UIScore>();
            Label("GameoverBest", over, "0").gameObject.Add<UIHighscore>();
            var reward = Btn("RewardButton", over, null);
            reward.With<UIReward>(("Icon", Picture("RewardIcon", reward.gameObject)), ("Message", Label("RewardMessage", reward.gameObject, "")));
            var share = Btn("ShareVideoButton", over, "SHARE VIDEO");
            share.With<UIShareVideo>(("Icon", Picture("ShareVideoIcon", share.gameObject)));
            GotoScene("PhotosButton", over, "PHOTOS", UIScenes.Photos);
            GotoScene("ReplayButton", over, "REPLAY", UIScenes.Gameplay);
            GotoScene("GameoverStoreButton", over, "STORE", UIScenes.Store);
            GotoScene("GameoverSkinsButton", over, "SKINS", UIScenes.Skins);
            Btn("GameoverHomeButton", over, "HOME").With<UIQuit>();

            // The store and the skins build their rows in OnEnable, so they sit on the always-on screen root
            // (built once) and take the buy button in their panel as their button.
            var storeScreen = MenuScreen("StoreMenu", canvas, UIScenes.Store, out var store);
            var storeList = UI("StoreList", store);
            storeList.Add<Switcher>();
            UI("StoreListHead", storeList);
            UI("StoreListTail", storeList);
            var storeIcon = Picture("StorePreviewIcon", store);
            var storeName = Label("StorePreviewName", store, "");
            var buy = Btn("StoreBuyButton", store, null);
            storeScreen.Add<UIStore>(("button", buy), ("Container", storeList), ("PurchasePrefab", prefabs.Purchase),
                ("Price", Label("StorePrice", buy.gameObject, "")), ("PreviewText", storeName), ("PreviewIcon", storeIcon),
                ("Confirm", Picture("StoreConfirm", buy.gameObject)));
            Btn("StoreBackButton", store, "BACK").With<UIBack>();

            var skinsScreen = MenuScreen("SkinsMenu", canvas, UIScenes.Skins, out var skins);
            var skinList = UI("SkinsList", skins);
            var switcher = skinList.Add<Switcher>();
            skinList.Add<UISwitchPan>(("Switcher", switcher), ("Content", skinList.transform), ("Anchor", PanAnchor.Center));
            foreach (var end in new[] { "SkinsListHead", "SkinsListTail" })
                UI(end, skinList).Add<LayoutElement>(("preferredWidth", 100f)).gameObject.Add<SkinItemSpacer>();
            var skinIcon = Picture("SkinsPreviewIcon", skins);
            var skinName = Label("SkinsPreviewName", skins, "");
            var skinBuy = Btn("SkinsBuyButton", skins, null);
            skinsScreen.Add<UISkinsFat>(("button", skinBuy), ("Container", skinList), ("CollectablePrefab", prefabs.Collectable),
                ("Price", Label("SkinsPrice", skinBuy.gameObject, "")), ("PreviewText", skinName), ("PreviewIcon", skinIcon),
                ("Confirm", Picture("SkinsConfirm", skinBuy.gameObject)), ("Check", Picture("SkinsCheck", skinBuy.gameObject)));
            Btn("SkinsBackButton", skins, "BACK").With<UIBack>();

            MenuScreen("MoreMenu", canvas, UIScenes.Moregames, out var more);
            var moreList = UI("MoreList", more);
            var placeholder = Label("MorePlaceholder", moreList, "No games yet");
            more.Add<UIMore>(("Container", moreList), ("MorePrefab", prefabs.More), ("placeholderItem", placeholder.gameObject));
            Btn("MoreBackButton", more, "BACK").With<UIBack>();

            // The photo cards: UISharePhoto fills them at Gameover, so it sits on the always-on screen root.
            var photos = MenuScreen("PhotosMenu", canvas, UIScenes.Photos, out var photoPanel);
            Label("PhotosHint", photoPanel, "Pick a photo to share");
            var photoList = UI("PhotoList", photoPanel);
            UI("PhotoListHead", photoList);
            UI("PhotoListTail", photoList);
            Btn("PhotosBackButton", photoPanel, "BACK").With<UIBack>();

            // The card UIPhoto slides in and captures.
            var photoCard = UI("PhotoCard", canvas);
            var cardContent = UI("PhotoCardContent", photoCard);
            ((RectTransform)cardContent.transform).sizeDelta = new Vector2(900, 900);
            var pivot = UI("PhotoCardPivot", cardContent);
            photoCard.Add<UIPhoto>(("image", UI("PhotoCardImage", pivot).Add<RawImage>()), ("camera", camera),
                ("score", Label("PhotoCardScore", pivot, "")), ("content", cardContent.transform), ("pivot", pivot.transform));
            photos.Add<UISharePhoto>(("Container", photoList), ("PhotoPrefab", prefabs.Photo));

            // The coins bar slides between the menus that show it.
            var coinsPanel = UI("CoinsPanel", canvas);
            var bar = UI("CoinsBar", coinsPanel);
            Picture("CoinsIcon", bar);
            Label("CoinsText", bar, "0").gameObject.Add<UICoins>();
            coinsPanel.Add<ToggleSceneMultiple>(("Target", bar.transform),
                ("VisibleScenes", new[] { UIScenes.Intro | UIScenes.Continue | UIScenes.Gameover, UIScenes.Store | UIScenes.Skins }),
                ("VisiblePositions", new[] { new Vector2(0, 860), new Vector2(0, 700) }), ("InvisiblePosition", new Vector2(0, 1200)),
                ("Speed", 10f), ("IsDeactivatingOnInvisible", true));

            // The dialog, on a nested canvas enabled only while fully shown.
            var popup = UI("Popup", canvas);
            var popupTween = popup.Add<Tween>(("TweenTime", 0.2f));
            var popupPanel = UI("PopupPanel", popup);
            popupPanel.Add<Canvas>();
            popupPanel.Add<GraphicRaycaster>();
            popupPanel.Add<NestedCanvas>();
            popup.Add<ToggleSimple>(("Target", popupPanel.transform), ("InvisiblePosition", new Vector2(0, -2400)), ("IsDeactivatingOnInvisible", true));
            popup.Add<ToggleCanvas>(("Tween", popupTween), ("Target", popupPanel));
            Picture("PopupShade", popup).gameObject.Add<ToggleGraphic>(("Tween", popupTween), ("IsDeactivatingOnInvisible", true));
            popup.Add<UIPopup>(("Icon", Picture("PopupIcon", popupPanel)), ("Title", Label("PopupTitle", popupPanel, "")),
                ("Message", Label("PopupMessage", popupPanel, "")), ("Yes", Btn("PopupYesButton", popupPanel, "YES")),
                ("No", Btn("PopupNoButton", popupPanel, "NO")));

            var loading = UI("Loading", canvas);
            loading.Add<Tween>(("TweenTime", 0.2f));
            var loadingPanel = UI("LoadingPanel", loading);
            Label("LoadingText", loadingPanel, "Loading...");
            loading.Add<ToggleSimple>(("Target", loadingPanel.transform), ("InvisiblePosition", new Vector2(0, -2400)), ("IsDeactivatingOnInvisible", true));
            loading.Add<UILoading>(("Icon", Picture("LoadingIcon", loadingPanel)),
                ("AnimationMove", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0))));

            // The click sound of every menu button.
            var click = UI("ClickSound", canvas);
            Audio(click, "click");
            click.Add<UIAudioSource>(("buttons", canvas.GetComponentsInChildren<Button>(true)));
            return canvas;
        }
    }

    // The prefab assets the scripts instantiate: the ring with its 8 parts, and the rows of the store, the skins,
    // more games and the photos.
    sealed class Prefabs
    {
        public readonly GameObject Step, Purchase, Collectable, More, Photo;

        public Prefabs()
        {
            Step = Asset("Step");
            var parts = Enumerable.Range(0, 8).Select(i => Picture("Part" + i, Step)).ToArray();
            Step.Add<Step>(("Parts", parts));

            Purchase = Asset("PurchaseView");
            Purchase.Add<Image>(("sprite", Blank()), ("color", new Color(1f, 1f, 1f, 0.6f)));
            var purchaseButton = Purchase.Add<Button>();
            var purchaseSwitch = Purchase.Add<Switch>();
            Purchase.Add<PurchaseView>(("Switch", purchaseSwitch), ("Button", purchaseButton), ("Highlight", Purchase.GetComponent<Image>()),
                ("Icon", Picture("Icon", Purchase)), ("Name", Label("Name", Purchase, "")));

            Collectable = Asset("CollectableView");
            Collectable.Add<Image>(("sprite", Blank()), ("color", new Color(1f, 1f, 1f, 0.6f)));
            var collectableButton = Collectable.Add<Button>();
            var collectableSwitch = Collectable.Add<Switch>();
            Collectable.Add<CollectableView>(("Switch", collectableSwitch), ("Button", collectableButton), ("Highlight", Collectable.GetComponent<Image>()),
                ("Icon", Picture("Icon", Collectable)), ("Lock", Picture("Lock", Collectable)), ("Check", Picture("Check", Collectable)),
                ("Name", Label("Name", Collectable, "")));

            More = Asset("MoreView");
            var moreImage = More.Add<RawImageLoader>();
            var moreButton = More.Add<Button>();
            More.Add<MoreView>(("Image", moreImage), ("Button", moreButton), ("Name", Label("Name", More, "")));

            Photo = Asset("PhotoView");
            var photoImage = Photo.Add<RawImage>();
            var photoButton = Photo.Add<Button>();
            Photo.Add<PhotoView>(("Image", photoImage), ("Button", photoButton));
        }

        static GameObject Asset(string name)
        {
            var go = Engine.Prefab(name);
            go.AddComponent<RectTransform>();
            return go;
        }
    }
}
