// Stand-in for Unity's engine (UnityEngine): Time (simulated, 1/30 s a frame), Debug (standard output), Input/KeyCode,
// the attributes src/ uses, and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaled, s_levelLoad;
        internal static int s_frame;
        static float s_scale = 1f;
        public static float timeScale { get { return s_scale; } set { s_scale = Math.Max(0f, value); } }
        internal static bool s_inFixed;
        /// <summary>
        /// The same every frame here: EngineHost.FrameSeconds times timeScale, or fixedDeltaTime
        /// inside a fixed step. In Unity it is the measured length of the last frame, so it varies.
        /// </summary>
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : EngineHost.FrameSeconds * s_scale; } }
        /// <summary>
        /// Just deltaTime here, while Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return EngineHost.FrameSeconds; } }
        public static float time { get { return (float)s_time; } }
        public static float unscaledTime { get { return (float)s_unscaled; } }
        /// <summary>
        /// Follows simulated unscaled time instead of the wall clock as in Unity, so it stands
        /// still between simulated frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_unscaled; } }
        public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoad); } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return s_frame; } }

        internal static void Advance()
        {
            s_frame++;
            s_time += EngineHost.FrameSeconds * s_scale;
            s_unscaled += EngineHost.FrameSeconds;
        }
        internal static void ResetTime() { s_time = s_unscaled = s_levelLoad = 0; s_frame = 0; s_scale = 1f; fixedDeltaTime = 0.02f; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        static void Write(string prefix, object message)
        {
            Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context object is ignored in these overloads; Unity uses it to highlight that object
        /// when the message is selected in the Console.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception e)
        {
            // the game's frames only: cut where the engine's reflection call begins
            string st = e.StackTrace ?? "";
            int cut = st.IndexOf("   at InvokeStub_", StringComparison.Ordinal);
            if (cut < 0) cut = st.IndexOf("   at System.Reflection.", StringComparison.Ordinal);
            if (cut < 0) cut = st.IndexOf("   at UnityEngine.Coroutines.", StringComparison.Ordinal);
            if (cut > 0) st = st.Substring(0, cut).TrimEnd();
            Write("Exception: ", e.GetType().FullName + ": " + e.Message + "\n" + st);
        }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void Assert(bool condition) { if (!condition) Write("Error: ", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Error: ", "Assertion failed: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    // Keys come from the host (EngineHost.PressKey): a pressed key is down, held and up during the next frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();
        internal static void Press(KeyCode k) { queued.Add(k); }
        internal static void BeginFrame() { current.Clear(); current.UnionWith(queued); queued.Clear(); }
        internal static void Clear() { queued.Clear(); current.Clear(); }
        public static bool GetKeyUp(KeyCode k) { return current.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return current.Contains(k); }
        public static bool GetKey(KeyCode k) { return current.Contains(k); }
        public static bool GetMouseButton(int button) { return current.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return current.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return current.Contains(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
        public static bool anyKeyDown { get { return current.Count > 0; } }
        public static bool multiTouchEnabled { get; set; }
    }

    // Layers: Unity's built-in names, then each new name gets the next free user layer (8...) on first use.
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        /// <summary>
        /// Here an unknown name is given a new layer: 8 first, then 9 and on, while fewer than 32
        /// layers are in use. Unity's NameToLayer returns -1 for it, so GetMask here also sets bits
        /// for names Unity would skip.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    // JSON of the public (and [SerializeField]) fields, as Unity's JsonUtility reads and writes it.
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields reads and writes public fields and public properties
        /// but no private fields, so [SerializeField] private fields are left out. Unity's
        /// JsonUtility writes those fields and no properties.
        /// </summary>
        static readonly System.Text.Json.JsonSerializerOptions opts = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json, opts); }
        public static object FromJson(string json, Type type) { return System.Text.Json.JsonSerializer.Deserialize(json, type, opts); }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), new System.Text.Json.JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
        public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;
        public string name { get { return m_name; } }
        public int buildIndex { get { return Engine.sceneOrder.IndexOf(m_name); } }
        public bool isLoaded { get { return m_name == Engine.activeScene; } }
        public bool IsValid() { return !string.IsNullOrEmpty(m_name); }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    // A load happens at the end of the current frame: what is not DontDestroyOnLoad goes, the registered builder runs.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, null); }
        /// <summary>
        /// The mode is ignored, so an Additive load replaces the scene as Single does, unlike
        /// Unity, which keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestLoad(sceneName, null); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(Engine.sceneOrder[sceneBuildIndex]); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(sceneName, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }
        public static Scene GetActiveScene() { return new Scene { m_name = Engine.activeScene }; }
        public static int sceneCount { get { return 1; } }
    }
}
