// The player: does the Unity host's part for the game's scripts and nothing more. It builds each scene from a
// table that holds just the objects the scripts look up, with their components and inspector values, starts
// LogoScene, then plays typed commands, one a line, and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument names the scene the splash goes on to, so a run can start at any
        // registered scene; with no argument it goes on to InitializeScene.
        SceneTable.Register(args.Length > 0 ? args[0] : "InitializeScene");
        Console.Write(Start());
        string line;
        // Stops when the player stops running or when standard input ends, since ReadLine gives
        // null at the end of input.
        while (PlayerLoop.Running && (line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped with no echo and no frame.
            if (line.Trim().Length > 0)
            {
                // Echoes the trimmed command ahead of its result, so the output reads as a
                // transcript.
                Console.WriteLine("> " + line.Trim());
                Console.Write(Run(line));
            }
        }
    }

    /// <summary>Loads the first scene and plays its first frame.</summary>
    public static string Start()
    {
        // The scene's objects must exist before the first frame runs, so loading comes first.
        PlayerLoop.LoadScene("LogoScene");
        PlayerLoop.Frame();
        return PlayerLoop.Printout();
    }

    /// <summary>Plays one command: tap NAME, tap, wait SECONDS, key escape, pause, answer yes|no.</summary>
    public static string Run(string command)
    {
        // Splitting into at most two parts keeps spaces inside the argument: "tap Bt Start" gives
        // the command tap and the argument "Bt Start".
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : null;
        // Cases are tried in order, so the guarded tap cases must stay above the plain one.
        switch (words[0])
        {
            // A bare tap goes to the fixed point (1, 1), not to a named object.
            case "tap" when argument == null:
                PlayerLoop.Tap(new Vector2(1.0f, 1.0f));
                break;
            // A name that GameObject.Find does not return is reported back without tapping or
            // printing the screen.
            case "tap" when GameObject.Find(argument) == null:
                return "no active object named " + argument + "\n";
            case "tap":
                PlayerLoop.Tap(argument);
                break;
            // The number is read with the invariant culture, so "wait 0.5" waits half a second,
            // while "wait 0,5" or a missing number falls to the default case.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                PlayerLoop.Wait(seconds);
                break;
            // Escape is the only key this command accepts.
            case "key" when argument == "escape":
                PlayerLoop.PressKey(KeyCode.Escape);
                break;
            case "pause":
                PlayerLoop.PauseApplication();
                break;
            // Only the exact words yes and no are taken; Answer returns false when no dialog is
            // waiting, and then only the notice is printed.
            case "answer" when argument == "yes" || argument == "no":
                if (!PlayerLoop.Answer(argument == "yes"))
                    return "no dialog is open\n";
                break;
            // Everything else, such as "key enter" or "answer maybe", lands here and plays
            // nothing.
            default:
                return "not understood (tap NAME, tap, wait SECONDS, key escape, pause, answer yes|no): " + command.Trim() + "\n";
        }
        // The screen is printed only after a command that was played.
        return PlayerLoop.Printout();
    }
}

