// Stand-in for the native popups of the Ultimate Mobile plug-in: a message, a yes/no dialog and the rate-us popup,
// shown on the player's screen printout.
using UnionAssets.FLE;
using UnityEngine;

public enum MNDialogResult { YES, NO }

public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message)
    {
        PlayerLoop.Show("Message: " + title + ": " + message);
    }
}

/// <summary>Stays open until the player answers, then dispatches "complete" with the answer.</summary>
public class MobileNativeDialog : EventDispatcher
{
    public MobileNativeDialog(string title, string message)
    {
        PlayerLoop.Prompt("Dialog: " + title + ": " + message, yes => dispatch("complete", yes ? MNDialogResult.YES : MNDialogResult.NO));
    }
}

public class MobileNativeRateUs
{
    readonly string m_title;
    readonly string m_message;
    string m_appleId;
    string m_androidAppUrl;

    public MobileNativeRateUs(string title, string message)
    {
        m_title = title;
        m_message = message;
    }

    public void SetAppleId(string appleId) { m_appleId = appleId; }
    public void SetAndroidAppUrl(string url) { m_androidAppUrl = url; }

    public void Start()
    {
        string store = Application.platform == RuntimePlatform.Android ? m_androidAppUrl : m_appleId;
        PlayerLoop.Show("Rate us: " + m_title + ": " + m_message + " [" + store + "]");
    }
}
