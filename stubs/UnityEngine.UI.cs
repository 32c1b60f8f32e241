// Stand-in for UnityEngine.UI (uGUI), UnityEngine.EventSystems and UnityEngine.Events: UI components keep their
// state, Text measures itself, a vertical layout group stacks its children, Button raises onClick on a click, and
// the event system raycasts the graphics under a screen point, topmost first, as uGUI does.
// Also UnityEngine.SceneManagement: the game is one scene, and loading another only reports it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // An event's persistent calls (the inspector wiring) are "path:Type.Method" or "path:Type.Method(arg)",
    // path relative to the prefab root.
    [Serializable]
    public abstract class UnityEventBase
    {
        protected class Call { public Object Target; public MethodInfo Method; public object Arg; }
        List<Call> m_Persistent = new List<Call>();

        internal void AddPersistent(string spec, GameObject root, object owner)
        {
            int colon = spec.LastIndexOf(':');
            string path = spec.Substring(0, colon), rest = spec.Substring(colon + 1), arg = null;
            if (rest.EndsWith(")")) { int p = rest.IndexOf('('); arg = rest.Substring(p + 1, rest.Length - p - 2); rest = rest.Substring(0, p); }
            int dot = rest.LastIndexOf('.');
            var go = Prefabs.At(root, path, owner);
            var type = Prefabs.FindType(rest.Substring(0, dot));
            var target = go == null || type == null ? null : go.GetComponent(type);
            if (target == null) { Debug.LogError("Event wiring names a missing target: " + spec); return; }
            var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == rest.Substring(dot + 1) && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) { Debug.LogError("Event wiring names a missing method: " + spec); return; }
            m_Persistent.Add(new Call { Target = target, Method = m, Arg = arg == null ? null : System.Convert.ChangeType(arg, m.GetParameters()[0].ParameterType) });
        }
        internal UnityEventBase CloneRemapped(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.m_Persistent = m_Persistent.Select(c => new Call { Target = remap(c.Target), Method = c.Method, Arg = c.Arg }).ToList();
            return copy;
        }
        // The stand-in's own, for the host's tap: whether a listener (wired in a view, or a method added with
        // AddListener) calls type.method, with that argument where the view gives one and one is asked for.
        public bool StandInCalls(Type type, string method, string arg)
        {
            return Listeners().Any(c => type.IsInstanceOfType(c.Target) && c.Method.Name == method
                && (arg == null || c.Arg == null || string.Equals(System.Convert.ToString(c.Arg, System.Globalization.CultureInfo.InvariantCulture), arg, StringComparison.OrdinalIgnoreCase)));
        }
        protected virtual IEnumerable<Call> Listeners() { return m_Persistent; }
        protected void InvokePersistent()
        {
            foreach (var c in m_Persistent.ToArray())
                if (c.Target != null) c.Method.Invoke(c.Target, c.Arg == null ? null : new[] { c.Arg });
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        protected override IEnumerable<Call> Listeners() { return base.Listeners().Concat(m_Calls.Select(d => new Call { Target = d.Target as Object, Method = d.Method })); }
        public void Invoke()
        {
            InvokePersistent();
            foreach (var c in m_Calls.ToArray()) c();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        /// <summary>
        /// Always Camera.main. In uGUI this is the camera of the raycaster that was hit, which is
        /// null for a Screen Space Overlay canvas.
        /// </summary>
        public Camera enterEventCamera { get { return Camera.main; } }
    }
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int depth;
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { current = this; }

        // Every raycast target graphic under the point, topmost first (later in the hierarchy draws on top).
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            int order = 0;
            var hits = new List<RaycastResult>();
            // No raycaster is consulted: every graphic under every root object is tested, and
            // stacking comes from hierarchy order alone. Canvas sorting order, RectMask2D clipping
            // and sprite alpha, which uGUI's raycast honours, play no part.
            foreach (var root in StandInEngine.RootObjects().ToList())
                foreach (var t in root.transform.SelfAndDescendants())
                {
                    order++;
                    var g = t.gameObject.GetComponent<UI.Graphic>();
                    if (g == null || !g.raycastTarget || !g.isActiveAndEnabled || !UI.Graphic.Blocks(t)) continue;
                    if (!((RectTransform)t).WorldRect.Contains(eventData.position)) continue;
                    hits.Add(new RaycastResult { gameObject = t.gameObject, depth = order });
                }
            raycastResults.AddRange(hits.OrderByDescending(h => h.depth));
        }

        // A touch at a screen point, as the input module delivers it: the click goes to the topmost graphic's
        // nearest click handler.
        public static bool Click(Vector2 screenPoint)
        {
            var data = new PointerEventData(current) { position = screenPoint };
            var hits = new List<RaycastResult>();
            if (current == null) return false;
            current.RaycastAll(data, hits);
            if (hits.Count == 0) return false;
            data.pointerCurrentRaycast = hits[0];
            var handler = ExecuteEvents.ExecuteHierarchy(hits[0].gameObject, data, ExecuteEvents.pointerClickHandler);
            return handler != null;
        }

        // A drag from one screen point by an offset, in steps, as the input module delivers it.
        public static bool Drag(Vector2 from, Vector2 by, int steps = 5)
        {
            var data = new PointerEventData(current) { position = from };
            var hits = new List<RaycastResult>();
            if (current == null) return false;
            current.RaycastAll(data, hits);
            if (hits.Count == 0) return false;
            data.pointerCurrentRaycast = hits[0];
            var target = ExecuteEvents.GetEventHandler<IDragHandler>(hits[0].gameObject);
            if (target == null) return false;
            ExecuteEvents.Execute(target, data, ExecuteEvents.initializePotentialDrag);
            ExecuteEvents.Execute(target, data, ExecuteEvents.beginDragHandler);
            for (int i = 0; i < steps; i++)
            {
                data.delta = by / steps;
                data.position = data.position + data.delta;
                ExecuteEvents.Execute(target, data, ExecuteEvents.dragHandler);
            }
            ExecuteEvents.Execute(target, data, ExecuteEvents.endDragHandler);
            return true;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        static PointerEventData P(BaseEventData d) { return (PointerEventData)d; }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick(P(d)); } }
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return (h, d) => h.OnInitializePotentialDrag(P(d)); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag(P(d)); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag(P(d)); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag(P(d)); } }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            bool any = false;
            foreach (var c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    any = true;
                    try { functor(h, eventData); }
                    catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
                }
            return any;
        }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<Component>().Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
            return null;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var h = GetEventHandler<T>(root);
            if (h != null) Execute(h, eventData, functor);
            return h;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;
        Material m_Material;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        /// <summary>
        /// A graphic without a material gets its own new one on first read. In uGUI the default UI
        /// material is one shared instance.
        /// </summary>
        public virtual Material material { get { return m_Material ?? (m_Material = new Material { name = "Default UI Material" }); } set { m_Material = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetNativeSize() { }
        // Under a canvas, and no CanvasGroup above it stops raycasts.
        internal static bool Blocks(Transform t)
        {
            bool canvas = false;
            for (var p = t; p != null; p = p.parent)
            {
                var g = p.gameObject.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
                if (p.gameObject.GetComponent<Canvas>() != null) canvas = true;
            }
            return canvas;
        }
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get; set; } = 1f;
        /// <summary>
        /// Unlike uGUI, the size is not divided by pixels per unit and the anchors are not
        /// collapsed. A 64×32 sprite always gives a sizeDelta of 64×32.
        /// </summary>
        public override void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        public int resizeTextMaxSize { get; set; } = 40;
        // Measured from the text: half a font size per Latin character, a full one per wide character.
        public virtual float preferredWidth { get { return m_Text.Split('\n').Select(l => l.Sum(ch => ch > 0x2E80 ? 1f : 0.55f)).DefaultIfEmpty(0).Max() * fontSize; } }
        /// <summary>
        /// Lines are counted only at '\n', so text wider than its rect is not wrapped as uGUI would
        /// wrap it: "a\nb" at size 20 gives 2 × 20 × 1 × 1.15 = 46.
        /// </summary>
        public virtual float preferredHeight { get { return m_Text.Split('\n').Length * fontSize * lineSpacing * 1.15f; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        /// <summary>
        /// Only the button's own interactable flag is checked. uGUI also blocks the click when a
        /// CanvasGroup above it has interactable off.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) m_OnClick.Invoke(); }
    }

    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            var d = eventData.delta;
            // The raw screen delta is added to the content with no viewport conversion,
            // elasticity, clamping or inertia, all of which uGUI's ScrollRect applies.
            content.anchoredPosition = content.anchoredPosition + new Vector2(horizontal ? d.x : 0, vertical ? d.y : 0);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    /// <summary>
    /// The values are only stored; no canvas is scaled by them, unlike uGUI.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var all = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, all);
            resultAppendList.AddRange(all.Where(r => r.gameObject.transform.IsChildOf(transform)));
        }
    }
    public class RectMask2D : UIBehaviour { }
    /// <summary>
    /// The ratio is only stored; nothing is resized to fit it.
    /// </summary>
    public class AspectRatioFitter : UIBehaviour { public float aspectRatio { get; set; } = 1f; }
    // Stacks the active children from the top down, each its own height plus spacing apart (the layout rebuild).
    public class VerticalLayoutGroup : UIBehaviour
    {
        public float spacing { get; set; }
        void LateUpdate()
        {
            float y = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                var r = transform.GetChild(i) as RectTransform;
                if (r == null || !r.gameObject.activeSelf) continue;
                r.anchorMin = r.anchorMax = new Vector2(0.5f, 1);
                // Padding, child alignment and child size control are ignored, and each child is
                // centred horizontally. With the pivot at 0.5, heights 100 and 50 and spacing 10,
                // the children land at y = -50 and y = -135.
                r.anchoredPosition = new Vector2(0, -y - r.sizeDelta.y * (1 - r.pivot.y));
                y += r.sizeDelta.y + spacing;
            }
        }
    }
    public abstract class BaseMeshEffect : UIBehaviour { }

    public class VertexHelper
    {
        /// <summary>
        /// Nothing adds vertices here, so currentVertCount is always 0 and mesh effects see an
        /// empty mesh.
        /// </summary>
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        public int currentVertCount { get { return m_Vertices.Count; } }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }
    }
}

namespace UnityEngine
{
    public struct UIVertex { public Vector3 position; }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the result is always true. In Unity, a non-overlay canvas
            // goes through the camera, and the method returns false when the ray misses the
            // rectangle's plane.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }
    // The game is one scene, built by the start program; loading another scene by name only reports it.
    public class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Debug.Log("[SceneManager] LoadScene " + sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { LoadScene(sceneName, mode); return new AsyncOperation(); }
    }
}
