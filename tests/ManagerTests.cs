using System.Linq;
using PelbeLor;
using PelbeLor.Library.Unity;
using UnityEngine;
using Xunit;

/// <summary>The managers' work, through their public calls as the scripts make them.</summary>
public class ManagerTests : World
{
    [Fact]
    public void RecordsKeepOnlyStrictlyLowerTimesAcrossLaunches()
    {
        UserManager user = TMonoSingleton<UserManager>.Create();
        TMonoSingleton<GameServiceManager>.Create();
        Assert.Equal(10000.0f, user.BestTotalTime);

        user.NotifyTest(TestType.kColorChange, 0.4f);
        // A second, higher colour time here and a higher total below leave the bests at 0.4 and
        // 0.9.
        user.NotifyTest(TestType.kColorChange, 0.5f);
        user.NotifyTest(TestType.kVibrate, 0.3f);
        user.NotifyTest(TestType.kMove, 0.2f);
        user.NotifyTotalTime(0.9f);
        user.NotifyTotalTime(1.0f);
        user.IncreaseGamePlayed();
        user.NotifyFailed();

        // After the relaunch a new UserManager must read every best and count back from saved
        // preferences.
        PlayerLoop.Reset();
        user = TMonoSingleton<UserManager>.Create();
        Assert.Equal(new[] { 0.4f, 0.3f, 0.2f, 0.9f }, new[] { user.BestColorTime, user.BestVibrateTime, user.BestMoveTime, user.BestTotalTime });
        Assert.Equal(1, user.GamePlayed);
        Assert.Equal(1, user.Failed);
    }

    [Fact]
    public void TestManagerTruncatesTimesAndSendsAFailedRunToFailedScene()
    {
        TMonoSingleton<UserManager>.Create();
        TestManager tests = TMonoSingleton<TestManager>.Create();
        // With two scenes, the second NextTest runs past the last one and ends the run.
        tests.TestScenes = new[] { "A", "B" };
        // Each reachable scene gets an empty builder, since loading a name missing from
        // PlayerLoop.Scenes throws.
        foreach (string scene in new[] { "A", "B", "FailedScene", "ResultScene" })
        {
            PlayerLoop.Scenes[scene] = () => { };
        }

        tests.StartTest();
        // 0.2534567 is cut to five decimals, giving 0.25345 rather than the rounded 0.25346, both
        // in the result list and in the user's best colour time.
        tests.ReportResult(TestType.kColorChange, true, 0.2534567f);
        Assert.Equal(0.25345f, tests.TestResultList[0].reactionTime);
        Assert.Equal(0.25345f, TMonoSingleton<UserManager>.Instance.BestColorTime);
        tests.NextTest();
        tests.NextTest();
        // Frame ends in EndOfFrame, which loads any level set to load, so the scene name is
        // checked after it.
        PlayerLoop.Frame();
        Assert.Equal("ResultScene", Application.loadedLevelName);

        tests.StartTest();
        Assert.Empty(tests.TestResultList);
        // A failed result with no time; this one result is enough to send the run to FailedScene
        // instead of ResultScene.
        tests.ReportResult(TestType.kMove, false);
        tests.NextTest();
        PlayerLoop.Frame();
        Assert.Equal("FailedScene", Application.loadedLevelName);
        // CurrentPlayed counts both runs, and the failure reaches UserManager's Failed count.
        Assert.Equal(2, tests.CurrentPlayed);
        Assert.Equal(1, TMonoSingleton<UserManager>.Instance.Failed);
    }

    [Fact]
    public void SingletonKeepsTheFirstInstance()
    {
        ColorManager first = TMonoSingleton<ColorManager>.Create();
        ColorManager second = new GameObject().AddComponent<ColorManager>();
        PlayerLoop.Frame();

        Assert.Same(first, TMonoSingleton<ColorManager>.Instance);
        // Object's == treats a destroyed object as null, so this passes once the duplicate is
        // destroyed; Assert.Null would test the reference itself.
        Assert.True(second == null);
        Assert.Same(first, TMonoSingleton<ColorManager>.Create());
    }

