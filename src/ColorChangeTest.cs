using UnityEngine;

/// <summary>
/// 색상 체인지 테스트 방식.
/// </summary>
public class ColorChangeTest : MonoBehaviour
{
    #region Field 
    /// <summary>
    /// Result 정보
    /// </summary>
    public GameObject Result;

    /// <summary>
    /// Green 착색을 위한 지연시간.
    /// </summary>
    private float m_appearTime;

    /// <summary>
    /// 내부 갱신 시간.
    /// </summary>
    private float m_updateTime;

    /// <summary>
    /// 테스트 측정 시간.
    /// </summary>
    private float m_reactionTime;

    /// <summary>
    /// 착색을 위한 green 오브젝트.
    /// </summary>
    private GameObject m_color;

    /// <summary>
    /// 착색이 끝났는지.
    /// </summary>
    private bool m_isAppear;
    #endregion /* Field */

    #region Unity API Field

    /// <summary>
    /// 테스트가 지연 될 수 있는 최솟 값.
    /// </summary>
    public float AppearTimeMin = 1.0f;

    /// <summary>
    /// 테스트가 지연 될 수 있는 최댓 값.
    /// </summary>
    public float AppearTimeMax = 3.0f;
    #endregion /* UnityAPI Field */

    #region Unity API
    private void Start()
    {
        // 초기화.
        m_isAppear = false;

        // 필요 게임 오브젝트 참조 불러오기.
        m_color = this.transform.FindChild("Green").gameObject;

        // 지연시간 랜덤 설정.
        m_appearTime = Random.Range(AppearTimeMin, AppearTimeMax);

        // 반응시간 초기화.
        m_reactionTime = 0.0f;

        // side.
        this.transform.FindChild("Explain").GetComponent<GUIText>().text = PelbeLor.Library.Unity.TMonoSingleton<LanguageManager>.Instance.GetString("test.color.explain.2");


        // 터치 오브젝트 설정
        TouchUtility.SetCallback(gameObject, TouchCallback, 0);
    }

    public void TouchCallback(TouchPhase phase, Vector3 pos)
    {
        // A result prefab is spawned for every tap, whether the tap succeeded or failed.
        Result result = ((GameObject)Instantiate(this.Result)).GetComponent<Result>();
        // A tap counts as a success only after the colour has appeared; any earlier tap is a
        // failure.
        if (m_isAppear)
        {
            // The result is reported before this object is destroyed, so TestManager has it when
            // Result later calls NextTest.
            PelbeLor.Library.Unity.TMonoSingleton<TestManager>.Instance.ReportResult(TestType.kColorChange, true, m_reactionTime);
            result.SetText(true, m_reactionTime);
            // Sends the time in units of 10 microseconds as an integer; for example 0.2534 s
            // becomes 25340. A failure sends -1.
            GoogleAnalytics.Client.SendEventHit("Color Change Test", "Success", string.Empty, (int)(m_reactionTime * 100000.0f));
        }
        else
        {
            PelbeLor.Library.Unity.TMonoSingleton<TestManager>.Instance.ReportResult(TestType.kColorChange, false);
            result.SetText(false);
            GoogleAnalytics.Client.SendEventHit("Color Change Test", "Failed", string.Empty, -1);
        }

        // Destroying the test stops timing and stops further taps from being reported.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Each frame moves through three phases: wait the random delay, show the colour once, then
    /// count reaction time.
    /// </summary>
    private void Update()
    {
        // 터치 시스템 멈춤 체크.
        if (PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.TouchManager>.Instance.IsPause)
        {
            // 테스트 멈춤.
            return;
        }

        // 게임 테스트 진행.
        if (m_updateTime < m_appearTime)
        {
            // 아직 테스트를 진행 할 시각이 아니다.
            m_updateTime += Time.deltaTime;
        }
        else if (!m_isAppear)
        {
            // 색을 바꾼다.
            m_isAppear = true;
            // m_reactionTime only starts counting on the frame after this, so the frame that shows
            // the colour is not timed.
            m_color.SetActive(true);
        }
        else
        {
            // 반응 테스트 시간을 측정한다.
            m_reactionTime += Time.deltaTime;
        }
    }
    #endregion /* UnityAPI*/
}
