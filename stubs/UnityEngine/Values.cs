// Stand-in for the Unity engine: value types, enums and small static helpers the scripts call.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0.0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1.0f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static readonly Color white = new Color(1.0f, 1.0f, 1.0f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return System.Math.Abs(value); }
    }

    public static class Random
    {
        internal static System.Random s_random = new System.Random();

        /// <summary>A float between min and max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)(s_random.Next() / (double)(int.MaxValue - 1)) * (max - min);
        }

        /// <summary>An int from min up to but not including max; min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1.0f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public static class Debug
    {
        /// <summary>The player log goes to standard error, apart from the screen printout.</summary>
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
    }

    public static class Handheld
    {
        public static void Vibrate() { PlayerLoop.Show("Vibrate"); }
    }

    public enum TouchPhase { Began }
    public enum KeyCode { Escape = 27 }
    public enum TextAnchor { MiddleCenter = 4, LowerCenter = 7 }
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, WP8Player = 20 }
    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23 }

    /// <summary>Java classes exist only on an Android device; the code calls them on a branch it never takes.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) { throw new System.NotSupportedException("No Java VM here: " + className); }
        public T Call<T>(string methodName, params object[] args) { throw new System.NotSupportedException(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw new System.NotSupportedException(methodName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
