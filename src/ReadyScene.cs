/*
 * Sets up the main menu. The banner and a ChartBoost interstitial appear only while TestManager
 * reports zero current plays; an AdMob interstitial is always requested. The best record is filled
 * in from UserManager, and each named button object is wired to a callback that forwards to the
 * test, game-service, purchase or ad singletons. Every looked-up object name must exist in the
 * scene, or Start throws before the remaining buttons are wired.
 */
using UnionAssets.FLE;
using UnityEngine;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class ReadyScene : MonoBehaviour
{
    private void Start()
    {
        if (0 == TMonoSingleton<TestManager>.Instance.CurrentPlayed)
        {
            TMonoSingleton<SPASAdManager>.Instance.ShowAdMobBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
            TMonoSingleton<SPASAdManager>.Instance.ShowChartBoostInterstiscial();
        }

        UpdateRecord();

        GameObject.Find("BtStart").GetComponent<TouchColliderObject>().SetCallbackFunction(CallbackBtStart);
        GameObject.Find("BtLeaderBoard").GetComponent<TouchColliderObject>().SetCallbackFunction(CallbackBtLeaderBoard);
        GameObject.Find("BtAchievement").GetComponent<TouchColliderObject>().SetCallbackFunction(CallbackBtAchievement);
        GameObject.Find("BtNoAds").GetComponent<TouchColliderObject>().SetCallbackFunction(CallbackBtNoAds);
        GameObject.Find("BtMoreGames").GetComponent<TouchColliderObject>().SetCallbackFunction(CallbackBtMoreGames);
        GameObject.Find("BtDonation").GetComponent<TouchColliderObject>().SetCallbackFunction(CallbackBtDonation);
        GameObject.Find("BtRestore").GetComponent<TouchColliderObject>().SetCallbackFunction(CallbackBtRestore);

        TMonoSingleton<SPASAdManager>.Instance.ShowAdMobInterstisial();

        GameObject.Find("ButtonText").GetComponent<GUIText>().text =
            TMonoSingleton<LanguageManager>.Instance.GetString("bt.start");
    }

    private void OnRatePopUpClose(CEvent e)
    {
        // Unsubscribes on the first complete event, so the handler runs once per subscription.
        e.dispatcher.removeEventListener("complete", OnRatePopUpClose);
    }

    void Update()
    {
		
	}

    void UpdateRecord()
    {
        float bestTotalTime = TMonoSingleton<UserManager>.Instance.BestTotalTime;

        // No record is shown before any game is played or when the stored best is 1000 seconds or
        // more.
        if (0 == TMonoSingleton<UserManager>.Instance.GamePlayed
            || 1000.0f <= bestTotalTime)
        {
            GameObject.Find("Grade").GetComponent<GUIText>().text = string.Empty;
            GameObject.Find("BestScore").GetComponent<GUIText>().text = "NO RECORD";
        }
        else
        {
            TestGrade grade = TestGradeUtility.GetGrade(bestTotalTime);
            GameObject.Find("Grade").GetComponent<GUIText>().text = TestGradeUtility.GetGradeString(grade);
            // Seconds are shown as milliseconds with two truncated decimals, e.g. 0.25 s gives
            // "250.00ms".
            GameObject.Find("BestScore").GetComponent<GUIText>().text =
                Utility.FloatString(Utility.SecondToMilliSecond(bestTotalTime), 2) + "ms";

            GradeIcon gradeIcon = GameObject.Find("GradeIcon").GetComponent<GradeIcon>();
            gradeIcon.SetIcon(grade);
        }
    }

    /// <summary>
    /// The callbacks ignore the phase and position passed in.
    /// </summary>
    void CallbackBtStart(TouchPhase phase, Vector3 pos)
    {
        TMonoSingleton<TestManager>.Instance.StartTest();
    }
    
    void CallbackBtLeaderBoard(TouchPhase phase, Vector3 pos)
    {
        // Always opens the first leaderboard in UltimateMobileSettings; an empty list throws here.
        TMonoSingleton<GameServiceManager>.Instance.ShowLeaderBoardUI(
            UltimateMobileSettings.Instance.Leaderboards[0]
        );
    }

    void CallbackBtAchievement(TouchPhase phase, Vector3 pos)
    {
        TMonoSingleton<GameServiceManager>.Instance.ShowAchivmentsUI();
    }

    void CallbackBtNoAds(TouchPhase phase, Vector3 pos)
    {
        TMonoSingleton<PurchaseManager>.Instance.PurchaseNoAds();
    }

    void CallbackBtMoreGames(TouchPhase phase, Vector3 pos)
    {
        TMonoSingleton<SPASAdManager>.Instance.ShowChartBoostMoreApps();
    }

    void CallbackBtDonation(TouchPhase phase, Vector3 pos)
    {
        TMonoSingleton<PurchaseManager>.Instance.PurchaseDonation();
    }

    void CallbackBtRestore(TouchPhase phase, Vector3 pos)
    {
        TMonoSingleton<PurchaseManager>.Instance.Restore();
    }
}
