// Stand-in for Unity's runtime statics (Unity does not run here): Time, Input, Application, Screen,
// Debug, Resources and the attributes the game's scripts carry. Input and platform are set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => scale;
            set
            {
                if (value < 0 || value > 100) throw new ArgumentException("Time.timeScale is out of range (0..100)");
                scale = value;
            }
        }
        static float frameDelta;

        internal static void Reset()
        {
            scale = 1f; time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = realtimeSinceStartup = 0f;
            fixedDeltaTime = 0.02f; frameCount = 0;
        }
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            frameDelta = deltaTime = dt * scale;
            unscaledDeltaTime = dt;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
        internal static void BeginFixed() { fixedTime += fixedDeltaTime; deltaTime = fixedDeltaTime; }
        internal static void EndFixed() { deltaTime = frameDelta; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly bool[] mouseDown = new bool[3];
        internal static Touch[] touchList = new Touch[0];
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static DeviceOrientation deviceOrientation { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            Array.Clear(mouseDown, 0, 3);
            // A touch that began moves on to stationary; an ended one is gone the next frame.
            touchList = Array.FindAll(touchList, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
            for (int i = 0; i < touchList.Length; i++) if (touchList[i].phase == TouchPhase.Began) touchList[i].phase = TouchPhase.Stationary;
        }
        internal static void Reset()
        {
            EndFrame();
            touchList = new Touch[0]; deviceOrientation = DeviceOrientation.Unknown;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        static string persistentPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
        /// <summary>As on a device, the folder is there for the game to write in.</summary>
        public static string persistentDataPath { get => System.IO.Directory.CreateDirectory(persistentPath).FullName; internal set => persistentPath = value; }
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Quit only raises quitRequested and prints. Nothing here stops the loop or sends
        /// OnApplicationQuit, as a Unity player does.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Host.Print("[app] quit");
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public static class SleepTimeout { public const int SystemSetting = -2; }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Host.Print("Error: " + message, true); }
        /// <summary>
        /// The context object is ignored, as it is in LogError's overload. Unity uses it only to
        /// link the console message to that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Host.Print("Exception: " + e, true); }
        /// <summary>
        /// Break only counts the call and prints, and nothing pauses. Unity pauses the Editor here.
        /// </summary>
        public static void Break() { Host.breaks++; Host.Print("[debug] Break"); }
        /// <summary>
        /// DrawRay, like the Gizmos calls, draws nothing and ignores all its arguments. Unity draws
        /// these lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class GUILayout
    {
        /// <summary>Labels drawn in the current frame's OnGUI (there is no screen to draw on).</summary>
        public static readonly List<string> labels = new List<string>();
        static int labelFrame;
        public static void Label(string text)
        {
            if (labelFrame != Time.frameCount) { labels.Clear(); labelFrame = Time.frameCount; }
            labels.Add(text);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        /// <summary>
        /// Load finds only objects placed in registered under the exact path given. Unity loads
        /// assets from Resources folders.
        /// </summary>
        public static Object Load(string path) { return registered.TryGetValue(path, out var o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    /// <summary>
    /// These constructors drop their arguments. Unity's HeaderAttribute, TooltipAttribute and
    /// RangeAttribute keep them in the public fields header, tooltip, min and max.
    /// </summary>
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}