/// <summary>The scenes and prefabs as the Unity project holds them.</summary>
public static class SceneTable
{
    /// <param name="splashNextScene">The scene the splash goes on to.</param>
    public static void Register(string splashNextScene)
    {
        // Each entry is a builder that runs when its scene loads, so every load makes fresh
        // objects; the splash target is captured here.
        PlayerLoop.Scenes["LogoScene"] = () => LogoScene(splashNextScene);
        PlayerLoop.Scenes["InitializeScene"] = () => Make("InitializeScene").AddComponent<InitializeScene>();
        PlayerLoop.Scenes["ReadyScene"] = ReadyScene;
        // The builder is given the Result prefab that TestScene makes and returns the test object,
        // which keeps a link to that prefab.
        PlayerLoop.Scenes["ColorChangeTestScene"] = () => TestScene("color", result =>
        {
            GameObject test = Test("ColorChangeTest");
            test.AddComponent<ColorChangeTest>().Result = result;
            // Green starts inactive under the test object.
            Sprite("Green", 0.0f, 0.0f, test.transform).SetActive(false);
            return test;
        });
        PlayerLoop.Scenes["VibrateTestScene"] = () => TestScene("vibrate", result =>
        {
            GameObject test = Test("VibrateTest");
            test.AddComponent<VibrateTest>().Result = result;
            return test;
        });
        PlayerLoop.Scenes["MoveTestScene"] = () => TestScene("move", result =>
        {
            GameObject test = Test("MoveTest");
            test.AddComponent<MoveTest>().Result = result;
            // Spider starts three units up with a Rigidbody2D, so it falls while awake.
            Sprite("Spider", 0.0f, 3.0f, test.transform).AddComponent<Rigidbody2D>();
            return test;
        });
        // Both scene names build the same objects.
        PlayerLoop.Scenes["FailedScene"] = ResultScene;
        PlayerLoop.Scenes["ResultScene"] = ResultScene;
        PlayerLoop.Scenes["ColorSetScene"] = () => Make("ColorSetScene").AddComponent<ColorSetScene>();
        PlayerLoop.Scenes["TestSetScene"] = () => Make("TestSetScene").AddComponent<TestSetScene>();
        PlayerLoop.Scenes["StartScene"] = () => Make("StartScene").AddComponent<StartScene>();
        // Each popup is registered under a path of the kind Resources.Load takes.
        PlayerLoop.Asset(() => Sprite("PausePopUp", 0.0f, 0.0f), "Prefabs/PausePopUp");
        PlayerLoop.Asset(() => Sprite("ExitPopUp", 0.0f, 0.0f), "Prefabs/ExitPopUp");
        // Adds the leaderboard to the settings, so a lookup of BestReactionTime finds it.
        UltimateMobileSettings.Instance.Leaderboards.Add(new UM_Leaderboard { id = "BestReactionTime" });
    }

    static void LogoScene(string splashNextScene)
    {
        // The logo scene creates the initializer and the managers alongside the splash.
        Initializer initializer = Make("Initializer").AddComponent<Initializer>();
        initializer.UseGoogleAdmob = initializer.UseGoogleAnalytics = initializer.UseGameService = true;
        initializer.UseChartBoost = initializer.UseNoAdPurchase = true;
        initializer.AndroidNoAdProductId = "noads";
        initializer.AndroidDonationProductId = "donation";
        // The test scenes run in TestType order: color change, vibrate, move.
        Make("TestManager").AddComponent<TestManager>().TestScenes = new[] { "ColorChangeTestScene", "VibrateTestScene", "MoveTestScene" };
        Make("UserManager").AddComponent<UserManager>();
        Make("ColorManager").AddComponent<ColorManager>();
        Make("InputManager").AddComponent<InputManager>();
        GameObject logo = Make("Logo", 0.5f, 0.5f);
        // The logo sits at the viewport centre, with a 320 by 568 pixel inset.
        logo.AddComponent<GUITexture>().pixelInset = new Rect(0.0f, 0.0f, 320.0f, 568.0f);
        logo.AddComponent<SceneSplash>().NextSceneName = splashNextScene;
    }

    static void ReadyScene()
    {
        Make("ReadyScene").AddComponent<ReadyScene>();
        Fade title = Sprite("Title", 0.0f, 4.0f).AddComponent<Fade>();
        title.StartDelay = 0.0f;
        title.StartAlpha = 0.0f;
        title.EndAlpha = 1.0f;
        GameObject start = Button("BtStart", 0.0f, 0.0f);
        // At scale 3, the start button's 1 by 1 collider covers 3 by 3 world units, so a tap
        // within 1.5 units of the origin on both axes hits it.
        start.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
        start.AddComponent<ColorSetter>();
        for (int i = 0; i < 3; ++i)
        {
            // Makes the children symbol00, symbol01 and symbol02, one unit above the button, each
            // with its own ColorSetter.
            Sprite("symbol0" + i, 0.0f, 1.0f, start.transform).AddComponent<ColorSetter>();
        }
        start.AddComponent<RotationTest>().ParticleCircle = PlayerLoop.Asset(() =>
        {
            GameObject particle = Sprite("ParticleCircle", 0.0f, 0.0f);
            particle.transform.localScale = new Vector3(0.25f, 0.25f, 1.0f);
            particle.AddComponent<ParticleCircle>();
            return particle;
        });
        Text("ButtonText", 0.5f, 0.5f);
        Text("Grade", 0.5f, 0.8f).AddComponent<ColorSetter>();
        Text("BestScore", 0.5f, 0.75f).AddComponent<ColorSetter>();
        GradeIcon();
        string[] buttons = { "BtLeaderBoard", "BtAchievement", "BtNoAds", "BtMoreGames", "BtDonation", "BtRestore" };
        for (int i = 0; i < buttons.Length; ++i)
        {
            // Lays the six buttons out in two rows of three: i % 3 picks x from -2, 0 and 2, and i
            // / 3 picks the row, so BtDonation (i = 4) sits at (0, -4.7); at unit size and 2
            // apart, they don't overlap.
            Button(buttons[i], -2.0f + 2.0f * (i % 3), -3.5f - 1.2f * (i / 3));
        }
    }

