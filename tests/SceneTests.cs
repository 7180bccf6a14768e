/*
 * End-to-end checks that drive the whole game through text commands, starting each test at the
 * splash with Launch. Play runs taps, waits, key presses and dialog answers in order and returns
 * what they printed. Assertions then search that printout, read named GUIText labels, or inspect
 * the loaded scene and the user and test manager singletons. The timing in each command list
 * matters, because a tap sent before a test's cue fails the run.
 */
using PelbeLor;
using PelbeLor.Library.Unity;
using UnityEngine;
using Xunit;

/// <summary>The parts of the game that need the scenes, played through the player's own scene table.</summary>
public class SceneTests : World
{
    /// <summary>Each test waits out its countdown and its longest delay, then taps after the cue.</summary>
    static string PlayRun()
    {
        // Three rounds of waiting and tapping follow the start tap, matching the three Success
        // results asserted later.
        return Play("tap BtStart", "wait 8.5", "tap", "wait 2.2", "wait 8.5", "tap", "wait 2.2", "wait 8.5", "tap", "wait 2.2");
    }

    [Fact]
    public void StartUpReachesReadyScreenWithNoRecord()
    {
        // Launch returns the splash and start-up printout, which carries the logo size, tracking
        // and advert lines checked below.
        string screen = Launch();

        Assert.Contains("Logo: texture 640x1136", screen);
        Assert.Contains("Analytics: tracking started", screen);
        Assert.Equal("ReadyScene", Application.loadedLevelName);
        // Each test has a fresh prefs file, so no best time is stored and the label reads NO
        // RECORD.
        Assert.Equal("NO RECORD", Text("BestScore"));
        Assert.Equal("TAP\nTO START", Text("ButtonText"));
        Assert.Contains("Banner 1 shown (LowerCenter, SMART_BANNER)", screen);
        Assert.Contains("Chartboost interstitial", screen);
        Assert.Contains("ParticleCircle(Clone)", Play("wait 1.5"));
    }

    [Fact]
    public void RunShowsTimesGradeAndLeaderboardScoreThenTheBestOnTheReadyScreen()
    {
        Launch();
        string run = PlayRun();

        Assert.Equal("ResultScene", Application.loadedLevelName);
        // Each of the three tests must print a success result. Count splits the printout on the
        // exact quoted text.
        Assert.Equal(3, Count(run, "ResultText: \"Success!\""));
        foreach (string label in new[] { "ColorTime", "VibrateTime", "MoveTime", "BestScore" })
        {
            Assert.EndsWith("ms", Text(label));
        }
        string grade = Text("Grade");
        // The shown grade must match the one computed from the stored best total time. The icon
        // sprite is named after that enum value.
        TestGrade best = TestGradeUtility.GetGrade(TMonoSingleton<UserManager>.Instance.BestTotalTime);
        Assert.Equal(TestGradeUtility.GetGradeString(best), grade);
        Assert.Equal("GradeIcon." + best, GameObject.Find("GradeIcon").GetComponent<SpriteRenderer>().sprite.name);
        // One full run counts as one game played.
        Assert.Equal(1, TMonoSingleton<UserManager>.Instance.GamePlayed);

        Play("tap BtRestart", "wait 0.1");
        // After a restart and 0.1 s, the Grade label still shows the same grade.
        Assert.Equal(grade, Text("Grade"));
        // With a best time stored, the leaderboard prints a number instead of no score, and the
        // achievement for the reached grade is complete.
        Assert.Matches("Leaderboard BestReactionTime: [0-9]+", Play("tap BtLeaderBoard"));
        Assert.Contains("Achievements: " + grade + " 100%", Play("tap BtAchievement"));
    }