    [Fact]
    public void ThemeColourComesFromTheOnScreenKeyboard()
    {
        ColorManager colors = TMonoSingleton<ColorManager>.Create();
        GameObject target = new GameObject();
        SpriteRenderer sprite = target.AddComponent<SpriteRenderer>();
        GUIText text = target.AddComponent<GUIText>();

        colors.InputColor();
        Assert.False(colors.isFinishInput());
        // The keyboard opens prefilled with 255 255 255, before anything is typed.
        Assert.Contains("Keyboard: 255 255 255", PlayerLoop.Printout());
        // Components are read on a 0 to 255 scale and divided by 255: 51 gives 0.2, so 255 51 0
        // becomes (1, 0.2, 0).
        PlayerLoop.Type("255 51 0");
        Assert.True(colors.isFinishInput());
        colors.ApplyColor(target);
        Assert.Equal(new Color(1.0f, 0.2f, 0.0f), sprite.color);
        Assert.Equal(sprite.color, text.color);

        // SetColor takes 0 to 255 components too, so 255 blue gives (0, 0, 1) below.
        colors.SetColor(0.0f, 0.0f, 255.0f);
        // Two numbers, or a word among them, still finish the input but leave the colour as
        // SetColor made it.
        foreach (string typed in new[] { "0 0", "0 zero 0" })
        {
            colors.InputColor();
            PlayerLoop.Type(typed);
            Assert.True(colors.isFinishInput());
        }
        colors.ApplyColor(target);
        Assert.Equal(new Color(0.0f, 0.0f, 1.0f), text.color);
    }

    /// <summary>Asks for the interstitial this many times and gives what was shown.</summary>
    static string AskInterstitial(SPASAdManager ads, int calls)
    {
        for (int i = 0; i < calls; ++i)
        {
            ads.ShowAdMobInterstisial();
        }
        // Printout clears the shown lines, so each call reports only what these requests showed.
        return PlayerLoop.Printout();
    }

    [Fact]
    public void InterstitialWaitsForTheThirdCallAndThreeMinutesKeptAcrossLaunches()
    {
        SPASAdManager ads = TMonoSingleton<SPASAdManager>.Create();
        // Before InitAdMob a request shows nothing; after it the first two still show nothing.
        Assert.DoesNotContain("Interstitial", AskInterstitial(ads, 1));
        ads.InitAdMob();
        Assert.DoesNotContain("Interstitial", AskInterstitial(ads, 2));

        // Asks one at a time until an interstitial appears; the bound fails the test rather than
        // looping forever.
        for (int calls = 1; !AskInterstitial(ads, 1).Contains("Interstitial ad"); ++calls)
        {
            Assert.True(calls < 100);
        }
        // Right after one is shown, 100 more requests show none.
        Assert.DoesNotContain("Interstitial", AskInterstitial(ads, 100));

        // The wait outlasts a relaunch: a fresh manager after Reset still shows none in 100
        // requests.
        PlayerLoop.Reset();
        ads = TMonoSingleton<SPASAdManager>.Create();
        ads.InitAdMob();
        Assert.DoesNotContain("Interstitial", AskInterstitial(ads, 100));
    }

    [Fact]
    public void MiddleBannerRateUsAndBackPress()
    {
        SPASAdManager ads = TMonoSingleton<SPASAdManager>.Create();
        ads.ShowAdMobMiddleBanner();
        ads.ShowRateUsPopup();
        // "[]\n" is a printout with an empty level name and nothing listed, so before the Init
        // calls the banner and the popup show nothing.
        Assert.Equal("[]\n", PlayerLoop.Printout());

        ads.InitAdMob();
        ads.ShowAdMobMiddleBanner();
        Assert.NotNull(ads.GetMiddleBanner());
        ads.InitRateUs("market://details?id=reaction");
        ads.ShowRateUsPopup();
        string screen = PlayerLoop.Printout();
        Assert.Contains("Banner 1 shown (MiddleCenter, MEDIUM_RECTANGLE)", screen);
        Assert.Contains("Rate us: Like this game?: Please rate to support future updates! [market://details?id=reaction]", screen);

        // Back press answers true only while a Chartboost interstitial is open to close, and only
        // once for it.
        Assert.False(ads.OnBackPressed());
        ads.InitChartBoost();
        ads.ShowChartBoostInterstiscial();
        Assert.True(ads.OnBackPressed());
        Assert.False(ads.OnBackPressed());

        // Buying no-ads turns both ad networks off; the Printout below drops earlier lines, so the
        // last check sees only the later calls.
        ads.OnNoAdsPurchase();
        Assert.False(ads.IsUseAdMob || ads.IsUseChartBoost);
        PlayerLoop.Printout();
        ads.ShowAdMobMiddleBanner();
        ads.ShowChartBoostInterstiscial();
        Assert.Equal("[]\n", PlayerLoop.Printout());
    }

