/*
 * Shows the outcome of the finished test round. Each result's reaction time, or Failed, goes to
 * the label for its test type. Only when every test succeeded is the summed time shown with its
 * grade, sent as an achievement, stored through UserManager and reported to analytics. The play
 * count goes up either way, after the record is handled.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class ResultScene : MonoBehaviour
{
    void Start()
    {
        TouchUtility.SetCallback("BtRestart", TouchCallback, 0);

        Dictionary<TestType, GUIText> dic = new Dictionary<TestType, GUIText>();

        dic.Add(TestType.kColorChange, GameObject.Find("ColorTime").GetComponent<GUIText>());
        dic.Add(TestType.kVibrate, GameObject.Find("VibrateTime").GetComponent<GUIText>());
        dic.Add(TestType.kMove, GameObject.Find("MoveTime").GetComponent<GUIText>());
        
        List<TestResult> result = TMonoSingleton<TestManager>.Instance.TestResultList;
        
        foreach (TestResult item in result)
        {
            string text = string.Empty;
            if (item.isSuccess)
            {
                text = Utility.FloatString(Utility.SecondToMilliSecond(item.reactionTime), 2) + "ms";
            }
            else
            {
                text = "Failed";
            }

            // Each result's testType must be one of the three mapped keys, or the indexer throws;
            // a repeated type overwrites the earlier label.
            dic[item.testType].text = text;
        }

        // An empty result list counts as all successful, giving a total of 0.
        bool isAllSuccess = (null == result.Find(x => x.isSuccess == false));
        if (isAllSuccess)
        {
            float totalTime = 0.0f;
            foreach (TestResult item in result)
            {
                totalTime += item.reactionTime;
            }

            UpdateRecord(totalTime);

            TestGrade currentGrade = TestGradeUtility.GetGrade(totalTime);
            // The grade string serves as the achievement id with 100 as the increment; nothing is
            // sent unless the game service is connected.
            TMonoSingleton<GameServiceManager>.Instance.IncrementAchievement(TestGradeUtility.GetGradeString(currentGrade), 100.0f);
            // Sent as the seconds total times 100000 as an integer, so 0.75 s becomes 75000;
            // failures send -1.
            TMonoSingleton<UserManager>.Instance.NotifyTotalTime(totalTime);

            // 구글 애널리틱스로 성공내역 전송
            GoogleAnalytics.Client.SendEventHit("Total Test", "Success", string.Empty, (int)(totalTime * 100000.0f));
        }
        else
        {
            GameObject.Find("BestScore").GetComponent<GUIText>().text = "Failed";

            // 구글 애널리틱스로 실패 전송
            GoogleAnalytics.Client.SendEventHit("Total Test", "Failed", string.Empty, -1);
        }

        // Runs for failed rounds too.
        TMonoSingleton<UserManager>.Instance.IncreaseGamePlayed();
    }

    void Update()
    {
		
	}

    void UpdateRecord(float totalTime)
    {
        TestGrade grade = TestGradeUtility.GetGrade(totalTime);
        GameObject.Find("Grade").GetComponent<GUIText>().text = TestGradeUtility.GetGradeString(grade);
        GameObject.Find("BestScore").GetComponent<GUIText>().text = 
            Utility.FloatString(Utility.SecondToMilliSecond(totalTime), 2) + "ms";

        GradeIcon gradeIcon = GameObject.Find("GradeIcon").GetComponent<GradeIcon>();
        gradeIcon.gameObject.SetActive(true);
        gradeIcon.SetIcon(grade);
    }

    public void TouchCallback(TouchPhase phase, Vector3 pos)
    {
        Application.LoadLevel("ReadyScene");
    }
}
