using UnityEngine;

/// <summary>
/// Vibrate 테스트 방식.
/// </summary>
public class VibrateTest : MonoBehaviour
{
    #region Field
    /// <summary>
    /// Result 정보
    /// </summary>
    public GameObject Result;

    /// <summary>
    /// Vibrate 진동을 위한 지연시간.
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
    /// 진동이 시작되었는지.
    /// </summary>
    private bool m_isAppear;

    /// <summary>
    /// vibrate update timer
    /// </summary>
    private float m_vibrateTime;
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


    /// <summary>
    /// Vibrate 지속 시간
    /// </summary>
    public float VibrateTime = 1.0f;
    #endregion /* UnityAPI Field */

    #region Unity API
    private void Start()
    {
        // 초기화.
        m_isAppear = false;

        // 지연시간 랜덤 설정.
        m_appearTime = Random.Range(AppearTimeMin, AppearTimeMax);

        // 반응시간 초기화.
        m_reactionTime = 0.0f;

        // Vibrate 시간 초기화.
        m_vibrateTime = 0.0f;

        // side.
        this.transform.FindChild("Explain").GetComponent<GUIText>().text = PelbeLor.Library.Unity.TMonoSingleton<LanguageManager>.Instance.GetString("test.vibrate.explain.2");


        // 터치 오브젝트 설정
        TouchUtility.SetCallback(gameObject, TouchCallback, 0);
    }

    public void TouchCallback(TouchPhase phase, Vector3 pos)
    {
        // A result prefab is spawned for every tap; a tap before the first vibration is reported
        // as a failure.
        Result result = ((GameObject)Instantiate(this.Result)).GetComponent<Result>();
        if (m_isAppear)
        {
            // Reported before Destroy, so TestManager has the entry when Result calls NextTest.
            PelbeLor.Library.Unity.TMonoSingleton<TestManager>.Instance.ReportResult(TestType.kVibrate, true, m_reactionTime);
            result.SetText(true, m_reactionTime);
            // The time is sent in units of 10 microseconds; for example 0.42 s becomes 42000.
            GoogleAnalytics.Client.SendEventHit("Vibrate Test", "Success", string.Empty, (int)(m_reactionTime * 100000.0f));
        }
        else
        {
            PelbeLor.Library.Unity.TMonoSingleton<TestManager>.Instance.ReportResult(TestType.kVibrate, false);
            result.SetText(false);
            GoogleAnalytics.Client.SendEventHit("Vibrate Test", "Failed", string.Empty, -1);
        }

        Destroy(this.gameObject);
    }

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
            // 진동을 시작한다.
            m_isAppear = true;
            // The first vibration marks the cue; timing starts on the next frame.
            Handheld.Vibrate();
        }
        else
        {
            // 반응 테스트 시간을 측정한다.
            m_reactionTime += Time.deltaTime;
            // Kept separately from the reaction time so it can be reset for each repeated
            // vibration.
            m_vibrateTime += Time.deltaTime;

            // Vibrates again once more than VibrateTime seconds have passed, keeping the cue going
            // until the player taps; with the default of 1.0, that is about once per second.
            if (m_vibrateTime > VibrateTime)
            {
                m_vibrateTime = 0.0f;
                Handheld.Vibrate();
            }
        }
    }
    #endregion /* UnityAPI*/
}
