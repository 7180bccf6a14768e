// Stand-in for the Ultimate Mobile game services (Google Play sign-in and leaderboards): connecting signs in at
// once, scores and achievements are kept as sent, and the UI calls show them on the player's screen printout.
using System.Collections.Generic;
using System.Linq;
using UnionAssets.FLE;
using UnityEngine;

public class UM_Leaderboard
{
    public string id;
}

public class UM_Achievement
{
    public string id;
}

public class UltimateMobileSettings
{
    public static UltimateMobileSettings Instance { get { return PlayerLoop.Service<UltimateMobileSettings>(); } }

    public List<UM_Leaderboard> Leaderboards = new List<UM_Leaderboard>();
}

public class GooglePlayConnection : EventDispatcher
{
    public static GooglePlayConnection instance { get { return PlayerLoop.Service<GooglePlayConnection>(); } }
}

public class UM_GameServiceManager : MonoBehaviour
{
    readonly Dictionary<string, int> m_scores = new Dictionary<string, int>();
    readonly Dictionary<string, float> m_achievements = new Dictionary<string, float>();

    public static UM_GameServiceManager instance { get { return PluginObject<UM_GameServiceManager>.instance; } }

    /// <summary>
    /// This stub signs in within the call and dispatches player_connected before returning, whereas
    /// the real service signs in asynchronously over the network.
    /// </summary>
    public void Connect()
    {
        PlayerLoop.Show("Game service: signed in");
        GooglePlayConnection.instance.dispatch("player_connected");
    }

    public void SubmitScore(string leaderboardId, int score) { m_scores[leaderboardId] = score; }
    public void SubmitScore(UM_Leaderboard leaderboard, int score) { SubmitScore(leaderboard.id, score); }

    public void IncrementAchievement(string achievementId, float percentage)
    {
        m_achievements.TryGetValue(achievementId, out float progress);
        m_achievements[achievementId] = System.Math.Min(100.0f, progress + percentage);
    }

    public void IncrementAchievement(UM_Achievement achievement, float percentage) { IncrementAchievement(achievement.id, percentage); }

    public void ShowLeaderBoardUI(UM_Leaderboard leaderboard)
    {
        PlayerLoop.Show("Leaderboard " + leaderboard.id + ": " + (m_scores.TryGetValue(leaderboard.id, out int score) ? score.ToString() : "no score"));
    }

    public void ShowLeaderBoardsUI()
    {
        PlayerLoop.Show("Leaderboards: " + (m_scores.Count == 0 ? "none" : string.Join(", ", m_scores.Select(kv => kv.Key + " " + kv.Value))));
    }

    public void ShowAchievementsUI()
    {
        PlayerLoop.Show("Achievements: " + (m_achievements.Count == 0 ? "none" : string.Join(", ", m_achievements.Select(kv => kv.Key + " " + kv.Value + "%"))));
    }
}

/// <summary>A plug-in's own object, made anew once the one before is destroyed.</summary>
public static class PluginObject<T> where T : MonoBehaviour
{
    static T s_instance;

    public static T instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject { name = typeof(T).Name }.AddComponent<T>();
            }
            return s_instance;
        }
    }
}
