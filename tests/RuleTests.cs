/*
 * Unit checks of single game rules, each run in a fresh engine world: grade thresholds and names,
 * language lookup, conversion helpers, binary serialization, weighted random choice, touch
 * dispatch order, and the timed behaviour of the fade, splash and particle components. The timed
 * checks advance the engine with PlayerLoop.Wait or PlayerLoop.Frame and then read component
 * state. Each such assertion therefore depends on the simulated time elapsed since its objects
 * were created.
 */
using System;
using System.Collections.Generic;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on: grades, strings, library helpers, touch dispatch and effects.</summary>
public class RuleTests : World
{
    [Fact]
    public void GradesHaveInclusiveBoundsAndNames()
    {
        // Boundaries are inclusive: 0.30 still maps to the fastest grade while 0.31 moves to the
        // next, and 1.30 versus 1.31 does the same at the slow end.
        Assert.Equal(TestGrade.kPondSkater, TestGradeUtility.GetGrade(0.30f));
        Assert.Equal(TestGrade.kVampire, TestGradeUtility.GetGrade(0.31f));
        Assert.Equal(TestGrade.kMankind, TestGradeUtility.GetGrade(0.90f));
        Assert.Equal(TestGrade.kAnteater, TestGradeUtility.GetGrade(1.30f));
        Assert.Equal(TestGrade.kPenguin, TestGradeUtility.GetGrade(1.31f));
        Assert.Equal("Presto Pond Skater", TestGradeUtility.GetGradeString(TestGrade.kPondSkater));
        // 1.0 lies between 0.90 and 1.30, so this name is reached through GetGrade rather than a
        // fixed enum value.
        Assert.Equal("Andante Armadillo", TestGradeUtility.GetGradeString(TestGradeUtility.GetGrade(1.0f)));
        Assert.Equal("Grave Galapagos Penguin", TestGradeUtility.GetGradeString(TestGrade.kPenguin));
        // An enum value outside the defined grades gives an empty name instead of throwing.
        Assert.Equal(string.Empty, TestGradeUtility.GetGradeString((TestGrade)99));
    }

    [Fact]
    public void LanguageGivesEnglishStringsOrInvalidKey()
    {
        // The manager is created through the singleton helper before any lookup.
        LanguageManager language = TMonoSingleton<LanguageManager>.Create();

        Assert.Equal("TAP\nTO START", language.GetString("bt.start"));
        Assert.Equal("Wait till your device vibrates.", language.GetString("test.vibrate.explain.2"));
        // Text that is not a key returns the fixed invalid marker rather than itself, even when it
        // reads like displayed text.
        Assert.Equal("Invalid String Key", language.GetString("When the white turns green,\ntap as quickly as you can."));
    }

