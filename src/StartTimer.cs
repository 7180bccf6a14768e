using UnityEngine;

public class StartTimer : MonoBehaviour
{
    /// <summary>
    /// 카운트가 끝난 후 생성될 테스트 입니다.
    /// </summary>
    public GameObject CurrentTest;

    /// <summary>
    /// 카운트 할 시간 입니다.
    /// </summary>
    public int StartTime = 5;

    /// <summary>
    /// 시작전 설명을 나타냅니다.
    /// </summary>
    public string ExplainString = "When the white turns green,\ntap as quickly as you can.";

    #region members
    // 내부 갱신 시간.
    private float m_updateTime;

    // GUIText 참조.
    private GUIText m_guiText;
    private GUIText m_explainText;
    #endregion /* members */

    #region Unity API
    private void Start()
    {
        m_guiText = this.gameObject.GetComponent<GUIText>();
        m_explainText = this.transform.FindChild("Explain").GetComponent<GUIText>();
        // ExplainString is used as a lookup key; a value not in the table shows "Invalid String
        // Key".
        m_explainText.text = PelbeLor.Library.Unity.TMonoSingleton<LanguageManager>.Instance.GetString(ExplainString);
    }

    private void Update()
    {
        // 터치 시스템 멈춤 체크.
        if (PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.TouchManager>.Instance.IsPause)
        {
            // 테스트 멈춤.
            return;
        }

        // 일정 시간이 지나면 인스턴트화 한다.
        if (StartTime > m_updateTime)
        {
            m_updateTime += Time.deltaTime;
            // Shows whole seconds remaining, rounded up; for example, with StartTime 5 and 0.3 s
            // elapsed it shows 5.
            m_guiText.text = (StartTime - (int)(m_updateTime)).ToString();
        }
        else
        {
            // The test is created once, and this timer then removes itself so no second test is
            // created.
            Instantiate(CurrentTest);
            Destroy(this.gameObject);
        }
    }
    #endregion /* UnityAPI */
}
