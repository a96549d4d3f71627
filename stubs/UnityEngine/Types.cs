// Stand-in for the Unity engine (not Unity): vectors, colours, rects and the small static classes the
// scripts call (Time, Screen, Input, Application, PlayerPrefs, Debug, Random, Mathf, Physics).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    /// <summary>Carries only Euler angles.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles { get; set; }
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0}, {2:F0}, {3:F0})", x, y, width, height);
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase { Began, Moved, Ended }
    public enum KeyCode { None, Space, A, D, Escape, LeftArrow, RightArrow }
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum SystemLanguage { English, Chinese }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    /// <summary>A fixed frame time of 0.02 s.</summary>
    public static class Time
    {
        public static float deltaTime => 0.02f;
        /// <summary>
        /// Equals deltaTime here. In Unity it is a smoothed average of recent frame times.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float time;
    }

    /// <summary>The layout's portrait reference.</summary>
    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    /// <summary>Reads the one frame of input that the example or a test put into Engine.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.Keys.Contains(key);
        /// <summary>
        /// Reads the same one-frame list as GetKeyDown. In Unity, GetKey stays true for as long as
        /// the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => Engine.Keys.Contains(key);
        /// <summary>
        /// Counts keys only. Unity's anyKey also counts mouse buttons.
        /// </summary>
        public static bool anyKey => Engine.Keys.Count > 0;
        public static Touch[] touches => Engine.Touches;
        public static int touchCount => Engine.Touches.Length;
        /// <summary>
        /// Always 0, whatever the axis name. Unity returns the axis's current input value.
        /// </summary>
        public static float GetAxis(string axisName) => 0;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.Pending = name;
        public static void Quit() => Engine.Quit = true;
        /// <summary>
        /// Prints the URL instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static SystemLanguage systemLanguage => (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
        /// <summary>These machines have no internet: reachable only when WWW_ROOT holds the web as a folder.</summary>
        public static NetworkReachability internetReachability => Environment.GetEnvironmentVariable("WWW_ROOT") != null ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    /// <summary>In memory, for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out object value) ? (int)value : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out object value) ? (float)value : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>The upper bound is exclusive.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Collider collider;
    }

    /// <summary>No physics engine: a ray finds nothing (only unused code casts one).</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
