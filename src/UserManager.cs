using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

/// <summary>
/// The serializable attribute is present, but loading and saving use separate PlayerPrefs keys, one
/// per field.
/// </summary>
[System.Serializable]
public class UserProperty
{
    public float bestTotalTime { get; set; }
    public float bestColorTime { get; set; }
    public float bestVibrateTime { get; set; }
    public float bestMoveTime { get; set; }
    public int gamePlayed { get; set; }
    public int failed { get; set; }
}

/// <summary>
/// 유저 기록으로부터 각종 작업을 수행합니다.
/// </summary>
public class UserManager : TMonoSingleton<UserManager>
{
    // Key.
    private const string m_gameRecordKey = "UserProperty";
    /// <summary>
    /// These two keys are not read or written here.
    /// </summary>
    private const string m_firstPlayFlagKey = "FirstPlay";
    private const string m_totalKey = "Total";
    private const string m_moveKey = "Move";
    private const string m_vibrateKey = "Vibrate";
    private const string m_colorKey = "Color";
    private const string m_playedKey = "Played";
    private const string m_failedKey = "Failed";

    // 유저 정보 핸들로서 가진다.
    private UserProperty m_userProperty;

    #region Get & Set Functions

    /// <summary>
    /// 가장 잘 기록한 플레이 시간.
    /// </summary>
    public float BestTotalTime { get { return m_userProperty.bestTotalTime; } }

    /// <summary>
    /// 컬러 변경 테스트 기록.
    /// </summary>
    public float BestColorTime { get { return m_userProperty.bestColorTime; } }

    /// <summary>
    /// 진동 테스트 기록.
    /// </summary>
    public float BestVibrateTime { get { return m_userProperty.bestVibrateTime; } }
    
    /// <summary>
    /// 이동 테스트 기록.
    /// </summary>
    public float BestMoveTime { get { return m_userProperty.bestMoveTime; } }

    /// <summary>
    /// 게임 플레이 횟수.
    /// </summary>
    public int GamePlayed { get { return m_userProperty.gamePlayed; } }

    /// <summary>
    /// 실패 횟수.
    /// </summary>
    public int Failed { get { return m_userProperty.failed; } }

    #endregion /* Get & Set Functions */

    /// <summary>
    /// 초기화.
    /// </summary>
    public override void Initialize()
    {
        DontDestroyOnLoad(this);

        // Loaded once when the singleton starts; after that, the in-memory copy is what gets
        // updated.
        m_userProperty = LoadProperty();
        Debug.Log(m_userProperty.bestTotalTime.ToString());
    }

    #region Load & Save Function

    /// <summary>
    /// 유저 프로퍼티를 로드 합니다.
    /// </summary>
    /// <returns>로드한 유저 프로퍼티.</returns>
    public UserProperty LoadProperty()
    {
        // Only logs the value under the UserProperty key; the returned data is built from the
        // separate keys.
        Debug.Log("----------------------------");
        Debug.Log(PlayerPrefs.GetString(m_gameRecordKey));
        // A best time of 10000 s means no record yet, so any real time beats it.
        return new UserProperty()
        {
            bestTotalTime = PlayerPrefs.GetFloat(m_totalKey, 10000.0f),
            bestMoveTime = PlayerPrefs.GetFloat(m_moveKey, 10000.0f),
            bestColorTime = PlayerPrefs.GetFloat(m_colorKey, 10000.0f),
            bestVibrateTime = PlayerPrefs.GetFloat(m_vibrateKey, 10000.0f),
            gamePlayed = PlayerPrefs.GetInt(m_playedKey, 0),
            failed = PlayerPrefs.GetInt(m_failedKey, 0)
        };
    }

    /// <summary>
    /// 유저 프로퍼티를 저장합니다.
    /// </summary>
    /// <param name="userProperty">저장하고자하는 유저 프로퍼티</param>
    public void SaveProperty(UserProperty userProperty)
    {
        // Writes every field each time; PlayerPrefs may not write to disk until Save is called or
        // the app quits.
        PlayerPrefs.SetFloat(m_moveKey, userProperty.bestMoveTime);
        PlayerPrefs.SetFloat(m_colorKey, userProperty.bestColorTime);
        PlayerPrefs.SetFloat(m_vibrateKey, userProperty.bestVibrateTime);

        PlayerPrefs.SetFloat(m_totalKey, userProperty.bestTotalTime);

        PlayerPrefs.SetInt(m_playedKey, userProperty.gamePlayed);
        PlayerPrefs.SetInt(m_failedKey, userProperty.failed);
    }
    #endregion /* Load & Save Function */


    #region Get & Set
    /// <summary>
    /// 테스트를 진행 후 각 테스트에 따른 기록을 갱신합니다.
    /// </summary>
    /// <param name="testType">테스트 험목.</param>
    /// <param name="value">측정 시간.</param>
    public void NotifyTest(TestType testType, float value)
    {
        // Any other test type is ignored without an error.
        switch(testType)
        {
            case TestType.kColorChange:
                NotifyColorTime(value);
                break;
            case TestType.kMove:
                NotifyMoveTime(value);
                break;
            case TestType.kVibrate:
                NotifyVibrateTime(value);
                break;
        }
    }

    /// <summary>
    /// 토탈 시간 기록을 갱신합니다.
    /// </summary>
    /// <param name="value"></param>
    public void NotifyTotalTime(float value)
    {
        // A new best is saved only if it is strictly lower; ties keep the old record.
        if (BestTotalTime > value)
        {
            m_userProperty.bestTotalTime = value;
            SaveProperty(m_userProperty);
        }

        // The score is submitted on every call, not only for a new best, and is scaled by 100
        // after converting to milliseconds.
        PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.GameServiceManager>.Instance.SubmitScore("BestReactionTime", (int)(PelbeLor.Library.Utility.SecondToMilliSecond(value) * 100));
    }

    /// <summary>
    /// 무브 시간 기록을 갱신합니다.
    /// </summary>
    /// <param name="value"></param>
    public void NotifyMoveTime(float value)
    {
        // Only a strictly lower time replaces the stored record.
        if (BestMoveTime > value)
        {
            m_userProperty.bestMoveTime = value;
            SaveProperty(m_userProperty);
        }
    }
    
    /// <summary>
    /// 진동 시간 기록을 갱신합니다.
    /// </summary>
    /// <param name="value"></param>
    public void NotifyVibrateTime(float value)
    {
        if (BestVibrateTime > value)
        {
            m_userProperty.bestVibrateTime = value;
            SaveProperty(m_userProperty);
        }
    }
    
    /// <summary>
    /// 컬러 시간 기록을 갱신합니다.
    /// </summary>
    /// <param name="value"></param>
    public void NotifyColorTime(float value)
    {
        if (BestColorTime > value)
        {
            m_userProperty.bestColorTime = value;
            SaveProperty(m_userProperty);
        }
    }

    /// <summary>
    /// 게임 시도 횟수를 증가시킨다.
    /// </summary>
    public void IncreaseGamePlayed()
    {
        // Saved immediately, so the count survives even if the app quits in the middle of a run.
        m_userProperty.gamePlayed++;
        SaveProperty(m_userProperty);
    }

    /// <summary>
    /// 실패 횟수를 증가시킨다.
    /// </summary>
    public void NotifyFailed()
    {
        m_userProperty.failed++;
        SaveProperty(m_userProperty);
    }
    #endregion /* Get & Set */
}
