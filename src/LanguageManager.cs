/*
 * Builds string tables for each language and returns a string by key, falling back to English.
 * Initialize fills the English table first and then, for the language picked in the switch, one
 * more table, so GetString needs Initialize to have run, since m_dict is created there. Every
 * table uses the same keys, which lets a missing key in one language be found in English.
 */
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public class LanguageManager : PelbeLor.Library.Unity.TMonoSingleton<LanguageManager>
{
    // 기본 언어.
    private const SystemLanguage m_defaultLanguage = SystemLanguage.English;

    // 언어 관리 딕션너리.
    private Dictionary<SystemLanguage, Dictionary<string, string>> m_dict;

    // 사용중인 언어.
    private SystemLanguage m_language = SystemLanguage.English;

    public LanguageManager()
    {
    }

    #region Function

    /// <summary>
    /// 초기화.
    /// </summary>
    public override void Initialize()
    {
        // 언어 관련 딕션너리 엔트리 초기화.
        m_dict = new Dictionary<SystemLanguage, Dictionary<string, string>>();

        // 영어 : 기본 언어.
        m_dict.Add(SystemLanguage.English, new Dictionary<string, string>());
        // Dictionary.Add throws on a duplicate key, so each key may be added only once per table;
        // "\n" in a value breaks the text onto a new line.
        m_dict[SystemLanguage.English].Add("bt.start", "TAP\nTO START");       

        // 테스트
        m_dict[SystemLanguage.English].Add("test.color.explain.1", "Tap the screen as fast as you can\nwhen the screen turns yellow.");
        // The ".2" keys are the ones the color, vibrate and move test objects show while the
        // player waits for the cue.
        m_dict[SystemLanguage.English].Add("test.color.explain.2", "Wait till the screen turns yellow.");

        m_dict[SystemLanguage.English].Add("test.vibrate.explain.1", "Tap the screen as fast as you can\nwhen your device vibrates.");
        m_dict[SystemLanguage.English].Add("test.vibrate.explain.2", "Wait till your device vibrates.");

        m_dict[SystemLanguage.English].Add("test.move.explain.1", "Tap the screen as fast as you can\nwhen the spider falls.");
        m_dict[SystemLanguage.English].Add("test.move.explain.2", "Wait till the spider falls.");

        // 사용할 언어를 설정하고 딕션너리를 초기화한다.
        m_language = SystemLanguage.English;
        // English was added above regardless of this switch, so the fallback table exists
        // whichever case runs.
        switch(m_language)
        {
            case SystemLanguage.Chinese:
                // Shows a native message box with fixed text when this branch is entered.
                new MobileNativeMessage("test", "china");
                // 중국.
                m_dict.Add(SystemLanguage.Chinese, new Dictionary<string, string>());

                // Reads the default java.util.Locale through the Android bridge, so this branch
                // relies on the Android Java runtime.
                var actClass = new AndroidJavaClass("java.util.Locale");
                var defLocale = actClass.CallStatic<AndroidJavaObject>("getDefault");
                // Joins language and country with "_": for example language "zh" and country "TW"
                // give "zh_TW".
                string lang = defLocale.Call<string>("getLanguage") + "_" + defLocale.Call<string>("getCountry");

                // Shows the joined locale string in a second native message box.
                new MobileNativeMessage("test", lang);
            
                // The traditional table is chosen only when the language and country give exactly
                // "zh_TW"; any other value gets simplified.
                if(lang == "zh_TW")
                {
                    // 번체.
                    m_dict[SystemLanguage.Chinese].Add("bt.start", "開始");
                    // 테스트
                    m_dict[SystemLanguage.Chinese].Add("test.color.explain.1", "點擊屏幕一樣快，\n你可以在屏幕變為黃色。");
                    // In this table and in the Korean and Japanese ones, the ".2" text is the same
                    // as the ".1" text.
                    m_dict[SystemLanguage.Chinese].Add("test.color.explain.2", "點擊屏幕一樣快，\n你可以在屏幕變為黃色。");

                    m_dict[SystemLanguage.Chinese].Add("test.vibrate.explain.1", "點擊屏幕一樣快，\n你可以在你的設備將振動。");
                    m_dict[SystemLanguage.Chinese].Add("test.vibrate.explain.2", "點擊屏幕一樣快，\n你可以在你的設備將振動。");

                    m_dict[SystemLanguage.Chinese].Add("test.move.explain.1", "點擊屏幕一樣快，\n你可以當蜘蛛下降。");
                    m_dict[SystemLanguage.Chinese].Add("test.move.explain.2", "點擊屏幕一樣快，\n你可以當蜘蛛下降。");
                }
                else
                {
                    // 간체
                    m_dict[SystemLanguage.Chinese].Add("bt.start", "开始");
                    // 테스트
                    m_dict[SystemLanguage.Chinese].Add("test.color.explain.1", "点击屏幕一样快，\n你可以在屏幕变为黄色。");
                    m_dict[SystemLanguage.Chinese].Add("test.color.explain.2", "点击屏幕一样快，\n你可以在屏幕变为黄色。");

                    m_dict[SystemLanguage.Chinese].Add("test.vibrate.explain.1", "点击屏幕一样快，\n你可以在你的设备将振动。");
                    m_dict[SystemLanguage.Chinese].Add("test.vibrate.explain.2", "点击屏幕一样快，\n你可以在你的设备将振动。");

                    m_dict[SystemLanguage.Chinese].Add("test.move.explain.1", "点击屏幕一样快，\n你可以当蜘蛛下降。");
                    m_dict[SystemLanguage.Chinese].Add("test.move.explain.2", "点击屏幕一样快，\n你可以当蜘蛛下降。");
                }               
                break;
            // Korean and Japanese make no platform call and fill a single table directly.
            case SystemLanguage.Korean:
                // 한글.
                m_dict.Add(SystemLanguage.Korean, new Dictionary<string, string>());
                // 버튼
                m_dict[SystemLanguage.Korean].Add("bt.start", "시작");
                // 테스트
                m_dict[SystemLanguage.Korean].Add("test.color.explain.1", "화면이 노란색으로 변하면\n최대한 빠르게 화면을 터치하세요.");
                m_dict[SystemLanguage.Korean].Add("test.color.explain.2", "화면이 노란색으로 변하면\n최대한 빠르게 화면을 터치하세요.");

                m_dict[SystemLanguage.Korean].Add("test.vibrate.explain.1", "기기가 진동하면 최대한\n빠르게 화면을 터치하세요.");
                m_dict[SystemLanguage.Korean].Add("test.vibrate.explain.2", "기기가 진동하면 최대한\n빠르게 화면을 터치하세요.");

                m_dict[SystemLanguage.Korean].Add("test.move.explain.1", "거미가 떨어지면 최대한 빠르게\n화면을 터치하세요.");
                m_dict[SystemLanguage.Korean].Add("test.move.explain.2", "거미가 떨어지면 최대한 빠르게\n화면을 터치하세요.");
                break;
            case SystemLanguage.Japanese:
                // 일본어.
                m_dict.Add(SystemLanguage.Japanese, new Dictionary<string, string>());
                // 버튼.
                m_dict[SystemLanguage.Japanese].Add("bt.start", "スタート");
                // 테스트.
                m_dict[SystemLanguage.Japanese].Add("test.color.explain.1", "画面が黄色に変わったら、\nできるだけすぐに画面をタッチしてください。");
                m_dict[SystemLanguage.Japanese].Add("test.color.explain.2", "画面が黄色に変わったら、\nできるだけすぐに画面をタッチしてください。");

                m_dict[SystemLanguage.Japanese].Add("test.vibrate.explain.1", "機器が振動すると、\n可能な限り迅速に画面をタッチしてください。");
                m_dict[SystemLanguage.Japanese].Add("test.vibrate.explain.2", "機器が振動すると、\n可能な限り迅速に画面をタッチしてください。");

                m_dict[SystemLanguage.Japanese].Add("test.move.explain.1", "クモが低下する可能な限り迅速に画面をタッチしてください。");
                m_dict[SystemLanguage.Japanese].Add("test.move.explain.2", "クモが低下する可能な限り迅速に画面をタッチしてください。");
                break;
        }
    }

    /// <summary>
    /// 주어진 키에 맞는 문자열을 반환한다.
    /// </summary>
    /// <param name="key">문자열을 요청하는 키</param>
    /// <returns>해당 언어와 일치하는 문자열.</returns>
    public string GetString(string key)
    {
        // Lookup order is the current language, then English, then a marker string; for example,
        // with Korean current and a key present only in English, the English text is returned.
        if (!m_dict[m_language].ContainsKey(key))
        {
            // When the current language is already English there is no second table to try, so the
            // marker is returned at once.
            if(m_language != m_defaultLanguage)
            {
                if (!m_dict[m_defaultLanguage].ContainsKey(key))
                {
                    // A key missing everywhere yields this visible marker instead of an exception,
                    // so a misspelt key shows up on screen as this text.
                    return "Invalid String Key";
                }
                return m_dict[m_defaultLanguage][key];
            }
            return "Invalid String Key";

        }
        return m_dict[m_language][key];
    }
    #endregion /* Function */
}