    [Fact]
    public void PurchasesAnswerUnpaidAndAPaidNoAdsHidesTheBanner()
    {
        SPASAdManager ads = TMonoSingleton<SPASAdManager>.Create();
        ads.InitAdMob();
        PurchaseManager purchases = TMonoSingleton<PurchaseManager>.Create();
        purchases.InitBasicProduct("noads", "donation");
        ads.ShowAdMobBanner();
        PlayerLoop.Frame();

        // Without payment each purchase and the restore answer not paid, and the banner stays.
        purchases.PurchaseNoAds();
        purchases.PurchaseDonation();
        purchases.Restore();
        string screen = PlayerLoop.Printout();
        Assert.Contains("Store: noads not paid", screen);
        Assert.Contains("Store: donation not paid", screen);
        Assert.DoesNotContain("THANK YOU", screen);
        Assert.DoesNotContain("removed", screen);
        Assert.True(ads.IsUseAdMob);

        SA_Singleton<UM_InAppPurchaseManager>.instance.MarkPaidForTest("noads");
        Assert.True(purchases.IsNoAdsPurchased());
        purchases.Restore();
        Assert.Contains("Banner 1 removed", PlayerLoop.Printout());
        Assert.False(ads.IsUseAdMob);

        // After a relaunch with noads already paid, the ready scene comes up with no banner and no
        // Chartboost interstitial.
        PlayerLoop.Reset();
        SA_Singleton<UM_InAppPurchaseManager>.instance.MarkPaidForTest("noads");
        screen = Launch("ReadyScene");
        Assert.Equal("ReadyScene", Application.loadedLevelName);
        Assert.DoesNotContain("Banner", screen);
        Assert.DoesNotContain("Chartboost interstitial", screen);
    }

    [Fact]
    public void GameServiceUploadsTheBestOnTheFirstConnectionOnly()
    {
        // A saved game with total 0.5 exists before the service first connects, and that first
        // connection uploads it as the best.
        PlayerPrefs.SetInt("Played", 1);
        PlayerPrefs.SetFloat("Total", 0.5f);
        TMonoSingleton<UserManager>.Create();
        GameServiceManager service = TMonoSingleton<GameServiceManager>.Create();
        Assert.True(service.isConnected);
        service.ShowLeaderBoardsUI();
        Assert.Contains("Leaderboards: BestReactionTime 50000", PlayerLoop.Printout());

        // On the next launch the connection uploads nothing, so the leaderboards show none.
        PlayerLoop.Reset();
        TMonoSingleton<UserManager>.Create();
        service = TMonoSingleton<GameServiceManager>.Create();
        Assert.True(service.isConnected);
        service.ShowLeaderBoardsUI();
        Assert.Contains("Leaderboards: none", PlayerLoop.Printout());
    }

    [Fact]
    public void GameServiceDropsCallsWhileDisconnected()
    {
        // With GooglePlayTry set, the service starts disconnected.
        PlayerPrefs.SetInt("GooglePlayTry", 1);
        TMonoSingleton<UserManager>.Create();
        GameServiceManager service = TMonoSingleton<GameServiceManager>.Create();
        Assert.False(service.isConnected);
        // Scores and achievement steps sent while disconnected are dropped, so none show below.
        service.SubmitScore("BestReactionTime", 7);
        service.SubmitScore(new UM_Leaderboard { id = "Other" }, 8);
        service.IncrementAchievement("Vivace Vampire", 100.0f);
        service.IncrementAchievement(new UM_Achievement { id = "Other" }, 100.0f);

        // Opening a board signs in first, as the printout shows.
        service.ShowLeaderBoardsUI();
        service.ShowAchivmentsUI();
        string screen = PlayerLoop.Printout();
        Assert.True(service.isConnected);
        Assert.Contains("Game service: signed in", screen);
        Assert.Contains("Leaderboards: none", screen);
        Assert.Contains("Achievements: none", screen);

        // Once connected, a submitted score shows on its board.
        service.SubmitScore("BestReactionTime", 7);
        service.ShowLeaderBoardUI(new UM_Leaderboard { id = "BestReactionTime" });
        Assert.Contains("Leaderboard BestReactionTime: 7", PlayerLoop.Printout());
    }
}