    [Fact]
    public void EarlyTapFailsTheRun()
    {
        Launch();
        // A tap 5.5 s after start comes too early and fails the run at once.
        Assert.Contains("ResultText: \"Failed!\"", Play("tap BtStart", "wait 5.5", "tap"));

        // The failure path ends in FailedScene, with BestScore reading Failed and the user's
        // failure count at 1.
        Play("wait 2.2", "wait 0.1");
        Assert.Equal("FailedScene", Application.loadedLevelName);
        Assert.Equal("Failed", Text("BestScore"));
        Assert.Equal(1, TMonoSingleton<UserManager>.Instance.Failed);
    }

    [Fact]
    public void PauseFreezesTheCountdownUntilClosed()
    {
        Launch();
        Play("tap BtStart", "wait 1.2");
        // Two seconds paused leave the countdown at 4, so time does not pass while the popup is
        // open.
        Assert.Contains("PausePopUp(Clone)", Play("tap BtPause", "wait 2"));
        Assert.Equal("4", Text("StartTimer"));

        Assert.DoesNotContain("PausePopUp", Play("tap BtPause", "wait 1"));
        // After closing the popup, one more second moves the timer to 3.
        Assert.Equal("3", Text("StartTimer"));
        Assert.Contains("PausePopUp(Clone)", Play("pause"));

        Launch();
        // On a fresh launch, a second escape press after 0.5 s brings up the exit popup.
        Play("key escape", "wait 0.5");
        Assert.Contains("ExitPopUp(Clone)", Play("key escape"));
    }

    [Fact]
    public void BackKeyDialogQuitsOnYesOnly()
    {
        Launch();
        // Answering no keeps the player running, while yes prints quit and stops it.
        Assert.Contains("? Dialog: Exit: Do you want to quit the game?", Play("key escape"));
        Play("answer no");
        Assert.True(PlayerLoop.Running);

        Assert.EndsWith("[quit]\n", Play("key escape", "answer yes"));
        Assert.False(PlayerLoop.Running);
    }

    [Fact]
    public void ButtonsShowLeaderboardAchievementsRestoreAndMoreGames()
    {
        // On a fresh profile, the leaderboard and achievements show nothing and the no-ads
        // purchase is unpaid.
        string screen = Launch() + Play("tap BtLeaderBoard", "tap BtAchievement", "tap BtRestore", "tap BtMoreGames", "tap BtNoAds");

        Assert.Contains("Leaderboard BestReactionTime: no score", screen);
        Assert.Contains("Achievements: none", screen);
        Assert.Contains("Message: RESTORE PURCHASES: Sucess", screen);
        Assert.Contains("Chartboost more apps", screen);
        Assert.Contains("Store: noads not paid", screen);
    }

    [Fact]
    public void ColorSetSceneGivesTheReadyScreenANewColour()
    {
        // A splash pointed at ColorSetScene leads on to ReadyScene within 0.1 s, with BtStart
        // tinted by a six-digit hex colour.
        string screen = Launch("ColorSetScene") + Play("wait 0.1");

        Assert.Equal("ReadyScene", Application.loadedLevelName);
        Assert.Matches("BtStart: sprite BtStart #[0-9A-F]{6}", screen);
    }

    [Fact]
    public void TestSetSceneAdvancesTheRunAndFailedTestOpensResults()
    {
        Launch();
        Play("tap BtStart");
        TestManager testManager = TMonoSingleton<TestManager>.Instance;

        // Loading TestSetScene mid-run moves to the second test scene and step 2. FailedTest then
        // reaches ResultScene after one frame.
        Application.LoadLevel("TestSetScene");
        Play("wait 0.05");
        Assert.Equal(testManager.TestScenes[1], Application.loadedLevelName);
        Assert.Equal(2, testManager.CurrentStep);

        testManager.FailedTest();
        PlayerLoop.Frame();
        Assert.Equal("ResultScene", Application.loadedLevelName);
    }

    /// <summary>
    /// Splitting on a string gives one more part than there are matches, so two matches give three
    /// parts and a count of 2.
    /// </summary>
    static int Count(string text, string part) { return text.Split(part).Length - 1; }
}
