// Stand-in for the Google Analytics plug-in: hits are shown on the player's screen printout instead of sent.
using UnityEngine;

public class GoogleAnalyticsClient
{
    public void SendEventHit(string category, string action, string label, int value)
    {
        PlayerLoop.Show("Analytics: " + category + " / " + action + " / " + label + " / " + value);
    }
}

public static class GoogleAnalytics
{
    public static GoogleAnalyticsClient Client { get { return PlayerLoop.Service<GoogleAnalyticsClient>(); } }

    public static void StartTracking() { PlayerLoop.Show("Analytics: tracking started"); }
}
