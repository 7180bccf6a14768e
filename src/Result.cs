/*
 * Shows a test's outcome, then after Delay seconds of unpaused time asks TestManager for the next
 * test. Test objects call SetText right after instantiating this.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class Result : MonoBehaviour
{
    // 다음으로 넘어가기까지의 딜레이 타임.
    public float Delay = 2.0f;

    // 내부 갱신 시간.
    private float m_updateTime;

    #region Unity API
    private void Start()
    {
        m_updateTime = 0.0f;
    }

    private void Update()
    {
        // 터치 시스템 멈춤 체크.
        if (TMonoSingleton<PelbeLor.TouchManager>.Instance.IsPause)
        {
            // 테스트 일시정지.
            return;
        }

        // 일정 시간이 지나면 다음으로 넘어간다.
        if (m_updateTime < Delay)
        {
            m_updateTime += Time.deltaTime;
        }
        else
        {
            // NextTest loads FailedScene if any result failed, otherwise the next shuffled test
            // scene, or ResultScene when all are done.
            TMonoSingleton<TestManager>.Instance.NextTest();
        }
    }
    #endregion /* UnityAPI */

    #region function
    public void SetText(bool isSuccess, float reactionTime = 0.0f)
    {
        // guiText 참조.
        GUIText resultText = this.transform.FindChild("ResultText").GetComponent<GUIText>();
        GUIText timeText = this.transform.FindChild("ReactionTime").GetComponent<GUIText>();
        string timeString = PelbeLor.Library.Utility.FloatString(PelbeLor.Library.Utility.SecondToMilliSecond(reactionTime), 2) + "ms";


        if (isSuccess)
        {
            resultText.text = "Success!";
            timeText.text = timeString;
        }
        else
        {
            resultText.text = "Failed!";
            // On failure the reaction time line is hidden rather than given text.
            timeText.gameObject.SetActive(false);
        }
    }
    #endregion /* function */
}
