// Stand-in for DOTween 1.x by Demigiant (namespace DG.Tweening): the core (DOTween, Tween, Tweener, Sequence,
// TweenSettingsExtensions, TweenExtensions, ShortcutExtensions) and the UI module (DOTweenModuleUI), only the
// members the game calls. Tweens really run: a hidden DOTweenComponent on "[DOTween]" advances them every frame
// by Time.deltaTime, following DOTween's update, goto, loop, sequence and callback rules (safe mode included).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Every tween, whether made by a shortcut extension or by DOTween.Sequence, goes into
    /// TweenManager's list, and its DOTweenComponent moves each top-level playing tween every
    /// frame: first the delay, then the new position and loop count, then Tween.DoGoto, which
    /// applies the value and fires the play, complete and pause callbacks in that order. A value
    /// tween reads its start value from the target on its first update. After that, it builds the
    /// value each frame from that start, its end value and the eased fraction. A Sequence takes
    /// over the tweens inserted into it, which leave the update list, and its Cycle moves them and
    /// fires its inserted callbacks as the Sequence's own position passes them. The settings and
    /// control extensions act only on active tweens, and loop and auto-kill settings can no longer
    /// be changed once a tween has been updated.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's Ease enum has many more values than this stub, such as the Sine, Cubic, Quart,
    /// Quint, Circ, Elastic and Bounce families and the remaining Quad, Expo and Back forms.
    /// EaseValue here computes only the listed ones and treats any other value cast to Ease as
    /// OutQuad.
    /// </summary>
    public enum Ease { Linear = 1, OutQuad = 6, InExpo = 17, OutExpo = 18, InBack = 26, OutBack = 27, InOutBack = 28 }
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks; Rotate
    /// treats every mode other than Fast as FastBeyond360.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    /// <summary>
    /// DOTween's ScrambleMode also has Uppercase, Lowercase, Numerals and Custom; here any mode
    /// other than None scrambles with the ScrambleAll characters.
    /// </summary>
    public enum ScrambleMode { None, All }

    internal enum UpdateMode { Update, Goto }

    public class DOTween
    {
        public static Sequence Sequence() { var s = new Sequence(); TweenManager.Add(s); return s; }
    }

    public abstract class Tween
    {
        internal object target;
        internal bool active = true, isPlaying = true, isSequenced, creationLocked, startupDone, playedOnce, isComplete;
        internal bool autoKill = true, delayComplete = true;
        internal float duration, position, delay, elapsedDelay;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal TweenCallback onPlay, onPause, onComplete;

        internal Tween() { }

        // Safe mode: a tween on a destroyed (or missing) Unity object is killed without a word.
        internal bool Dead { get { return this is Tweener && (!(target is UnityEngine.Object o) || o == null); } }
        internal bool AnyCallback { get { return onPlay != null || onPause != null || onComplete != null; } }

        internal bool Startup()
        {
            startupDone = true;
            if (Dead) return false;
            try { return DoStartup(); }
            catch (Exception e) { Debug.LogWarning("DOTween: target or field is missing/null, tween killed: " + e.Message); return false; }
        }
        internal abstract bool DoStartup();
        internal abstract bool ApplyTween(float prevPosition, int prevCompletedLoops, int newCompletedSteps, bool useInversePosition, UpdateMode mode);

        // Eased fraction at elapsed position p of one loop.
        internal float E(float p) { return duration <= 0 ? (isComplete ? 1 : 0) : EaseValue(easeType, p, duration); }

        internal static float EaseValue(Ease ease, float t, float d)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t / d;
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t / d - 1));
                case Ease.OutExpo: return t == d ? 1 : 1 - (float)Math.Pow(2, -10 * t / d);
                case Ease.InBack: t /= d; return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t = t / d - 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    t /= d * 0.5f;
                    if (t < 1) return 0.5f * (t * t * ((s2 + 1) * t - s2));
                    t -= 2; return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
                default: t /= d; return -t * (t - 2); // OutQuad, DOTween's default ease
            }
        }

        // Runs a callback the way DOTween's safe mode does; returns false if the tween was killed meanwhile.
        internal bool Call(TweenCallback cb)
        {
            if (cb == null) return active;
            try { cb(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
            return active;
        }

        // Moves the tween to the given position and completed loops, applies it and fires its callbacks.
        // Returns true if the tween must be killed.
        internal static bool DoGoto(Tween t, float toPosition, int toCompletedLoops, UpdateMode mode)
        {
            if (!t.startupDone && !t.Startup()) return true;
            if (!t.playedOnce && mode == UpdateMode.Update)
            {
                t.playedOnce = true;
                if (t.onPlay != null && !t.Call(t.onPlay)) return true;
            }
            float prevPosition = t.position;
            int prevCompletedLoops = t.completedLoops;
            t.completedLoops = toCompletedLoops;
            bool wasComplete = t.isComplete;
            if (t.loops != -1) t.isComplete = t.completedLoops == t.loops;
            int newSteps = 0;
            if (mode == UpdateMode.Update) newSteps = t.completedLoops > prevCompletedLoops ? t.completedLoops - prevCompletedLoops : 0;
            else if (t is Sequence) newSteps = Math.Abs(prevCompletedLoops - toCompletedLoops);
            t.position = toPosition;
            if (t.position > t.duration) t.position = t.duration;
            else if (t.position <= 0) t.position = t.completedLoops > 0 || t.isComplete ? t.duration : 0;
            bool wasPlaying = t.isPlaying;
            if (t.isPlaying) t.isPlaying = !t.isComplete;
            bool useInverse = t.loopType == LoopType.Yoyo
                && (t.position < t.duration ? t.completedLoops % 2 != 0 : t.completedLoops % 2 == 0);
            if (t.ApplyTween(prevPosition, prevCompletedLoops, newSteps, useInverse, mode)) return true;
            if (t.isComplete && !wasComplete && t.onComplete != null && !t.Call(t.onComplete)) return true;
            if (!t.isPlaying && wasPlaying && (!t.isComplete || !t.autoKill) && t.onPause != null) t.Call(t.onPause);
            return t.autoKill && t.isComplete;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
        internal abstract void Apply(float elapsed);

        internal override bool ApplyTween(float prevPosition, int prevCompletedLoops, int newCompletedSteps, bool useInversePosition, UpdateMode mode)
        {
            if (Dead) return true;
            try { Apply(useInversePosition ? duration - position : position); return false; }
            catch (Exception e) { Debug.LogWarning("DOTween: target or field is missing/null, tween killed: " + e.Message); return true; }
        }
    }

    // A value tween: get/set reach the target, eval gives the value at an elapsed position.
    internal sealed class ValueTween<T> : Tweener
    {
        internal Func<T> get;
        internal Action<T> set;
        internal T start, end;
        internal Func<ValueTween<T>, float, T> eval;
        internal override bool DoStartup() { start = get(); return true; }
        internal override void Apply(float elapsed) { set(eval(this, elapsed)); }
    }

    public sealed class Sequence : Tween
    {
        internal sealed class Item { internal float pos, end; internal Tween t; internal TweenCallback cb; }
        internal List<Item> items = new List<Item>();

        internal Sequence() { easeType = Ease.Linear; }

        internal void Add(Item it)
        {
            items.Add(it);
            if (it.end > duration) duration = it.end;
        }

        internal override bool DoStartup()
        {
            if (items.Count == 0 && !AnyCallback) return false; // empty Sequence: killed
            items = items.OrderBy(i => i.pos).ToList();
            return true;
        }

        internal override bool ApplyTween(float prevPosition, int prevCompletedLoops, int newSteps, bool useInverse, UpdateMode mode)
        {
            float prevPos = prevPosition, newPos = position, from, to = 0;
            if (easeType != Ease.Linear) { prevPos = duration * E(prevPos); newPos = duration * E(newPos); }
            bool prevInverse = loopType == LoopType.Yoyo
                && (prevPos < duration ? prevCompletedLoops % 2 != 0 : prevCompletedLoops % 2 == 0);
            if (newSteps > 0)
            {
                int loopsBefore = completedLoops;
                float positionBefore = position;
                if (mode == UpdateMode.Update)
                {
                    from = prevPos;
                    for (int c = 0; c < newSteps; c++)
                    {
                        if (c > 0) from = to;
                        else if (prevInverse) from = duration - from;
                        to = prevInverse ? 0 : duration;
                        if (Cycle(from, to, mode, useInverse, prevInverse)) return true;
                        if (loopType == LoopType.Yoyo) prevInverse = !prevInverse;
                    }
                    // A callback changed the Sequence: stop here.
                    if (loopsBefore != completedLoops || positionBefore != position) return !active;
                }
                else
                {
                    if (loopType == LoopType.Yoyo && newSteps % 2 != 0) { prevInverse = !prevInverse; prevPos = duration - prevPos; }
                    newSteps = 0;
                }
            }
            if (newSteps == 1 && isComplete) return false;
            if (newSteps > 0 && !isComplete)
            {
                from = useInverse ? duration : 0;
                if (loopType == LoopType.Restart && to > 0) Cycle(duration, 0, UpdateMode.Goto, false, false);
            }
            else from = useInverse ? duration - prevPos : prevPos;
            return Cycle(from, useInverse ? duration - newPos : newPos, mode, useInverse, prevInverse);
        }

        // Moves the nested tweens and fires the callbacks between from and to. Returns true to kill the Sequence.
        bool Cycle(float from, float to, UpdateMode mode, bool useInverse, bool prevInverse)
        {
            bool wasPlaying = isPlaying, backwards = to < from;
            int n = items.Count;
            for (int k = 0; k < n; k++)
            {
                if (!active) return true;
                if (!isPlaying && wasPlaying) return false;
                Item it = items[backwards ? n - 1 - k : k];
                if (backwards ? it.end < to || it.pos > from
                    : it.pos > to || (it.pos > 0 ? it.end <= from : it.end < from)) continue;
                if (it.t == null)
                {
                    if (mode == UpdateMode.Update && (backwards ? prevInverse : !useInverse && !prevInverse)) Call(it.cb);
                    continue;
                }
                Tween t = it.t;
                if (!t.active || backwards && !t.startupDone) continue;
                float gotoPos = Math.Max(0, to - it.pos);
                if (!backwards && to >= it.end) gotoPos = Math.Max(gotoPos, t.duration * t.loops);
                if (TweenManager.Goto(t, gotoPos, false, mode, backwards))
                {
                    // A nested tween failed: drop it and keep the Sequence unless it was all there was.
                    t.active = false;
                    if (n == 1 && !AnyCallback) return true;
                }
            }
            return false;
        }
    }

    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { TweenManager.Update(Time.deltaTime); }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> s_Active = new List<Tween>();
        static DOTweenComponent s_Component;

        internal static void Add(Tween t)
        {
            if (s_Component == null || s_Component.gameObject == null)
            {
                // No driver (first tween, or the stand-in engine forgot the whole scene): old tweens go with it.
                foreach (var old in s_Active) old.active = false;
                s_Active.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Component = go.AddComponent<DOTweenComponent>();
            }
            s_Active.Add(t);
        }

        internal static void Update(float deltaTime)
        {
            // Tweens added during the loop (by callbacks) are updated in the same frame, as DOTween does.
            for (int i = 0; i < s_Active.Count; i++)
            {
                Tween t = s_Active[i];
                if (!t.active || t.isSequenced || !t.isPlaying) continue;
                t.creationLocked = true;
                float dt = deltaTime;
                if (!t.delayComplete)
                {
                    float elapsed = t.elapsedDelay + dt;
                    if (elapsed <= t.delay) { t.elapsedDelay = elapsed; continue; }
                    t.elapsedDelay = t.delay;
                    t.delayComplete = true;
                    dt = elapsed - t.delay;
                    if (t.playedOnce && t.onPlay != null && !t.Call(t.onPlay)) continue;
                }
                if (!t.startupDone && !t.Startup()) { Kill(t); continue; }
                float toPos = t.position;
                bool wasEnd = toPos >= t.duration;
                int toLoops = t.completedLoops;
                if (t.duration <= 0)
                {
                    toPos = 0;
                    toLoops = t.loops == -1 ? t.completedLoops + 1 : t.loops;
                }
                else
                {
                    toPos += dt;
                    while (toPos >= t.duration && (t.loops == -1 || toLoops < t.loops)) { toPos -= t.duration; toLoops++; }
                    if (wasEnd) toLoops--;
                    if (t.loops != -1 && toLoops >= t.loops) toPos = t.duration;
                }
                if (Tween.DoGoto(t, toPos, toLoops, UpdateMode.Update)) Kill(t);
            }
            s_Active.RemoveAll(t => !t.active || t.isSequenced);
        }

        internal static void Kill(Tween t)
        {
            t.active = false;
            if (t is Sequence s) foreach (var it in s.items) if (it.t != null) Kill(it.t);
        }

        internal static bool Goto(Tween t, float to, bool andPlay, UpdateMode mode, bool backwards = false)
        {
            bool wasPlaying = t.isPlaying;
            t.isPlaying = andPlay;
            t.delayComplete = true;
            t.elapsedDelay = t.delay;
            int toLoops;
            float toPos;
            if (t.duration <= 0) { toLoops = backwards && to <= 0 ? 0 : 1; toPos = 0; }
            else { toLoops = (int)Math.Floor(to / t.duration); toPos = to % t.duration; }
            if (t.loops != -1 && toLoops >= t.loops) { toLoops = t.loops; toPos = t.duration; }
            else if (toPos >= t.duration) toPos = 0;
            bool kill = Tween.DoGoto(t, toPos, toLoops, mode);
            if (!andPlay && wasPlaying && !kill && t.onPause != null) t.Call(t.onPause);
            return kill;
        }

        internal static bool Complete(Tween t, UpdateMode mode = UpdateMode.Goto)
        {
            if (t.loops == -1 || t.isComplete) return false;
            Tween.DoGoto(t, t.duration, t.loops, mode);
            t.isPlaying = false;
            if (t.autoKill) Kill(t);
            return true;
        }

        internal static bool Pause(Tween t)
        {
            if (!t.isPlaying) return false;
            t.isPlaying = false;
            t.Call(t.onPause);
            return true;
        }

        internal static bool PlayForward(Tween t)
        {
            if (t.isComplete) return false;
            if (!t.isPlaying)
            {
                t.isPlaying = true;
                if (t.playedOnce && t.delayComplete) t.Call(t.onPlay);
            }
            return true;
        }

        internal static void Rewind(Tween t, bool includeDelay)
        {
            bool wasPlaying = t.isPlaying;
            t.isPlaying = false;
            if (t.delay > 0)
            {
                t.elapsedDelay = includeDelay ? 0 : t.delay;
                t.delayComplete = !includeDelay;
            }
            if (t.position > 0 || t.completedLoops > 0 || !t.startupDone)
            {
                if (Tween.DoGoto(t, 0, 0, UpdateMode.Goto)) Kill(t);
                else if (wasPlaying) t.Call(t.onPause);
            }
        }

        internal static void Restart(Tween t, bool includeDelay, float changeDelayTo)
        {
            bool wasPaused = !t.isPlaying;
            if (changeDelayTo >= 0) t.delay = changeDelayTo;
            Rewind(t, includeDelay);
            if (!t.active) return;
            t.isPlaying = true;
            if (wasPaused && t.playedOnce && t.delayComplete) t.Call(t.onPlay);
        }

        internal enum Op { Complete, Kill, Pause, PlayForward }

        // DOKill/DOComplete/DOPause/DOPlayForward on a target: every running (not nested) tween of that target.
        internal static int Filtered(object target, Op op, bool flag)
        {
            int count = 0;
            for (int i = s_Active.Count - 1; i >= 0; i--)
            {
                Tween t = s_Active[i];
                if (!t.active || t.isSequenced || !ReferenceEquals(t.target, target)) continue;
                switch (op)
                {
                    case Op.Complete: if (Complete(t, flag ? UpdateMode.Update : UpdateMode.Goto)) count++; break;
                    case Op.Kill: if (flag) Complete(t); if (t.active) Kill(t); count++; break;
                    case Op.Pause: if (Pause(t)) count++; break;
                    case Op.PlayForward: if (PlayForward(t)) count++; break;
                }
            }
            return count;
        }

        internal static Tweener To<T>(UnityEngine.Object target, float duration, Func<T> get, Action<T> set, T end, Func<ValueTween<T>, float, T> eval)
        {
            var t = new ValueTween<T> { target = target, duration = Math.Max(0, duration), get = get, set = set, end = end, eval = eval };
            Add(t);
            return t;
        }

        internal static float L(float a, float b, float e, bool snap = false)
        {
            float v = e == 1 ? b : a + (b - a) * e;
            return snap ? (float)Math.Round(v) : v;
        }
        internal static Vector2 V2(Vector2 a, Vector2 b, float e, bool snap) { return new Vector2(L(a.x, b.x, e, snap), L(a.y, b.y, e, snap)); }
        internal static Vector3 V3(Vector3 a, Vector3 b, float e, bool snap = false) { return new Vector3(L(a.x, b.x, e, snap), L(a.y, b.y, e, snap), L(a.z, b.z, e, snap)); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t) where T : Tween { return SetAutoKill(t, true); }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && t.active && !t.creationLocked) t.autoKill = autoKillOnCompletion;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.active && !t.creationLocked) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.creationLocked) { SetLoops(t, loops); t.loopType = loopType; }
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active) t.easeType = ease;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onComplete = action;
            return t;
        }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onPause = action;
            return t;
        }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onPlay = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) { return s == null ? null : Insert(s, s.duration, t); }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s == null || !s.active || s.creationLocked || t == null || !t.active || t.isSequenced || t == s) return s;
            // The tween leaves the update list and is driven by the Sequence from now on.
            t.isSequenced = t.creationLocked = true;
            t.isPlaying = false;
            if (t.loops == -1) t.loops = 1;
            atPosition += t.delay;
            t.autoKill = false;
            t.delay = t.elapsedDelay = 0;
            t.delayComplete = true;
            s.Add(new Sequence.Item { pos = atPosition, end = atPosition + t.duration * t.loops, t = t });
            return s;
        }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s == null || !s.active || s.creationLocked) return s;
            s.Add(new Sequence.Item { pos = atPosition, end = atPosition, cb = callback });
            return s;
        }
    }

    public static class TweenExtensions
    {
        static bool Ok(Tween t) { return t != null && t.active && !t.isSequenced; }

        public static void Complete(this Tween t) { if (Ok(t)) TweenManager.Complete(t); }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Ok(t)) return;
            if (complete)
            {
                TweenManager.Complete(t);
                if (t.autoKill && t.loops >= 0) return;
            }
            TweenManager.Kill(t);
        }
        public static T Pause<T>(this T t) where T : Tween
        {
            if (Ok(t)) TweenManager.Pause(t);
            return t;
        }
        public static void PlayForward(this Tween t) { if (Ok(t)) TweenManager.PlayForward(t); }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (Ok(t)) TweenManager.Restart(t, includeDelay, changeDelayTo);
        }
        public static void Rewind(this Tween t, bool includeDelay = true) { if (Ok(t)) TweenManager.Rewind(t, includeDelay); }
    }

    public static class ShortcutExtensions
    {
        public static int DOComplete(this Component target, bool withCallbacks = false) { return TweenManager.Filtered(target, TweenManager.Op.Complete, withCallbacks); }
        public static int DOKill(this Component target, bool complete = false) { return TweenManager.Filtered(target, TweenManager.Op.Kill, complete); }
        public static int DOKill(this Material target, bool complete = false) { return TweenManager.Filtered(target, TweenManager.Op.Kill, complete); }
        public static int DOPause(this Component target) { return TweenManager.Filtered(target, TweenManager.Op.Pause, false); }
        public static int DOPlayForward(this Component target) { return TweenManager.Filtered(target, TweenManager.Op.PlayForward, false); }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return TweenManager.To(target, duration, () => target.GetFloat(property), x => target.SetFloat(property, x), endValue,
                (t, p) => TweenManager.L(t.start, t.end, t.E(p)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.To(target, duration, () => target.localScale, x => target.localScale = x, endValue,
                (t, p) => TweenManager.V3(t.start, t.end, t.E(p)));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0, 0),
                (t, p) => { Vector3 v = target.localPosition; v.x = TweenManager.L(t.start.x, t.end.x, t.E(p), snapping); return v; });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => target.localPosition, x => target.localPosition = x, new Vector3(0, endValue, 0),
                (t, p) => { Vector3 v = target.localPosition; v.y = TweenManager.L(t.start.y, t.end.y, t.E(p), snapping); return v; });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, mode);
        }

        // FastBeyond360 turns through the whole difference (0 -> -360 spins once); Fast takes the shortest way.
        static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
        {
            return TweenManager.To(target, duration, get, set, endValue, (t, p) =>
            {
                Vector3 s = t.start, e = t.end;
                if (mode == RotateMode.Fast) e = new Vector3(s.x + Shortest(s.x, e.x), s.y + Shortest(s.y, e.y), s.z + Shortest(s.z, e.z));
                return TweenManager.V3(s, e, t.E(p));
            });
        }

        static float Shortest(float start, float end)
        {
            if (end > 360) end %= 360;
            float change = end - start, abs = Math.Abs(change);
            if (abs > 180) change = change > 0 ? -(360 - abs) : 360 - abs;
            return change;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue,
                (t, p) => TweenManager.V2(t.start, t.end, t.E(p), snapping));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(endValue, 0),
                (t, p) => { Vector2 v = target.anchoredPosition; v.x = TweenManager.L(t.start.x, t.end.x, t.E(p), snapping); return v; });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(0, endValue),
                (t, p) => { Vector2 v = target.anchoredPosition; v.y = TweenManager.L(t.start.y, t.end.y, t.E(p), snapping); return v; });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => target.sizeDelta, x => target.sizeDelta = x, endValue,
                (t, p) => TweenManager.V2(t.start, t.end, t.E(p), snapping));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.To(target, duration, () => target.alpha, x => target.alpha = x, endValue,
                (t, p) => TweenManager.L(t.start, t.end, t.E(p)));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration) { return Fade(target, endValue, duration); }
        public static Tweener DOFade(this Text target, float endValue, float duration) { return Fade(target, endValue, duration); }

        // Alpha only: the other channels are read back each frame and left as they are.
        static Tweener Fade(Graphic target, float endValue, float duration)
        {
            return TweenManager.To(target, duration, () => target.color, x => target.color = x, new Color(0, 0, 0, endValue),
                (t, p) => { Color c = target.color; c.a = TweenManager.L(t.start.a, t.end.a, t.E(p)); return c; });
        }

        // Random offsets around the start position, each segment eased on its own, the last one back at the start.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            float sx = strength.x, sy = strength.y, mag = (float)Math.Sqrt(sx * sx + sy * sy);
            int n = Math.Max(2, (int)(vibrato * duration));
            float decay = mag / n, sum = 0;
            var durs = new float[n];
            for (int i = 0; i < n; i++) { durs[i] = fadeOut ? duration * (i + 1) / n : duration / n; sum += durs[i]; }
            for (int i = 0; i < n; i++) durs[i] = sum > 0 ? durs[i] * duration / sum : 0;
            var offs = new Vector2[n];
            float ang = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < n - 1; i++)
            {
                if (i > 0) ang = ang - 180 + UnityEngine.Random.Range(-randomness, randomness);
                double rad = ang * Math.PI / 180;
                float dx = (float)Math.Cos(rad) * mag, dy = (float)Math.Sin(rad) * mag, len = (float)Math.Sqrt(dx * dx + dy * dy);
                offs[i] = new Vector2(len > sx && len > 0 ? dx * sx / len : dx, len > sy && len > 0 ? dy * sy / len : dy);
                if (fadeOut) mag -= decay;
                float slen = (float)Math.Sqrt(sx * sx + sy * sy);
                if (slen > mag && slen > 0) { float k = Math.Max(0, mag) / slen; sx *= k; sy *= k; }
            }
            return TweenManager.To(target, duration, () => target.anchoredPosition, x => target.anchoredPosition = x, Vector2.zero, (t, p) =>
            {
                Vector2 from = t.start, s = t.start;
                float acc = 0;
                if (p >= t.duration) return s;
                for (int i = 0; i < n; i++)
                {
                    var to = new Vector2(s.x + offs[i].x, s.y + offs[i].y);
                    if (p <= acc + durs[i] || i == n - 1)
                        return TweenManager.V2(from, to, durs[i] > 0 ? Tween.EaseValue(t.easeType, Math.Min(p - acc, durs[i]), durs[i]) : 1, snapping);
                    acc += durs[i];
                    from = to;
                }
                return s;
            });
        }

        // Types endValue out over the duration, replacing the old text as it goes (or scrambling the rest).
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // This stub never reads scrambleChars; in DOTween it supplies the characters for
            // ScrambleMode.Custom, which this stub lacks.
            return TweenManager.To(target, duration, () => target.text ?? "", x => target.text = x, endValue ?? "",
                (t, p) => TypeText(t.start, t.end, t.E(p), richTextEnabled, scrambleMode));
        }

        const string ScrambleAll = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890";

        static string TypeText(string start, string end, float e, bool rich, ScrambleMode scramble)
        {
            string plainStart = rich ? Strip(start) : start, plainEnd = rich ? Strip(end) : end;
            int startLen = plainStart.Length, endLen = plainEnd.Length;
            int len = Math.Max(0, Math.Min(endLen, (int)Math.Round(endLen * e)));
            var sb = new StringBuilder(rich ? RichPrefix(end, len) : end.Substring(0, len));
            if (scramble != ScrambleMode.None)
            {
                int last = -1;
                for (int i = len; i < endLen; i++)
                {
                    int r = Math.Min(ScrambleAll.Length - 1, (int)UnityEngine.Random.Range(0f, ScrambleAll.Length));
                    if (r == last) r = (r + 1) % ScrambleAll.Length;
                    sb.Append(ScrambleAll[last = r]);
                }
                return sb.ToString();
            }
            int keep = startLen;
            if (startLen > endLen) keep -= (int)(keep * (endLen > 0 ? (float)len / endLen : e));
            else keep -= len;
            if (len < endLen && len < startLen) sb.Append(plainStart, len, Math.Max(0, Math.Min(keep, startLen - len)));
            return sb.ToString();
        }

        static string Strip(string s) { return Regex.Replace(s, "<[^>]*>", ""); }

        // The first n visible characters of a rich text, with its tags, and the tags still open closed.
        static string RichPrefix(string s, int n)
        {
            var sb = new StringBuilder();
            var open = new Stack<string>();
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                int close = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (close > i)
                {
                    string tag = s.Substring(i, close - i + 1);
                    sb.Append(tag);
                    if (tag.StartsWith("</")) { if (open.Count > 0) open.Pop(); }
                    else open.Push(tag.Substring(1, tag.Length - 2).Split('=', ' ')[0]);
                    i = close;
                    continue;
                }
                if (count == n) break;
                sb.Append(s[i]);
                count++;
            }
            while (open.Count > 0) sb.Append("</").Append(open.Pop()).Append('>');
            return sb.ToString();
        }
    }
}