    static void TestScene(string test, Func<GameObject, GameObject> testPrefab)
    {
        Make("TestScene").AddComponent<TestScene>();
        Button("BtPause", 2.7f, 5.1f);
        // The Result prefab is built before the test prefab because the test prefab's builder
        // needs it.
        GameObject result = PlayerLoop.Asset(() =>
        {
            GameObject prefab = Make("Result");
            prefab.AddComponent<Result>();
            Text("ResultText", 0.5f, 0.6f, prefab.transform);
            Text("ReactionTime", 0.5f, 0.5f, prefab.transform);
            return prefab;
        });
        GameObject timer = Text("StartTimer", 0.5f, 0.6f);
        StartTimer startTimer = timer.AddComponent<StartTimer>();
        // For the color test this gives the key "test.color.explain.1".
        startTimer.ExplainString = "test." + test + ".explain.1";
        startTimer.CurrentTest = PlayerLoop.Asset(() => testPrefab(result));
        Text("Explain", 0.5f, 0.4f, timer.transform);
    }

    /// <summary>A test prefab's object: it takes every tap, and holds the explanation.</summary>
    static GameObject Test(string name)
    {
        GameObject test = Make(name);
        // Unlike a Button, the test object gets no collider.
        test.AddComponent<TouchAllObject>();
        Text("Explain", 0.5f, 0.4f, test.transform);
        return test;
    }

    static void ResultScene()
    {
        Make("ResultScene").AddComponent<ResultScene>();
        Button("BtRestart", 0.0f, -3.5f);
        // Each label gets a ColorSetter, as ReadyScene's Grade and BestScore do.
        foreach (string label in new[] { "ColorTime", "VibrateTime", "MoveTime", "Grade", "BestScore" })
        {
            Text(label, 0.5f, 0.8f).AddComponent<ColorSetter>();
        }
        GradeIcon();
    }

    static void GradeIcon()
    {
        GameObject icon = Make("GradeIcon", 0.0f, 2.5f);
        icon.AddComponent<SpriteRenderer>();
        // Makes one sprite per TestGrade name, in enum order, so the index (int)grade in SetIcon
        // picks the matching one; kVampire (1) gets the sprite named GradeIcon.kVampire.
        icon.AddComponent<GradeIcon>().GradeSprites =
            Enum.GetNames(typeof(TestGrade)).Select(grade => new Sprite { name = "GradeIcon." + grade }).ToArray();
    }

    static GameObject Make(string name, float x = 0.0f, float y = 0.0f, Transform parent = null)
    {
        // Every object the table builds starts here, at (x, y, 0) under the given parent, or at
        // the root when the parent is null.
        GameObject gameObject = new GameObject { name = name };
        gameObject.transform.position = new Vector3(x, y, 0.0f);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    /// <summary>A GUIText; its position is in viewport space, as Unity places GUI elements.</summary>
    static GameObject Text(string name, float x, float y, Transform parent = null)
    {
        GameObject text = Make(name, x, y, parent);
        // Every text gets font size 40 and a GUIFontSize.
        text.AddComponent<GUIText>().fontSize = 40;
        text.AddComponent<GUIFontSize>();
        return text;
    }

    /// <summary>A sprite with a blank placeholder image named after its object.</summary>
    static GameObject Sprite(string name, float x, float y, Transform parent = null)
    {
        GameObject sprite = Make(name, x, y, parent);
        sprite.AddComponent<SpriteRenderer>().sprite = new UnityEngine.Sprite { name = name };
        return sprite;
    }

    static GameObject Button(string name, float x, float y)
    {
        GameObject button = Sprite(name, x, y);
        // Collider2D's default 1 by 1 size at scale 1 makes the tap area a one-unit square around
        // the button's position.
        button.AddComponent<Collider2D>();
        button.AddComponent<TouchColliderObject>();
        return button;
    }
}
