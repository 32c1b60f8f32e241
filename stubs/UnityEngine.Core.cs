// Stand-in for the Unity engine (UnityEngine core module): the object model (Object, GameObject, Component,
// Transform/RectTransform, Behaviour, MonoBehaviour), the component life cycle, coroutines and Invoke.
// The frame loop that drives them is StandInEngine (UnityEngine.Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        internal readonly int m_InstanceId = ++s_NextId;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
        public override int GetHashCode() { return m_InstanceId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            StandInEngine.QueueDestroy(obj, t);
        }
        /// <summary>
        /// Does nothing here, whereas Unity keeps the object alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Prefabs.Clone(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Prefabs.Clone(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Prefabs.Clone(original, parent, worldPositionStays); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in StandInEngine.SceneObjects())
                foreach (var c in go.m_Components)
                    if (c is T t && go.activeInHierarchy) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        Transform m_Transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = Prefabs.BuildingAsset;
            // Every object gets a RectTransform here, whereas Unity gives a GameObject made with
            // this constructor a plain Transform.
            m_Transform = (Transform)Attach(typeof(RectTransform));
            if (!m_IsAsset) StandInEngine.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset) return false;
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        // Creates a component without running its constructor first, so that gameObject is known while the
        // constructor runs (several game classes register themselves there), then runs the constructor.
        internal Component Attach(Type type)
        {
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) ctor.Invoke(c, null);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type) && GetComponent(type) != null) return GetComponent(type);
            var c = Attach(type);
            if (activeInHierarchy) StandInEngine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
        public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_Transform.GetComponentsInChildren<T>(includeInactive); }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) StandInEngine.ActivationChanged(this, now);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in StandInEngine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/")) { if (go.transform.parent == null) { var t = go.transform.Find(name.Substring(name.IndexOf('/') + 1)); if (go.name == name.Split('/')[0] && t != null) return t.gameObject; } }
                else if (go.name == name) return go;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb) StandInEngine.SendMessageTo(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Vector3 m_LocalEuler;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public virtual Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); } }
        public Vector3 eulerAngles
        {
            // Only the z angle is added to the parents' angles; x and y stay local, whereas Unity
            // composes full 3D rotations.
            get { return new Vector3(m_LocalEuler.x, m_LocalEuler.y, Wrap(m_LocalEuler.z + (m_Parent != null ? m_Parent.eulerAngles.z : 0))); }
            set { localEulerAngles = new Vector3(value.x, value.y, value.z - (m_Parent != null ? m_Parent.eulerAngles.z : 0)); }
        }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        public Vector3 lossyScale { get { var s = m_Parent != null ? m_Parent.lossyScale : Vector3.one; return new Vector3(s.x * m_LocalScale.x, s.y * m_LocalScale.y, s.z * m_LocalScale.z); } }
        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

        // World space is the screen's pixel space (the stand-in canvas is screen-space overlay).
        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }
        public Vector3 TransformPoint(Vector3 p)
        {
            p = new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            // Only the z rotation is applied when mapping points, so x and y rotations have no
            // effect on positions here, unlike Unity.
            double a = m_LocalEuler.z * Math.PI / 180;
            p = new Vector3((float)(p.x * Math.Cos(a) - p.y * Math.Sin(a)), (float)(p.x * Math.Sin(a) + p.y * Math.Cos(a)), p.z);
            p = p + localPosition;
            return m_Parent != null ? m_Parent.TransformPoint(p) : p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            p = p - localPosition;
            double a = -m_LocalEuler.z * Math.PI / 180;
            p = new Vector3((float)(p.x * Math.Cos(a) - p.y * Math.Sin(a)), (float)(p.x * Math.Sin(a) + p.y * Math.Cos(a)), p.z);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public void Rotate(Vector3 eulers) { localEulerAngles = m_LocalEuler + eulers; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_Parent) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
            if (worldPositionStays) position = world;
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) StandInEngine.ActivationChanged(gameObject, nowActive);
        }
        public void SetSiblingIndex(int i) { if (m_Parent == null) return; m_Parent.m_Children.Remove(this); m_Parent.m_Children.Insert(Math.Max(0, Math.Min(i, m_Parent.m_Children.Count)), this); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_Children) if (c.name == part && !c.m_Destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in m_Children.ToList())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }
        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy || t.gameObject.m_IsAsset)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Only the horizontal axis exists here, whereas Unity also has Vertical for
        /// SetSizeWithCurrentAnchors.
        /// </summary>
        public enum Axis { Horizontal }
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition, m_SizeDelta = new Vector2(100, 100), m_Pivot = new Vector2(0.5f, 0.5f);
        float m_Z;

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }

        Rect ParentRect { get { return m_Parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }
        Vector2 Size { get { var pr = ParentRect; return new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y); } }
        public Rect rect { get { var s = Size; return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); } }
        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x, ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
                return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
            }
        }
        public override Vector3 localPosition
        {
            get { var r = AnchorReference + m_AnchoredPosition; return new Vector3(r.x, r.y, m_Z); }
            set { m_AnchoredPosition = (Vector2)value - AnchorReference; m_Z = value.z; }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var pr = ParentRect;
            if (axis == Axis.Horizontal) m_SizeDelta.x = size - pr.width * (m_AnchorMax.x - m_AnchorMin.x);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
        // TransformPoint on a RectTransform maps a point of its own local (rect) space to world space.
        internal Rect WorldRect
        {
            get
            {
                var c = new Vector3[4];
                GetWorldCorners(c);
                float x0 = c.Min(v => v.x), x1 = c.Max(v => v.x), y0 = c.Min(v => v.y), y1 = c.Max(v => v.y);
                return new Rect(x0, y0, x1 - x0, y1 - y0);
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken, m_Started, m_EnabledCalled;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awoken && gameObject.activeInHierarchy)
                {
                    if (value) StandInEngine.CallEnable(this);
                    else StandInEngine.CallDisable(this);
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal float m_WaitUntil = -1;
        internal bool m_EndOfFrame;
        internal Coroutine m_WaitFor;
        internal AsyncOperation m_WaitOp;
        internal int m_ResumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<string, float>> m_Invokes = new List<KeyValuePair<string, float>>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = this };
            co.m_Stack.Push(routine);
            m_Coroutines.Add(co);
            StandInEngine.Step(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.m_Done = true; m_Coroutines.Remove(routine); } }
        public void StopAllCoroutines() { foreach (var c in m_Coroutines.ToArray()) StopCoroutine(c); }

        public void Invoke(string methodName, float time) { m_Invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); StandInEngine.TrackInvokes(this); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(p => p.Key == methodName); }
        public void CancelInvoke() { m_Invokes.Clear(); }

    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The limits are ignored in this stub, whereas Unity's attribute keeps them in its min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>
    /// Only the parameterless constructor exists here, whereas Unity's UnityException also has
    /// constructors taking a message and an inner exception.
    /// </summary>
    public class UnityException : Exception
    {
    }
}
