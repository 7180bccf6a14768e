using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 테스트
/// </summary>
public class TestManager : PelbeLor.Library.Unity.TMonoSingleton<TestManager>
{
    /// <summary>
    /// 테스트 서로 교환하는 횟수.
    /// </summary>
    public int TestSwapCount = 10;

    /// <summary>
    /// 테스트 씬 이름 집합.
    /// </summary>
    public string[] TestScenes;

    /// <summary>
    /// 현재까지 플레이한 게임 횟수.
    /// </summary>
    private int m_currentPlayed;

    /// <summary>
    /// 현재 테스트 단계.
    /// </summary>
    private int m_currentStep;

    /// <summary>
    /// 테스트 결과 집합.
    /// </summary>
    private List<TestResult> m_testResultList;

    #region Unity API Functoins

    public TestManager()
    {

    }
    #endregion /* UnityAPI Functions*/

    #region Get & Set functions
    /// <summary>
    /// 게임 플레이 수.
    /// </summary>
    public int CurrentPlayed { get { return m_currentPlayed; } }

    /// <summary>
    /// 테스트 진행 단계.
    /// </summary>
    public int CurrentStep { get { return m_currentStep; } }

    /// <summary>
    /// 테스트 결과 집합
    /// </summary>
    public List<TestResult> TestResultList { get { return m_testResultList; } }
    #endregion /* Get & Set functions */

    /// <summary>
    /// 초기화.
    /// </summary>
    public override void Initialize()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 테스트를 시작한다.
    /// </summary>
    public void StartTest()
    {
        // Counts every started run, including ones that later fail.
        m_currentPlayed++;
        // Resets the step and the result list before NextTest reads them; reversing the order
        // would check results from the previous run.
        intializeTest();
        NextTest();
    }

    /// <summary>
    /// 실패 했을 때 호출.
    /// </summary>
    public void FailedTest()
    {
        // Goes straight to the result scene without touching the step or the result list.
        Application.LoadLevel("ResultScene");
    }

    /// <summary>
    /// 다음 테스트를 시작한다.
    /// </summary>
    public void NextTest()
    {
        // Any failed result sends the player to FailedScene ahead of all other checks, so one
        // early tap ends the run.
        string sceneName = string.Empty;

        // 실패한 항목이 하나라도 있으면, 
        if (m_testResultList.Find(x => x.isSuccess == false) != null)
        {
            sceneName = "FailedScene";
        }

        // 테스트 끝.
        else if (m_currentStep >= TestScenes.Length)
        {
            sceneName = "ResultScene";
        }

        // 테스트 시작.
        else
        {
            // Loads the scene for the current step, then advances the step; after the last scene,
            // the next call goes to ResultScene.
            sceneName = TestScenes[m_currentStep];
            m_currentStep++;
        }

        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// 현재 테스트의 결과를 리포트한다.
    /// </summary>
    public void ReportResult(TestType testType, bool isSuccess, float reactionTime = 0)
    {
        TestResult testResult = new TestResult();
        testResult.testType = testType;
        testResult.isSuccess = isSuccess;
        // Truncates toward zero to 5 decimal places; for example 0.2534567 becomes 0.25345.
        testResult.reactionTime = ((int)(reactionTime * 100000.0f)) / 100000.0f;

        ReportResult(testResult);
    }

    /// <summary>
    /// 현재 테스트의 결과를 리포트한다.
    /// </summary>
    /// <param name="testResult"></param>
    public void ReportResult(TestResult testResult)
    {
        // 점수 책정.
        if (testResult.isSuccess)
        {
            // Only successful results can change best times; failures only increase the failure
            // count.
            PelbeLor.Library.Unity.TMonoSingleton<UserManager>.Instance.NotifyTest(testResult.testType, testResult.reactionTime);
        }
        else
        {
            PelbeLor.Library.Unity.TMonoSingleton<UserManager>.Instance.NotifyFailed();
        }

        // 결과 저장.
        m_testResultList.Add(testResult);
    }


    #region Static 함수, 변수
    /// <summary>
    /// Requires TestScenes to be set and non-empty, since Random.Range(0, 0) returns 0 and indexing
    /// would then fail.
    /// </summary>
    private void intializeTest()
    {
        // 테스트 단계 초기화.
        m_currentStep = 0;

        // 테스트 결과 목록을 새로 생성한다.
        m_testResultList = new List<TestResult>();

        // 테스트 씬을 무작위로 섞는다.
        for (int i = 0; i < TestSwapCount; ++i)
        {
            // Swaps TestSwapCount random pairs; a pair can be the same index, and the resulting
            // order is not evenly distributed.
            int swap1 = Random.Range(0, TestScenes.Length);
            int swap2 = Random.Range(0, TestScenes.Length);

            string temp = TestScenes[swap1];
            TestScenes[swap1] = TestScenes[swap2];
            TestScenes[swap2] = temp;
        }
    }
    #endregion /* Static 함수, 변수 */
}

/// <summary>
/// One entry per test attempt; reactionTime is 0 for failures.
/// </summary>
public class TestResult
{
    public TestType testType;
    public bool isSuccess;
    public float reactionTime;
}
