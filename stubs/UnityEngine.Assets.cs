// Stand-in for the Unity engine (UnityEngine core, audio, animation, physics 2D and IMGUI modules): assets and
// their loading (AssetBundle, Resources, TextAsset, Sprite, AudioClip, Material), PlayerPrefs, JsonUtility,
// Animation with clip events, 2D trigger colliders, Camera, Canvas, CanvasGroup, audio and the IMGUI calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public sealed class Sprite : Object
    {
        /// <summary>
        /// Always a 100 by 100 rect at the origin in this stub, whatever the sprite, whereas Unity
        /// gives the sprite's own area in its texture.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, 100, 100); } }
        public Rect textureRect { get { return rect; } }
    }
    /// <summary>
    /// Every clip lasts one second here, whereas Unity reports the clip's real length in seconds.
    /// </summary>
    public sealed class AudioClip : Object { public float length { get { return 1f; } } }
    public class Font : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        public Material() { }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0; }
        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
    }

    // Missing art: an asset of the asked type, blank, named after the request.
    internal static class Blank
    {
        public static Object Make(Type t, string name)
        {
            Object o = t == typeof(Sprite) ? new Sprite() : t == typeof(AudioClip) ? new AudioClip() : t == typeof(Material) ? new Material()
                : t == typeof(Font) ? new Font() : typeof(Texture).IsAssignableFrom(t) ? (Object)new Texture2D() : null;
            if (o != null) o.name = name;
            return o;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame = Time.frameCount + 1;
        public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
    }
    public class AssetBundleCreateRequest : AsyncOperation { internal AssetBundle m_Bundle; public AssetBundle assetBundle { get { return isDone ? m_Bundle : null; } } }
    public class AssetBundleRequest : AsyncOperation { internal Object m_Asset; public Object asset { get { return isDone ? m_Asset : null; } } }
    public class AssetBundleManifest : Object { }

    // A bundle is a folder of that name; its assets are the files in it (TextAsset: the file of that name,
    // GameObject: a prefab description <name>.json or the MonoBehaviour type of that name).
    public class AssetBundle : Object
    {
        readonly string m_Path;
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        AssetBundle(string path) { m_Path = path; name = Path.GetFileName(path); }

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path) || File.Exists(path)) return new AssetBundle(path);
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }
        /// <summary>
        /// The bundle is opened at once here, and the request only holds it back until the next
        /// frame, whereas Unity loads it in the background.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) }; }
        // A bundle built by Unity 5 or later has no main asset.
        public Object mainAsset { get { return null; } }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            Object o;
            string key = type.Name + "/" + name;
            if (m_Loaded.TryGetValue(key, out o)) return o;
            o = AssetFiles.Load(Directory.Exists(m_Path) ? m_Path : null, name, type);
            m_Loaded[key] = o;
            return o;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { m_Asset = LoadAsset(name, typeof(T)) }; }
    }

    internal static class AssetFiles
    {
        internal static string FindFile(string folder, string name)
        {
            if (folder == null) return null;
            foreach (var ext in new[] { ".json", ".txt", ".bytes", "" })
            {
                var p = Path.Combine(folder, name + ext);
                if (File.Exists(p)) return p;
            }
            return null;
        }
        public static Object Load(string folder, string name, Type type)
        {
            if (type == typeof(TextAsset))
            {
                var f = FindFile(folder, name);
                return f == null ? null : new TextAsset(File.ReadAllText(f)) { name = name };
            }
            if (type == typeof(GameObject)) return Prefabs.Load(folder, name);
            // Sprites, audio clips, materials, fonts and textures come back as blank assets for
            // any name, even one with no file, whereas Unity gives null for an asset that is not
            // there.
            return Blank.Make(type, name);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (s_Loaded.TryGetValue(type.Name + "/" + path, out o)) return o;
            string folder = Path.Combine(StandInSettings.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            o = AssetFiles.Load(Directory.Exists(folder) ? folder : null, Path.GetFileName(path), type);
            return s_Loaded[type.Name + "/" + path] = o;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_Data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs"); } }
        static Dictionary<string, string> Data
        {
            get
            {
                if (s_Data == null)
                    s_Data = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return s_Data;
            }
        }
        public static string GetString(string key, string defaultValue = "") { string v; return Data.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Each SetString writes the whole file at once, whereas Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data)); }
    }

    // Unity's serializer rules handed on to Newtonsoft.Json: public and [SerializeField] fields of [Serializable]
    // types, arrays and List<T>, no dictionaries, no properties; strings, arrays and nested classes never null.
    public static class JsonUtility
    {
        internal static bool IsSerializableField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }
        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType()) && !t.GetElementType().IsArray;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.GetCustomAttribute<SerializableAttribute>() != null && t.Namespace != "System" || t.Namespace == "UnityEngine" && t.IsValueType;
        }
        internal static object DefaultFor(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(t)) return null;
            if (t.IsClass) return New(t);
            return null;
        }
        // As Unity's serializer makes objects: through the parameterless constructor, or without any.
        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        class NeverNull : IValueProvider
        {
            readonly IValueProvider m_Inner; readonly Type m_Type;
            public NeverNull(IValueProvider inner, Type type) { m_Inner = inner; m_Type = type; }
            public object GetValue(object target) { return m_Inner.GetValue(target) ?? DefaultFor(m_Type); }
            public void SetValue(object target, object value) { m_Inner.SetValue(target, value ?? DefaultFor(m_Type)); }
        }

        class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsSerializableField));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                var ft = ((FieldInfo)member).FieldType;
                // UnityEngine.Object references are left out of the JSON entirely, whereas Unity's
                // JsonUtility writes them as instance IDs.
                if (typeof(Object).IsAssignableFrom(ft)) { p.Ignored = true; return p; }
                p.ValueProvider = new NeverNull(p.ValueProvider, ft);
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    c.OnDeserializedCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                    c.OnSerializingCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                }
                if (!objectType.IsAbstract) { c.DefaultCreator = () => New(objectType); c.DefaultCreatorNonPublic = false; }
                return c;
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var t = json.TrimStart();
            if (!t.StartsWith("{")) throw new ArgumentException("JSON parse error: Invalid value.");
            return JsonConvert.DeserializeObject(json, type, s_Settings);
        }
    }

    // Animation: plays the clip described with the object and sends each clip event to the object's
    // components by name, as Unity does.
    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
    }
    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop;
        public AnimationEvent[] events = new AnimationEvent[0];
    }
    public sealed class AnimationState
    {
        internal AnimationClip m_Clip;
        internal bool m_Playing;
        public float speed = 1f;
        public float time;
        public float length { get { return m_Clip.length; } }
    }
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically = true;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        AnimationState State(AnimationClip c)
        {
            AnimationState s;
            if (!m_States.TryGetValue(c.name, out s)) m_States[c.name] = s = new AnimationState { m_Clip = c };
            return s;
        }
        IEnumerable<AnimationClip> All() { return (clip != null ? new[] { clip } : new AnimationClip[0]).Concat(clips.Where(c => c != null)); }
        public AnimationState this[string name] { get { var c = All().FirstOrDefault(x => x.name == name); return c == null ? null : State(c); } }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) return false;
            foreach (var o in m_States.Values) if (o != s) o.m_Playing = false;
            if (s.m_Playing) return true;   // as Unity: a clip already playing is not rewound
            s.time = 0; s.m_Playing = true;
            Fire(s, -1f, 0f);
            return true;
        }
        public void Stop() { foreach (var s in m_States.Values) s.m_Playing = false; }
        void OnEnable() { if (playAutomatically && clip != null) Play(); }
        void OnDisable() { Stop(); }
        void Update()
        {
            foreach (var s in m_States.Values.Where(x => x.m_Playing).ToList())
            {
                float from = s.time;
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length && s.m_Clip.loop)
                {
                    Fire(s, from, s.length + 1e-4f);
                    s.time -= s.length; from = -1f;
                }
                Fire(s, from, s.time);
                if (s.time >= s.length && !s.m_Clip.loop) s.m_Playing = false;
            }
        }
        void Fire(AnimationState s, float from, float to)
        {
            if (to <= from) return;
            foreach (var e in s.m_Clip.events.OrderBy(x => x.time))
                if (e.time > from && e.time <= to && !m_Destroyed)
                {
                    object arg = !string.IsNullOrEmpty(e.stringParameter) ? e.stringParameter : null;
                    gameObject.SendMessage(e.functionName, arg);
                }
        }
    }

    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> s_Enabled = new List<Collider2D>();
        void OnEnable() { s_Enabled.Add(this); }
        void OnDisable() { s_Enabled.Remove(this); }
        /// <summary>
        /// New colliders start as triggers in this stub, whereas Unity's default for isTrigger is
        /// false.
        /// </summary>
        public bool isTrigger = true;
        public Vector2 offset;
        public Vector2 size;
        internal Rect WorldRect
        {
            get
            {
                var rt = (RectTransform)transform;
                if (size.x == 0 && size.y == 0) return rt.WorldRect;
                var c = rt.TransformPoint(offset);
                var s = rt.lossyScale;
                return new Rect(c.x - size.x * s.x / 2, c.y - size.y * s.y / 2, size.x * s.x, size.y * s.y);
            }
        }
    }
    public class BoxCollider2D : Collider2D { }

    // Reports 2D trigger overlaps of the colliders in the scene, frame by frame.
    internal static class Physics2D
    {
        internal static void Step(HashSet<long> overlaps)
        {
            if (Collider2D.s_Enabled.Count == 0 && overlaps.Count == 0) return;
            var cols = Collider2D.s_Enabled.Where(c => !c.m_Destroyed && c.isActiveAndEnabled).ToList();
            var now = new HashSet<long>();
            var byId = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    // Only axis-aligned bounding rectangles are compared, and no Rigidbody2D is
                    // needed, whereas Unity tests the real shapes and reports trigger contacts
                    // only when at least one of the pair has a Rigidbody2D.
                    if (!a.WorldRect.Overlaps(b.WorldRect)) continue;
                    long id = Math.Min(a.m_InstanceId, b.m_InstanceId) * 1000000L + Math.Max(a.m_InstanceId, b.m_InstanceId);
                    now.Add(id);
                    if (!overlaps.Contains(id)) StandInEngine.Trigger(a, b, true);
                }
            foreach (var id in overlaps.Where(x => !now.Contains(x)).ToList())
            {
                var a = StandInEngine.SceneObjects().SelectMany(g => g.GetComponents<Collider2D>()).FirstOrDefault(c => c.m_InstanceId == (int)(id / 1000000L));
                var b = StandInEngine.SceneObjects().SelectMany(g => g.GetComponents<Collider2D>()).FirstOrDefault(c => c.m_InstanceId == (int)(id % 1000000L));
                if (a != null && b != null) StandInEngine.Trigger(a, b, false);
            }
            overlaps.Clear();
            overlaps.UnionWith(now);
        }
    }

    // The stand-in renders nothing: world space is the screen's pixel space, so the camera maps points as they are.
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first active Camera found is returned, whereas Unity returns the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class AudioListener : Behaviour { }
    public sealed class AudioSource : Behaviour
    {
        float m_Started = -1;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get { return m_Started >= 0 && clip != null && (loop || Time.time - m_Started < clip.length); } }
        public void Play() { m_Started = Time.time; }
        /// <summary>
        /// Pause forgets the play position just as Stop does, whereas in Unity a paused source
        /// resumes where it left off.
        /// </summary>
        public void Pause() { m_Started = -1; }
        public void Stop() { m_Started = -1; }
        /// <summary>
        /// No sound is played, and isPlaying is not affected, whereas Unity plays the clip once
        /// over whatever the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    // IMGUI: the stand-in draws nothing, so these calls do nothing and return their defaults.
    public class GUIStyleState { public Color textColor { get; set; } }
    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public float fixedHeight { get; set; }
        public float fixedWidth { get; set; }
        public int fontSize { get; set; }
    }
    public sealed class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
    }
    public class GUIContent
    {
        public GUIContent(string text, string tooltip) { }
    }
    public sealed class GUILayoutOption { }
    public class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; set; } = new GUISkin();
    }
    public class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return screenRect; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return false; }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return value; }
    }
}
