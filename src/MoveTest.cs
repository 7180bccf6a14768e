using UnityEngine;

/// <summary>
/// 거미 움직임 테스트 방식.
/// </summary>
public class MoveTest : MonoBehaviour
{
    #region Field
    /// <summary>
    /// 리저트 설정을 위한 프리팹.
    /// </summary>
    public GameObject Result;

    /// <summary>
    /// 거미가 움직임을 시작할 시간.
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
    /// 테스트 대상 스파이더.
    /// </summary>
    private GameObject m_spider;

    /// <summary>
    /// 테스트 시작 여부.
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

        // 거미 참조 불러오기.
        m_spider = transform.FindChild("Spider").gameObject;
        // 스파이더 정지.
        m_spider.rigidbody2D.Sleep();

        // 지연시간 랜덤 설정.
        m_appearTime = Random.Range(AppearTimeMin, AppearTimeMax);

        // 반응시간 초기화.
        m_reactionTime = 0.0f;


        // side.
        this.transform.FindChild("Explain").GetComponent<GUIText>().text = PelbeLor.Library.Unity.TMonoSingleton<LanguageManager>.Instance.GetString("test.move.explain.2");

        // 터치 오브젝트 설정
        TouchUtility.SetCallback(gameObject, TouchCallback, 0);
    }

    public void TouchCallback(TouchPhase phase, Vector3 pos)
    {
        // A result prefab is spawned for every tap; before the spider starts falling a tap is
        // reported as a failure.
        Result result = ((GameObject)Instantiate(this.Result)).GetComponent<Result>();
        if (m_isAppear)
        {
            // Reports the time before Destroy, so TestManager records it ahead of the NextTest
            // that Result calls later.
            PelbeLor.Library.Unity.TMonoSingleton<TestManager>.Instance.ReportResult(TestType.kMove, true, m_reactionTime);
            result.SetText(true, m_reactionTime);
            // The time is sent as an integer in units of 10 microseconds; for example 0.31 s
            // becomes 31000.
            GoogleAnalytics.Client.SendEventHit("Move Test", "Success", string.Empty, (int)(m_reactionTime * 100000.0f));
        }
        else
        {
            PelbeLor.Library.Unity.TMonoSingleton<TestManager>.Instance.ReportResult(TestType.kMove, false);
            result.SetText(false);
            GoogleAnalytics.Client.SendEventHit("Move Test", "Failed", string.Empty, -1);
        }

        Destroy(this.gameObject);
    }

    private void Update()
    {
        // 터치 시스템 멈춤 체크.
        if (PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.TouchManager>.Instance.IsPause)
        {
            // While paused, the spider's rigidbody is put to sleep so it stops falling, but only
            // if it has already started.
            if(m_isAppear)
            { 
                // 거미가 존재하면 정지.
                m_spider.rigidbody2D.Sleep();
            }
            return;
        }

        // 게임 테스트 진행.
        if (m_updateTime < m_appearTime)
        {
            // 아직 테스트를 진행 할 시각이 아니다.
            m_updateTime += Time.deltaTime;
        }
        else if(!m_isAppear)
        {
            // 거미를 움직이게 한다.
            m_isAppear = true;
            // Wakes the rigidbody that Start put to sleep, so gravity starts moving the spider.
            m_spider.rigidbody2D.WakeUp();
        }
        else
        {
            // Woken again every frame so the spider resumes falling after a pause put it to sleep.
            m_spider.rigidbody2D.WakeUp();
            // 반응 테스트 시간을 측정한다.
            m_reactionTime += Time.deltaTime;
        }
    }
    #endregion /* UnityAPI*/
}