    [Fact]
    public void UtilityTruncatesAndConverts()
    {
        // 12.349 with two places gives 12.34, not 12.35, so FloatString cuts digits instead of
        // rounding.
        Assert.Equal("12.34", Utility.FloatString(12.349f, 2));
        // 0.25 s becomes 250 ms, printed with two zero decimals.
        Assert.Equal("250.00", Utility.FloatString(Utility.SecondToMilliSecond(0.25f), 2));
        // A length running past the end is clipped: start 2 with length 5 on four characters
        // yields the last two.
        Assert.Equal("cd", Utility.SafeSubString("abcd", 2, 5));
        Assert.Equal("bc", Utility.SafeSubString("abcd", 1, 2));
        Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), Utility.ConvertFromUnixTimestamp(Utility.ConvertToUnixTimestamp(new DateTime(2026, 1, 2, 3, 4, 5))));
        // Bytes survive a Base64 round trip, including 255 at the top of the byte range.
        Assert.Equal(new byte[] { 1, 2, 255 }, Utility.Base64StringToBytes(Utility.BytesToBase64String(new byte[] { 1, 2, 255 })));
    }

    [Fact]
    public void BinaryUtilRoundTripsAndGivesDefaultOnBadBytes()
    {
        UserProperty property = new UserProperty { bestTotalTime = 0.75f, gamePlayed = 3 };

        UserProperty copy = BinaryUtil<UserProperty>.Deserialize(BinaryUtil<UserProperty>.Serialize(property));

        Assert.Equal(0.75f, copy.bestTotalTime);
        Assert.Equal(3, copy.gamePlayed);
        // Bytes that are not a valid serialization give null, and so does a null array.
        Assert.Null(BinaryUtil<UserProperty>.Deserialize(new byte[] { 1, 2, 3 }));
        Assert.Null(BinaryUtil<UserProperty>.Deserialize(null));
    }

    [Fact]
    public void RandomUtilFollowsTheWeights()
    {
        List<KeyValuePair<string, int>> weights = new List<KeyValuePair<string, int>>
        {
            new KeyValuePair<string, int>("never", 0), new KeyValuePair<string, int>("always", 5)
        };

        // The zero-weight entry can never be drawn, so the result is fixed despite the randomness.
        Assert.Equal("always", RandomUtil<string>.GenerateProbResult(weights));
        weights.RemoveAt(1);
        // Only a zero weight remains, so the total is 0, nothing is chosen and the call returns
        // null.
        Assert.Null(RandomUtil<string>.GenerateProbResult(weights));
    }

    [Fact]
    public void TouchGoesByPriorityAndStopsAtForcedObjects()
    {
        // The touch manager singleton must exist before callbacks are registered.
        TMonoSingleton<TouchManager>.Create();
        List<string> touched = new List<string>();
        GameObject button = new GameObject { name = "Button" };
        button.AddComponent<Collider2D>();
        TouchColliderObject buttonTouch = button.AddComponent<TouchColliderObject>();
        GameObject screen = new GameObject();
        screen.AddComponent<TouchAllObject>();
        // The button registers by name with priority 2 and the screen with the default priority.
        // The name with no matching object must never fire.
        TouchUtility.SetCallback("Button", (phase, pos) => touched.Add("button"), 2);
        TouchUtility.SetCallback(screen, (phase, pos) => touched.Add("screen"));
        TouchUtility.SetCallback("Missing", (phase, pos) => touched.Add("missing"));
        // One frame lets the new touch components register before the first tap.
        PlayerLoop.Frame();

        PlayerLoop.Tap("Button");
        PlayerLoop.Tap(new Vector2(1.0f, 1.0f));
        // While the button is forced, a tap on it stops there, and a tap elsewhere reaches only
        // the screen.
        Assert.Equal(new[] { "button", "screen" }, touched);

        buttonTouch.SetForce(false);
        PlayerLoop.Tap("Button");
        // Priority 3 now outranks the button's 2, so the screen answers first. Registering the
        // same object again replaces its callback, which is why plain "screen" does not appear
        // again.
        TouchUtility.SetCallback(screen, (phase, pos) => touched.Add("screen first"), 3);
        PlayerLoop.Tap("Button");
        // Destroying the screen and running a frame removes it from dispatch, so "screen first" is
        // not recorded afterwards.
        UnityEngine.Object.Destroy(screen);
        PlayerLoop.Frame();
        PlayerLoop.Tap("Button");
        button.SetActive(false);
        button.SetActive(true);
        PlayerLoop.Tap("Button");
        Assert.Equal(new[] { "button", "screen", "button", "screen", "screen first", "button", "button" }, touched);
    }

    [Fact]
    public void FadeHoldsThenMovesLinearly()
    {
        GameObject title = new GameObject();
        SpriteRenderer sprite = title.AddComponent<SpriteRenderer>();
        Fade fade = title.AddComponent<Fade>();
        // Alpha holds at 1 for the 0.5 s delay, then falls linearly. At 0.75 s it is 0.75, a
        // quarter lost in 0.25 s, or one unit per second.
        fade.StartDelay = 0.5f;

        PlayerLoop.Wait(0.4f);
        Assert.Equal(1.0f, sprite.color.a);
        PlayerLoop.Wait(0.35f);
        Assert.Equal(0.75f, sprite.color.a, 1);
        PlayerLoop.Wait(1.0f);
        // At 1.75 s the linear fall would be below zero, but alpha is held at 0.
        Assert.Equal(0.0f, sprite.color.a);
    }

    [Fact]
    public void SplashFitsTheScreenFadesOutAndLoadsTheNextScene()
    {
        // An empty setup action is enough to make the name "Next" loadable.
        PlayerLoop.Scenes["Next"] = () => { };
        GameObject logo = new GameObject();
        GUITexture texture = logo.AddComponent<GUITexture>();
        texture.pixelInset = new Rect(0.0f, 0.0f, 320.0f, 160.0f);
        logo.AddComponent<SceneSplash>().NextSceneName = "Next";
        GUIText label = logo.AddComponent<GUIText>();
        label.fontSize = 40;
        logo.AddComponent<GUIFontSize>();

        PlayerLoop.Wait(1.875f);
        // At 1.875 s the 320x160 inset has been doubled into a 640x320 rect centred on the origin,
        // and alpha is about half.
        Assert.Equal(new Rect(-320.0f, -160.0f, 640.0f, 320.0f), texture.pixelInset);
        Assert.Equal(0.5f, texture.color.a, 1);
        // GUIFontSize leaves a size of 40 unchanged here.
        Assert.Equal(40, label.fontSize);
        PlayerLoop.Wait(0.2f);
        // 0.2 s later the splash has loaded the scene named by NextSceneName.
        Assert.Equal("Next", Application.loadedLevelName);
    }

    [Fact]
    public void ParticleCircleAppearsAfterAFrameShrinksAndGoes()
    {
        GameObject particle = new GameObject();
        particle.transform.localScale = new Vector3(0.005f, 0.005f, 1.0f);
        SpriteRenderer sprite = particle.AddComponent<SpriteRenderer>();
        particle.AddComponent<ParticleCircle>();

        // The sprite stays hidden for the first frame and shows on the second, by which time the
        // scale has halved from 0.005 to 0.0025.
        PlayerLoop.Frame();
        Assert.False(sprite.enabled);
        PlayerLoop.Frame();
        Assert.True(sprite.enabled);
        Assert.Equal(0.0025f, particle.transform.localScale.x, 4);
        PlayerLoop.Wait(0.05f);
        // Within 0.05 s the object is destroyed; Unity's overloaded == makes a destroyed object
        // compare equal to null.
        Assert.True(particle == null);
    }
}
