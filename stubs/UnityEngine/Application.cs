// Stand-in for the Unity engine's application, input, resources and PlayerPrefs, fed and run by PlayerLoop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Starts at 60 in this stub, unlike Unity, where the default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; } = 60;
        public static string loadedLevelName { get; internal set; } = string.Empty;

        /// <summary>The phone the game ships for.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>The scene is switched at the end of the frame.</summary>
        public static void LoadLevel(string name) { PlayerLoop.s_levelToLoad = name; }

        /// <summary>The player ends at the end of the frame.</summary>
        public static void Quit() { PlayerLoop.s_quitRequested = true; }
    }

    public static class Resources
    {
        /// <summary>The prefab the player registered under this path, or null.</summary>
        public static Object Load(string path)
        {
            return PlayerLoop.s_resources.TryGetValue(path, out GameObject prefab) ? prefab : null;
        }
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> s_touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports whether the mouse button is held;
        /// input here comes only from touches and keys.
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetKey(KeyCode key) { return s_keysHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
    }

    /// <summary>The on-screen keyboard; the player types into the open one.</summary>
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard s_open;

        public string text { get; set; }
        public static bool visible { get { return s_open != null; } }

        public static TouchScreenKeyboard Open(string text)
        {
            s_open = new TouchScreenKeyboard { text = text };
            PlayerLoop.Show("Keyboard: " + text);
            return s_open;
        }
    }

    /// <summary>Kept in the file that UNITY_PLAYERPREFS names, so values last between runs.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "playerprefs.txt");
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(line => line.Split('\t')).ToDictionary(kv => kv[0], kv => kv[1])
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        /// <summary>Drops what is held in memory, so the next read comes from the file, as at a new launch.</summary>
        internal static void Reload() { s_values = null; }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            // Rewrites the whole file on every set, whereas Unity's PlayerPrefs writes to disk on
            // quit or on PlayerPrefs.Save.
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0.0f)
        {
            return Values.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }
    }
}
