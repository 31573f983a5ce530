/*
 * End-to-end tests that launch the game and check its service layer: store purchases, Game Center,
 * Facebook login, push notifications, analytics, Everyplay recording, server coin sync, the
 * owned-item strings and the typed prefs. Each test calls Launch first, then advances frames,
 * clicks named objects or presses debug GUI buttons, and asserts on the scene, PlayerPrefs and the
 * plugin objects' recorded state. ServicesHarness adds three helpers: one posts a coin report to
 * the server before the game asks for it, one reads string prefs, and one plays a run to game
 * over. The job tests go through the UI, while the rule tests call INTRASERVICE directly and check
 * how values are laid out in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Facebook;
using Host;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;
using Xunit;

public abstract class ServicesHarness : Harness
{

    // The coins the server keeps for this device (as a report from an earlier install left them); a redeem hands them back.
    protected static void BankOnServer(int cash)
    {
        // The using declaration disposes the client when the method returns, which is after the
        // blocking post below has finished.
        using var http = new HttpClient();
        // The form carries the report type, this device's id and the cash as a decimal string, so
        // 75 is sent as "75".
        var report = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["type"] = "STAT", ["DeviceID"] = SystemInfo.deviceUniqueIdentifier, ["Cash"] = cash.ToString(),
        });
        // .Result blocks until the server answers, and EnsureSuccessStatusCode throws on a
        // non-success status, so a failed report fails the test before the game can read the
        // coins.
        http.PostAsync(Server.BaseUrl + "/stat.php", report).Result.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// The key is the enum member's name, and PlayerPrefs.GetString gives an empty string for a key
    /// never set.
    /// </summary>
    protected static string PrefText(CTE.PPref key) => PlayerPrefs.GetString(key.ToString());

    // A run of the game kit, left alone until the rings pile up.
    protected static void PlayRunToTheEnd()
    {
        Click("PlayButton");
        // The tutorial button appears after a transition, so the helper waits until
        // Report.Clickable accepts it, with 200 passed to Until as the limit.
        Until(() => Report.Clickable(Named("TutorialButton").GetComponent<Button>()), 200);
        Click("TutorialButton");
        // No input is given after this click; the run is left alone until Game reaches GameOver.
        Until(() => Get<Game>().State == GameState.GameOver, 400);
    }
}

public class ServicesJobTests : ServicesHarness
{
    [Fact]
    public void PurchasesGetTheStoreDetailsEndUnpaidPayOnceAndRestore()
    {
        Launch();
        Frames(200);
        // The description, currency and price come from the store's product details for tier 1.
        var tier1 = INTRASERVICE.InAPP_ItemGetInfo(KEY.InAPP_ITEM.buy_cash_tier_1);
        Assert.Equal(("A small pack of coins", "USD", "0.99"), (tier1.descr, tier1.currency, tier1.price));

        Click("StoreButton");
        Frames(30);
        // The coins are banked only after the store is open, so the purchase of item #5 is what
        // returns them: 0 + 75 = 75.
        BankOnServer(75);
        Click("PurchaseView(Clone)#5");
        Click("StoreBuyButton");
        Frames(5);
        Assert.Equal(75, Coins);
        Assert.Equal("75", TextOf("CoinsText"));

        Click("PurchaseView(Clone)#2");
        // The price label joins the currency and the price, "USD" + " " + "0.99".
        Assert.Equal("USD 0.99", TextOf("StorePrice"));
        Click("StoreBuyButton");
        Frames(5);
        // The unpaid answer leaves the coins at 75, counts one error in Int_BuyERROR and turns the
        // loading toggle off again.
        Assert.Equal(75, Coins);
        Assert.Equal(1, Pref(CTE.PPref.Int_BuyERROR));
        Assert.False(Get<UILoading>().ToggleSimple.Tween.IsOn);

        // The unpaid answer leaves the store free for the next purchase.
        AndroidInAppPurchaseManager.PayNextPurchaseForTest();
        Click("StoreBuyButton");
        // The loading panel is shown during the same frame as the click, before any answer
        // arrives.
        Assert.True(Named("LoadingPanel").activeInHierarchy);
        Frames(60); // and the receipt check, which the stand-in server denies
        // The paid tier 1 adds 100 coins, 75 + 100 = 175; Int_BuyCashTier1 records a single
        // purchase, so the item is paid once.
        Assert.Equal(175, Coins);
        Assert.Equal(175, Pref(CTE.PPref.Int_Cash));
        Assert.Equal(1, Pref(CTE.PPref.Int_BuyCashTier1));
        Assert.Contains("Purchase completed", Get<UIPopup>().Message.text);
    }

    [Fact]
    public void GameCenterSignsInAndKeepsScoresAndAchievements()
    {
        Launch("BaseTutorial");
        // Kept on the device while signed out; the sign-in sends them on. A fraction tells an achievement read
        // apart from a leaderboard read (a whole number).
        INTRASERVICE.GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens.SCORE, 7);
        INTRASERVICE.GameCenter_AchievementSet(KEY.GameCenter_Achievements_Itens.Achv_15_SINGLE, 2.5f);
        Frames(60);
        // Sixty frames are enough for the sign-in to finish and forward the values stored while
        // signed out.
        Assert.True(INTRASERVICE.GameCenter_IsReady());
        var remote = SA_Singleton<UM_GameServiceManager>.Instance;
        Assert.Equal(7, INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.SCORE, true));
        Assert.Equal(2.5f, remote.GetAchievementProgress("Achv_15_SINGLE"));
        Assert.Equal(2.5f, INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv_15_SINGLE));

        Engine.PressGui("+Scr");
        Frames(1);
        Engine.PressGui("+Ach");
        Frames(2);
        // The debug buttons raise the score from 7 to 17 and the medals to 10; the extra frame
        // after "+Ach" lets the label redraw.
        Assert.Contains(Engine.Gui, i => i.Text == "GAME CENTER: Score=17  Medals=10");
        Assert.Equal(17, remote.GetCurrentPlayerScore("SCORE", UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).LongScore);
        Assert.Equal(10f, remote.GetAchievementProgress("Achv_10_MATCH"));
        Assert.Equal(17, INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.SCORE));
    }

    [Fact]
    public void FacebookLoginShowsTheNextFriendAndTheRunEndSavesTheScore()
    {
        Launch();
        Frames(200);
        Click("OptionsButton");
        Frames(15);
        // The first login is cancelled, so the test checks that a cancelled login leaves the user
        // logged out and clears the loading toggle.
        FB.CancelNextLoginForTest();
        Click("FacebookButton");
        Frames(20);
        Click("PopupYesButton");
        Frames(20);
        Assert.False(INTRASERVICE.Facebook_IsLogged());
        Assert.False(Get<UILoading>().ToggleSimple.Tween.IsOn);

        Click("MenuPlayButton");
        Frames(20);
        // Playing asks for a login again; accepting it this time succeeds and the game goes to the
        // tutorial scene.
        Click("PopupYesButton");
        Frames(30);
        Assert.True(INTRASERVICE.Facebook_IsLogged());
        Assert.Equal(UIScenes.Tutorial, Get<UIScene>().Scene);
        Assert.Equal(120, Get<ScoreManager>().highscore);
        var picture = Named("NextFriendPicture").GetComponent<RawImageLoader>();
        // Before the run the next friend shown has 210 and picture id 10000000000004.
        Assert.Equal("210", TextOf("NextFriendScore"));
        Assert.EndsWith("/10000000000004.png", picture.Url);

        PlayRunToTheEnd();
        Frames(5);
        // After the run the score of 120 is saved on the user struct, and the next-friend label
        // and picture change to 120 and id 10000000000001.
        Assert.Equal(120, INTRASERVICE.Facebook_GetUserStruct().Score);
        Assert.Equal("120", TextOf("NextFriendScore"));
        Assert.EndsWith("/10000000000001.png", picture.Url);
    }

    [Fact]
    public void FacebookDemoLoginEndsOnceEachTimeAlsoWhenLoggedOutWhileItsRequestsRun()
    {
        Launch("BaseTutorial");
        Frames(10);
        int finished = 0;
        // Counts each call of the finished event; each login must raise it exactly once even when
        // a logout cuts its requests short.
        INTRASERVICE.Facebook_OnConnectionFinished += () => finished++;
        Engine.PressGui("LOGIN");
        Frames(1);
        Engine.PressGui("LOGOUT"); // as the user's details are asked for: that request and the next ones fail
        Frames(10);
        Assert.Equal(1, finished);

        Engine.PressGui("LOGIN");
        Frames(5);
        Engine.PressGui("LOGOUT"); // while the friends' pictures load
        Frames(10);
        Assert.Equal(2, finished);
        // Neither interrupted login may leave an exception in the log.
        Assert.DoesNotContain(Engine.Logs, l => l.Type == LogType.Exception);
    }

    [Fact]
    public void PushRegistersSchedulesCancelsAndKeepsTheEchoMessage()
    {
        Launch("BaseTutorial");
        Assert.False(INTRASERVICE.PushNotification_IsReady()); // the registration answers in the first frame
        Frames(100);
        Assert.True(INTRASERVICE.PushNotification_IsReady());
        string id = INTRASERVICE.PushNotification_GetKey();
        // The key has the "local-gcm-" prefix, is stored in Str_PushID and is reported to the
        // server, which answers with the logged message.
        Assert.StartsWith("local-gcm-", id);
        Assert.Equal(id, PrefText(CTE.PPref.Str_PushID));
        Assert.True(Logged("Message:OK (PushID Sent!)"));

        Engine.PressGui("LOCAL");
        Frames(1);
        Engine.PressGui("LOCAL");
        Frames(1);
        // Two presses schedule two identical notifications, 15 seconds apart from now, and "CANC
        // DLY" removes every scheduled one.
        Assert.Equal(2, UM_NotificationController.Scheduled.Count(n => n.Text == "AVISO !" && n.DelaySeconds == 15));
        Engine.PressGui("CANC DLY");
        Frames(1);
        Assert.Empty(UM_NotificationController.Scheduled);

        Engine.PressGui("SET PUSH");
        Frames(1);
        // "SET PUSH" stores the id, type, text and wait of the echo message as four separate
        // string prefs.
        Assert.Equal(("111", "CUSTOM", "IAM BACK", "0"), (PrefText(CTE.PPref.Str_PushMsgID), PrefText(CTE.PPref.Str_PushMsgType),
            PrefText(CTE.PPref.Str_PushMsgText), PrefText(CTE.PPref.Str_PushMsgWait)));
        Service<ServicePush>.Instance.LocalMsgShow("Come back soon");
        // The shown message is prefixed with the app name and a colon.
        Assert.True(Logged("notification popup: " + KEY.appName + ": Come back soon"));
    }

    [Fact]
    public void AnalyticsValuesAreSetAddedReadPooledAndSent()
    {
        Launch("BaseTutorial");
        Frames(10);
        Engine.PressGui("VALUE");
        Frames(1);
        INTRASERVICE.Analytics_TriggerValueAdd(ANA.PPref.DeadZombiesPerExplosion);
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.ShareVideo, true);
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.RateUsOptions, "five");
        // After the "VALUE" press and one add, the counter reads 2.
        Assert.Equal(2, INTRASERVICE.Analytics_TriggerValueGetInt(ANA.PPref.DeadZombiesPerExplosion));
        Assert.True(INTRASERVICE.Analytics_TriggerValueGetBool(ANA.PPref.ShareVideo));
        Assert.Equal("five", INTRASERVICE.Analytics_TriggerValueGetStr(ANA.PPref.RateUsOptions));

        Engine.PressGui("POOL");
        Frames(1);
        Engine.PressGui("SEND");
        Frames(1);
        var pooled = UnityAnalytics.Events.Last(e => e.Name == "Playing");
        // The pooled "Playing" event names each key with its type prefix, such as INT_.
        Assert.Equal(2, Assert.Single(pooled.Data, kv => kv.Key == "INT_DeadZombiesPerExplosion").Value);

        INTRASERVICE.Analytics_TriggerSendAll();
        var all = UnityAnalytics.Events.Last().Data;
        // Sending all raises a "GameOver" event whose keys have no prefix, one per ANA.PPref
        // member, which the count check below confirms.
        Assert.Equal("GameOver", UnityAnalytics.Events.Last().Name);
        Assert.Equal(2, all["DeadZombiesPerExplosion"]);
        Assert.Equal(Enum.GetNames(typeof(ANA.PPref)).Length, all.Count);
    }

    [Fact]
    public void EveryplayRecordsARunAndTheShareButtonUploadsIt()
    {
        Launch();
        Frames(200);
        PlayRunToTheEnd();
        // A full run is recorded once, and the recording stops when the run ends.
        Assert.Equal(1, Pref(CTE.PPref.Int_EveryplayRec));
        Assert.False(INTRASERVICE.Everyplay_IsRecording());

        Click("MenuPlayButton");
        Frames(20);
        Click("PopupNoButton");
        Frames(30);
        Click("TutorialPlayButton");
        Frames(30);
        Click("GameplayEndButton");
        Frames(30);
        Click("ContinueNoButton");
        Frames(30);
        // Everyplay uploads only a finished recording.
        Click("ShareVideoButton");
        Frames(70);
        var share = Named("ShareVideoButton").GetComponent<Button>();
        // After the upload the share button is disabled and Int_EveryplayShare counts one share.
        Assert.False(share.interactable);
        Assert.Equal(1, Pref(CTE.PPref.Int_EveryplayShare));

        Click("ReplayButton");
        Frames(30);
        Click("GameplayEndButton");
        Frames(30);
        Click("ContinueNoButton");
        Frames(30);
        // A new finished run makes the button clickable again.
        Assert.True(share.interactable);

        // With the scene loaded again, an upload disables the new button; the destroyed one is not called.
        Application.LoadLevel("Prototype");
        Frames(200);
        foreach (var name in new[] { "MenuPlayButton", "PopupNoButton", "TutorialPlayButton", "GameplayEndButton", "ContinueNoButton", "ShareVideoButton" })
        {
            Click(name);
            Frames(70);
        }
        Assert.False(Named("ShareVideoButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void CoinsComeBackFromTheServerToTheLabel()
    {
        Launch();
        BankOnServer(75);
        // Right after launch the label still shows 0; the server's coins arrive only after frames
        // have run.
        Assert.Equal("0", TextOf("CoinsText"));
        Frames(200);
        Assert.Equal(75, Coins);
        Assert.Equal("75", TextOf("CoinsText"));
        Assert.Equal(75, Pref(CTE.PPref.Int_Cash));
    }
}

public class ServicesRuleTests : ServicesHarness
{
    [Fact]
    public void OwnedItemsAreOneDigitEachInAStringPerList()
    {
        Launch();
        // Every skin starts as not owned.
        Assert.All(Enum.GetValues<OWN.SKIN>(), s => Assert.Equal(0, INTRASERVICE.Owned_StoreList(s)));

        Assert.Equal(7, INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Hat, 7));
        Assert.Equal(3, INTRASERVICE.Owned_StoreList(OWN.LEVEL.Mario, 3));
        Assert.Equal(1, INTRASERVICE.Owned_StoreList(OWN.SKIN.Deadriner, 1));
        // Each list is a string with one digit per enum member, at the member's index: Hat at
        // index 1 gives "070", and Mario at index 2 gives "003".
        Assert.Equal(("070", "003"), (PrefText(CTE.PPref.Str_OwnedInventory), PrefText(CTE.PPref.Str_OwnedLevel)));
        // Deadriner is at index 20, so the skin string has twenty zeros before its 1.
        Assert.Equal(new string('0', 20) + "1", PrefText(CTE.PPref.Str_OwnedSkin));
        Assert.Equal((0, 7, 0), (INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Cape), INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Hat),
            INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Stick)));

        // 10 takes two digits, so the call returns 0 and writes nothing; the attribute string
        // stays empty.
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.ATTRIBUTE.MoreTime, 10));
        Assert.Equal("", PrefText(CTE.PPref.Str_OwnedAttribute));

        // The server string replaces the inventory digits in order: Cape 2, Hat 0 and Stick 5,
        // while the level list keeps its 3.
        INTRASERVICE.Owned_CompareItemWithServer(CTE.OWN_TYPE.INVENTORY, "205");
        Assert.Equal((2, 0, 5), (INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Cape), INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Hat),
            INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Stick)));
        Assert.Equal(3, INTRASERVICE.Owned_StoreList(OWN.LEVEL.Mario));
    }

    [Fact]
    public void ServicePrefsAreKeptUnderTheirNamesWithTheirTypes()
    {
        Launch();
        Frames(200);
        // The launch stores the app name, version and platform, and the push key, as string prefs.
        Assert.Equal((KEY.appName, KEY.appVersion, "ANDROID"), (PrefText(CTE.PPref.Str_AppName), PrefText(CTE.PPref.Str_Version), PrefText(CTE.PPref.Str_OS)));
        Assert.Equal(INTRASERVICE.PushNotification_GetKey(), PrefText(CTE.PPref.Str_PushID));

        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.StoreContinue, 4);
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.StoreContinue, true);
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.InAppAccess, false);
        // Each type has its own key prefix, so the int and bool values of StoreContinue are stored
        // side by side; true is 1, false is 0, and -1 would mean a missing key.
        Assert.Equal((4, 1, 0), (PlayerPrefs.GetInt("INT_StoreContinue", -1), PlayerPrefs.GetInt("BOO_StoreContinue", -1), PlayerPrefs.GetInt("BOO_InAppAccess", -1)));
        INTRASERVICE.Analytics_TriggerPool(ANA.PPref.StoreContinue);
        INTRASERVICE.Analytics_TriggerPool(ANA.PPref.InAppAccess);
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.StoreContinue, 5);
        INTRASERVICE.Analytics_TriggerPool(ANA.PPref.StoreContinue); // pooled again before the send: the newer value goes
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.StoreContinue, "many");
        INTRASERVICE.Analytics_TriggerSendPool();
        INTRASERVICE.Analytics_TriggerPool(ANA.PPref.StoreContinue);
        INTRASERVICE.Analytics_TriggerSendPool();
        var sent = UnityAnalytics.Events.Where(e => e.Name == "Playing").Select(e => e.Data).ToList();
        // The first send holds only pooled values: StoreContinue as the int 5 and InAppAccess as
        // the string "false"; "many", set after pooling, is left out.
        Assert.Equal(new Dictionary<string, object> { ["INT_StoreContinue"] = 5, ["BOO_InAppAccess"] = "false" }, sent[^2]);
        // The send empties the pool, so the second send carries only the string value pooled after
        // it.
        Assert.Equal(new Dictionary<string, object> { ["STR_StoreContinue"] = "many" }, sent[^1]);
    }
}
