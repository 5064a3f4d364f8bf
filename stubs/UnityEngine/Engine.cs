// Stand-in for UnityEngine's static services: Time, PlayerPrefs (in memory), Debug (prints a
// line), Application (records OpenURL and Quit), Input (values the host sets), Screen, Gizmos
// (records what is drawn), AudioListener, the yield instructions and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = 0; frameCount = 0; timeScale = 1; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the run and Save does nothing, while Unity keeps
        /// PlayerPrefs on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing here; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static string version = "1.0";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static readonly List<string> openedURLs = new List<string>();
        public static int quitCalls;
        public static void OpenURL(string url) => openedURLs.Add(url);
        /// <summary>
        /// Only counts the call; Unity closes the player.
        /// </summary>
        public static void Quit() => quitCalls++;
        internal static void Reset() { openedURLs.Clear(); quitCalls = 0; platform = RuntimePlatform.Android; }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size unless the host sets it; Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public enum KeyCode { None, Space, Escape, P, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input as the host sets it. Keys pressed or released last for one frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        public static readonly bool[] mouseButtons = new bool[3];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => pressed.Contains(k);
        public static bool GetKeyUp(KeyCode k) => released.Contains(k);
        public static bool GetMouseButton(int button) => mouseButtons[button];
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// Gives the same value as GetAxis, while in Unity the raw value skips input smoothing.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        internal static void EndFrame() { pressed.Clear(); released.Clear(); }
        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); released.Clear(); axes.Clear(); touches.Clear();
            Array.Clear(mouseButtons, 0, 3);
            mousePosition = acceleration = Vector3.zero;
        }
    }

    /// <summary>Records each shape drawn, with the colour set at the time.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static readonly List<(string shape, Vector3 a, Vector3 b, Color color)> drawn = new List<(string, Vector3, Vector3, Color)>();
        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(("line", from, to, color));
        public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add(("sphere", center, new Vector3(radius, radius, radius), color));
        public static void DrawCube(Vector3 center, Vector3 size) => drawn.Add(("cube", center, size, color));
        internal static void Reset() { drawn.Clear(); color = Color.white; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A scene load: progress stops at exactly 0.9 while activation is held back.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation = true;
        internal bool loads;
        internal bool Step()
        {
            if (!loads) return true;
            // Progress climbs in fixed steps of 0.3 a frame (0.3, 0.6, 0.9), not with real loading
            // work as in Unity.
            if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return false; }
            return allowSceneActivation;
        }
        internal void Finish() { progress = 1f; isDone = true; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
