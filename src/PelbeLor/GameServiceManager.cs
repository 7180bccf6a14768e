/*
 * Wraps UM_GameServiceManager so achievements and scores are forwarded only after a
 * player-connected event has set the connection flag. Initialize runs once, from the singleton's
 * Awake. It registers that listener and starts an automatic sign-in only on the first launch or
 * when an earlier sign-in succeeded, using two PlayerPrefs keys as memory across launches. The
 * first successful connection uploads the stored best time as a score. The UI methods request a
 * connection before opening the service screens.
 */
using UnityEngine;
using UnionAssets.FLE;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
    public class GameServiceManager : TMonoSingleton<GameServiceManager>
    {
        /// <summary>
        /// Set only by OnAndroidPlayerConnected; nothing here ever clears it.
        /// </summary>
        bool m_isConnected;
        public bool isConnected
        {
            get
            {
                return m_isConnected;
            }
        }

        /// <summary>
        /// The try key is written just before the first automatic connect, and the success key
        /// after the first connected event; together they decide whether Initialize auto-connects.
        /// </summary>
        const string m_kGooglePlayLoginSuccessKey = "GooglePlaySuccess";
        const string m_kGooglePlayLoginTryKey = "GooglePlayTry";

        void Start()
        {

        }

        void Update()
        {

        }

        public override void Initialize()
        {
            // Keeps the plugin's manager object alive across LoadLevel calls, as this singleton
            // itself is kept alive in Awake.
            DontDestroyOnLoad(UM_GameServiceManager.instance);

            m_isConnected = false;
            GooglePlayConnection.instance.addEventListener("player_connected", OnAndroidPlayerConnected);

            // Auto-connect when no attempt was ever recorded, or when a past attempt reached a
            // connected event; a recorded attempt without success skips auto-connect on later
            // launches, leaving CheckConnection to connect on demand.
            if (!PlayerPrefs.HasKey(m_kGooglePlayLoginTryKey)
                || PlayerPrefs.HasKey(m_kGooglePlayLoginSuccessKey) )
            {
                PlayerPrefs.SetInt(m_kGooglePlayLoginTryKey, 1);
                UM_GameServiceManager.instance.Connect();
            }
        }

        public void OnAndroidPlayerConnected(CEvent e)
        {
            // Marked connected first, so SubmitScore below does not drop the upload.
            m_isConnected = true;

            // Only the first-ever connection uploads the stored best, and only if at least one
            // game was played.
            if (!PlayerPrefs.HasKey(m_kGooglePlayLoginSuccessKey))
            {
                PlayerPrefs.SetInt(m_kGooglePlayLoginSuccessKey, 1);

                if (0 < TMonoSingleton<UserManager>.Instance.GamePlayed)
                {
                    // Best time in seconds becomes milliseconds times 100, e.g. 0.25 s gives 250
                    // ms and a score of 25000.
                    TMonoSingleton<GameServiceManager>.Instance.SubmitScore("BestReactionTime",
                        (int)(Utility.SecondToMilliSecond(TMonoSingleton<UserManager>.Instance.BestTotalTime) * 100.0f));
                }
            }
        }

        public void CheckConnection()
        {
            // Connect is requested only while the flag is false; the Show methods call this and
            // then open the UI without waiting for the result.
            if (!m_isConnected)
            {
                UM_GameServiceManager.instance.Connect();
            }
        }

        public void IncrementAchievement(string id, float per)
        {
            // Calls made before a connection are dropped, not queued.
            if (!isConnected)
            {
                return;
            }

            UM_GameServiceManager.instance.IncrementAchievement(id, per);
        }

        public void IncrementAchievement(UM_Achievement achievement, float per)
        {
            if (!isConnected)
            {
                return;
            }

            UM_GameServiceManager.instance.IncrementAchievement(achievement, per);

        }

        public void SubmitScore(UM_Leaderboard leaderboard, int score)
        {
            if (!isConnected)
            {
                return;
            }

            UM_GameServiceManager.instance.SubmitScore(leaderboard, score);
        }

        public void SubmitScore(string id, int score)
        {
            if (!isConnected)
            {
                return;
            }

            UM_GameServiceManager.instance.SubmitScore(id, score);
        }

        public void ShowLeaderBoardUI(UM_Leaderboard leaderboard)
        {
            CheckConnection();
            UM_GameServiceManager.instance.ShowLeaderBoardUI(leaderboard);
        }

        public void ShowLeaderBoardsUI()
        {
            CheckConnection();
            UM_GameServiceManager.instance.ShowLeaderBoardsUI();
        }

        public void ShowAchivmentsUI()
        {
            CheckConnection();
            UM_GameServiceManager.instance.ShowAchievementsUI();
        }
    }
}
