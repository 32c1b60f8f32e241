// Stand-in for the Unity engine (UnityEngine core module): the player loop (StandInEngine), simulated time,
// Application, Debug, Screen, Input and the settings the stand-ins read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The settings the stand-ins read: environment variables by default; tests may set them directly.
    public static class StandInSettings
    {
        static string Env(string k, string d) { var v = Environment.GetEnvironmentVariable(k); return string.IsNullOrEmpty(v) ? d : v; }
        public static string SaveFolder = Env("GAME_SAVE_DIR", Path.Combine(Directory.GetCurrentDirectory(), "save"));
        public static string StreamingAssets = Env("GAME_STREAMING_ASSETS", Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
        public static string ResourcesFolder = Env("GAME_RESOURCES", Path.Combine(AppContext.BaseDirectory, "Resources"));
        public static bool Reachable = Env("GAME_REACHABLE", "1") != "0";
        public static SystemLanguage Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), Env("GAME_LANGUAGE", "English"));
        public static int ScreenWidth = int.Parse(Env("GAME_SCREEN", "1136x640").Split('x')[0]);
        public static int ScreenHeight = int.Parse(Env("GAME_SCREEN", "1136x640").Split('x')[1]);
        public static bool Quiet;
    }

    public static class StandInEngine
    {
        public const float FrameTime = 1f / 30f;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly HashSet<MonoBehaviour> s_Invokers = new HashSet<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<long> s_Overlaps = new HashSet<long>();
        public static bool QuitRequested;
        static bool s_Paused;
        public static readonly List<string> Errors = new List<string>();

        // Forgets the whole scene and the clock: tests boot the game anew in one process.
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray()) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
            s_Objects.Clear(); s_Coroutines.Clear(); s_Invokers.Clear(); s_DestroyQueue.Clear(); s_Overlaps.Clear();
            Errors.Clear(); QuitRequested = false; s_Paused = false; Collider2D.s_Enabled.Clear();
            Time.Reset();
            Input.s_Pending = false; Input.s_Down = false;
            PlayerPrefs.s_Data = null;
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }
        public static GameObject[] SceneObjects() { return s_Objects.ToArray(); }
        public static IEnumerable<GameObject> RootObjects() { return s_Objects.Where(g => g.transform.parent == null && !g.m_Destroyed); }

        static MethodInfo Find(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (var ty = t; ty != null && ty != typeof(Component); ty = ty.BaseType)
            {
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
                if (m != null) break;
            }
            s_Methods[key] = m;
            return m;
        }
        static bool Has(Component c, string name) { return Find(c.GetType(), name, 0) != null; }

        internal static object Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                var r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb && name != "Current") mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }
        internal static void SendMessageTo(MonoBehaviour mb, string name, object value)
        {
            if (Find(mb.GetType(), name, 1) != null && value != null) Call(mb, name, value);
            else if (Find(mb.GetType(), name, 0) != null) Call(mb, name);
        }

        // Life cycle -----------------------------------------------------------------------------------------
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.m_Destroyed) return;
            if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake"); }
            if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) CallEnable(b);
        }
        internal static void CallEnable(Behaviour b)
        {
            if (b.m_EnabledCalled) return;
            b.m_EnabledCalled = true;
            Call(b, "OnEnable");
        }
        internal static void CallDisable(Behaviour b)
        {
            if (!b.m_EnabledCalled) return;
            b.m_EnabledCalled = false;
            Call(b, "OnDisable");
        }
        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var t in go.transform.SelfAndDescendants().ToList())
            {
                var g = t.gameObject;
                if (active && !g.activeInHierarchy) continue;
                foreach (var c in g.m_Components.ToArray())
                {
                    if (active) Awaken(c);
                    else if (c is Behaviour b)
                    {
                        CallDisable(b);
                        if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants().ToList())
                {
                    foreach (var c in t.gameObject.m_Components.ToArray()) DestroyComponent(c);
                    t.gameObject.m_Destroyed = true;
                    s_Objects.Remove(t.gameObject);
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            }
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.m_Components.Remove(c); }
            else obj.m_Destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is Behaviour b)
            {
                CallDisable(b);
                if (b is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
                if (b.m_Awoken) Call(b, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        // Coroutines -----------------------------------------------------------------------------------------
        internal static void TrackInvokes(MonoBehaviour mb) { s_Invokers.Add(mb); }
        internal static void Step(Coroutine co)
        {
            if (!s_Coroutines.Contains(co)) s_Coroutines.Add(co);
            co.m_WaitUntil = -1; co.m_EndOfFrame = false; co.m_WaitFor = null; co.m_WaitOp = null;
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!moved) { co.m_Stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine)) { co.m_Stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                else if (y is WaitForEndOfFrame) co.m_EndOfFrame = true;
                else if (y is Coroutine other) co.m_WaitFor = other;
                else if (y is AsyncOperation op) co.m_WaitOp = op;
                co.m_ResumeFrame = Time.frameCount + 1;
                return;
            }
        }
        static void Finish(Coroutine co) { co.m_Done = true; co.m_Owner.m_Coroutines.Remove(co); s_Coroutines.Remove(co); }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) { s_Coroutines.Remove(co); continue; }
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Owner.StopCoroutine(co); s_Coroutines.Remove(co); continue; }
                if (co.m_EndOfFrame != endOfFrame) continue;
                if (!endOfFrame && co.m_ResumeFrame > Time.frameCount) continue;
                if (co.m_WaitUntil >= 0 && Time.time < co.m_WaitUntil - 1e-4f) continue;
                if (co.m_WaitFor != null && !co.m_WaitFor.m_Done) continue;
                if (co.m_WaitOp != null && !co.m_WaitOp.isDone) continue;
                Step(co);
            }
        }

        // The frame ---------------------------------------------------------------------------------------------
        static List<Behaviour> Live(string message)
        {
            var list = new List<Behaviour>();
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                    if (c is Behaviour b && b.m_Enabled && b.m_Awoken && !b.m_Destroyed && (message == null || Has(b, message))) list.Add(b);
            }
            return list;
        }

        // While the app is in the background (paused) no frame runs; only the real-time clock goes on.
        public static void Frame()
        {
            if (s_Paused) { Time.Background(FrameTime); return; }
            Time.Advance(FrameTime);
            Input.BeginFrame();
            foreach (var b in Live(null))
                if (!b.m_Started && !b.m_Destroyed && b.m_Enabled && b.gameObject.activeInHierarchy) { b.m_Started = true; Call(b, "Start"); }
            // Each frame here runs FixedUpdate exactly once, after the Start pass, at the fixed
            // 1/30 s frame step. Unity instead runs it on its own fixed timestep, which can be
            // zero or more times per frame.
            foreach (var b in Live("FixedUpdate")) if (b.m_Started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
            Physics2D.Step(s_Overlaps);
            foreach (var b in Live("Update")) if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) Call(b, "Update");
            RunCoroutines(false);
            foreach (var mb in s_Invokers.ToArray())
            {
                if (mb.m_Destroyed) { s_Invokers.Remove(mb); continue; }
                foreach (var inv in mb.m_Invokes.Where(p => p.Value <= Time.time + 1e-4f).ToList())
                {
                    mb.m_Invokes.Remove(inv);
                    Call(mb, inv.Key);
                }
            }
            foreach (var b in Live("LateUpdate")) if (b.m_Started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in s_DestroyQueue.Where(p => p.Value <= Time.time + 1e-4f).ToList())
            {
                s_DestroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void ApplicationPause(bool paused)
        {
            s_Paused = paused;
            foreach (var go in s_Objects.ToArray())
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && Find(mb.GetType(), "OnApplicationPause", 1) != null) Call(mb, "OnApplicationPause", paused);
        }

        internal static void Trigger(Collider2D a, Collider2D b, bool enter)
        {
            string msg = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            foreach (var c in a.gameObject.m_Components.ToArray()) if (c is MonoBehaviour mb && !mb.m_Destroyed) { if (Find(mb.GetType(), msg, 1) != null) Call(mb, msg, b); }
            foreach (var c in b.gameObject.m_Components.ToArray()) if (c is MonoBehaviour mb && !mb.m_Destroyed) { if (Find(mb.GetType(), msg, 1) != null) Call(mb, msg, a); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
        internal static void Advance(float dt)
        {
            frameCount++;
            // The real-time clock grows by the simulated frame step rather than by wall-clock time
            // as in Unity, so every frame counts as 1/30 s however long it takes to run.
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Background(float dt) { realtimeSinceStartup += dt; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
    public enum ThreadPriority { High = 4 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string c, string s, LogType t) { var h = logMessageReceived; if (h != null) h(c, s, t); }
        // The build SDK_Init configures is the Android one.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(StandInSettings.SaveFolder); return StandInSettings.SaveFolder; } }
        public static string streamingAssetsPath { get { return StandInSettings.StreamingAssets; } }
        public static NetworkReachability internetReachability { get { return StandInSettings.Reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }
        public static SystemLanguage systemLanguage { get { return StandInSettings.Language; } }
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// This stub only logs the address, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
        /// <summary>
        /// Here quitting only logs and sets QuitRequested, which makes Run stop before the next
        /// frame. Unity shuts the player down instead.
        /// </summary>
        public static void Quit() { Debug.Log("[Application.Quit]"); StandInEngine.QuitRequested = true; }
    }

    public static class Debug
    {
        static void Write(string text, string stack, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) StandInEngine.Errors.Add(text);
            if (!StandInSettings.Quiet)
                Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? "\n" + stack : ""));
            Application.RaiseLog(text, stack, type);
        }
        /// <summary>
        /// A null message becomes an empty string here, while Unity logs the text Null.
        /// </summary>
        public static void Log(object message) { Write(message + "", "", LogType.Log); }
        public static void LogWarning(object message) { Write(message + "", "", LogType.Warning); }
        public static void LogError(object message) { Write(message + "", "", LogType.Error); }
        public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
    }

    public static class Screen
    {
        public static int width { get { return StandInSettings.ScreenWidth; } }
        public static int height { get { return StandInSettings.ScreenHeight; } }
        /// <summary>
        /// This stub always gives 160, while Unity reports the device's dpi, or 0 when it cannot
        /// tell.
        /// </summary>
        public static float dpi { get { return 160f; } }
    }

    // The touch the start program gives: a press at a screen point, seen by the next frame.
    public static class Input
    {
        internal static bool s_Pending, s_Down;
        static Vector3 s_Position;
        public static void Touch(Vector2 screenPoint) { s_Position = screenPoint; s_Pending = true; }
        internal static void BeginFrame() { s_Down = s_Pending; s_Pending = false; }
        public static Vector3 mousePosition { get { return s_Position; } }
        /// <summary>
        /// Only button 0 is ever reported down, and only for the frame right after Input.Touch. Any
        /// other button gives false, whereas Unity reads the real mouse.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
    }
}
