// Stand-in for DOTween's core (DG.Tweening: Tween, Tweener, Sequence, DOTween, its enums and delegates): tweens and sequences on the engine clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>Accepted but not applied: values move linearly headless.</summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InQuart, OutQuart, InOutCubic, InBounce, OutBack, OutElastic }
    /// <summary>
    /// Fast is the only mode here, whereas DOTween also offers FastBeyond360, WorldAxisAdd and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast }
    /// <summary>
    /// Linear is the only path type here, whereas DOTween also offers curved paths such as
    /// CatmullRom.
    /// </summary>
    public enum PathType { Linear }

    public abstract class Tween
    {
        public bool isBackwards;
        internal object target;
        internal float duration, delay, elapsedDelay, local;
        internal int loops = 1, loopIndex, version;
        internal bool active = true, playing = true, autoKill = true, independent, delayDone, ended, sequenced;
        internal TweenCallback onComplete, onRewind;

        internal Tween() { }

        internal float FullDuration => duration <= 0 ? 0 : loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool AtStart => loopIndex == 0 && local <= 0 && !ended;
        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Plays one loop's timeline from local position `from` to `to`.</summary>
        internal abstract void Run(float from, float to, bool forward, bool fire);

        /// <summary>Moves the playhead `delta` seconds across loops; true when it reaches the end (forward) or the start (backward).</summary>
        internal bool Move(float delta, bool forward, bool fire)
        {
            int v = version;
            float d = duration;
            if (forward && ended) return false;
            ended = false;
            while (true)
            {
                bool reach = forward ? delta >= d - local : delta >= local;
                float to = reach ? (forward ? d : 0) : local + (forward ? delta : -delta);
                Run(local, to, forward, fire);
                if (v != version) return false;
                delta -= Math.Abs(to - local);
                local = to;
                if (!reach) return false;
                if (forward)
                {
                    if (loops >= 0 && loopIndex >= loops - 1) return ended = true;
                    loopIndex++; local = 0;
                    Run(d, 0, false, false);
                }
                else
                {
                    if (loopIndex == 0) return true;
                    loopIndex--; local = d;
                    Run(0, d, true, false);
                }
                if (delta <= 0 || d <= 0) return false;
            }
        }

        /// <summary>A nested tween's move, driven by its sequence.</summary>
        internal void Goto(float to, bool forward, bool fire)
        {
            float delta = (to - (loopIndex * duration + local)) * (forward ? 1 : -1);
            if (Move(Math.Max(delta, 0), forward, fire) && forward) DOTween.Call(onComplete);
        }

        internal void Tick(float dt)
        {
            if (!delayDone)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                delayDone = true;
            }
            bool forward = !isBackwards;
            int v = version;
            if (!Move(dt, forward, true)) return;
            playing = false;
            if (!forward) { DOTween.Call(onRewind); return; }
            DOTween.Call(onComplete);
            if (autoKill && v == version) DoKill(false);
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete && loops >= 0 && !ended)
            {
                int v = version;
                if (Move((loops - 1 - loopIndex) * duration + duration - local, true, true) && v == version) DOTween.Call(onComplete);
            }
            active = playing = false;
            version++;
            if (this is Sequence s) s.KillChildren();
        }

        internal void DoRestart()
        {
            if (!active) return;
            version++;
            if (local > 0 || ended) Run(local, 0, false, false);
            loopIndex = 0; local = 0; ended = isBackwards = false; playing = true;
            delayDone = false; elapsedDelay = 0;
        }
    }

    public class Tweener : Tween
    {
        /// <summary>Reads the start value when the tween starts and gives the setter for a progress of 0..1.</summary>
        internal Func<Action<float>> startup;
        internal Action makeFrom;
        Action<float> apply;

        internal Tweener() { }

        internal override void Run(float from, float to, bool forward, bool fire)
        {
            apply ??= startup();
            apply(duration > 0 ? to / duration : forward ? 1 : 0);
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var t = Custom(target, duration, null);
            t.startup = () => { T s = get(); return k => set(k >= 1 ? end : lerp(s, end, k)); };
            t.makeFrom = () => { T s = get(); set(end); t.startup = () => k => set(k >= 1 ? s : lerp(end, s, k)); };
            return t;
        }

        internal static Tweener Custom(object target, float duration, Func<Action<float>> startup) =>
            DOTween.Add(new Tweener { target = target, duration = duration, startup = startup });
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        internal float lastInsert;

        internal Sequence() { }

        internal Sequence Add(float at, Tween t, TweenCallback callback)
        {
            if (!active || (t != null && (!t.active || t.sequenced || t == this))) return this;
            lastInsert = at;
            if (t != null)
            {
                at += t.delay;
                t.delay = 0; t.delayDone = true; t.autoKill = false; t.sequenced = true;
            }
            items.Add((at, t, callback));
            duration = Math.Max(duration, at + (t?.FullDuration ?? 0));
            return this;
        }

        internal void KillChildren()
        {
            foreach (var (_, t, _) in items) t?.DoKill(false);
        }

        internal override void Run(float from, float to, bool forward, bool fire)
        {
            int v = version, n = items.Count;
            for (int i = 0; i < n; i++)
            {
                var (at, t, callback) = items[forward ? i : n - 1 - i];
                float end = at + (t?.FullDuration ?? 0);
                bool hit = forward ? at <= to && (end > from || from == 0) : end >= to && (at < from || from == duration);
                if (!hit) continue;
                if (t == null) { if (fire) DOTween.Call(callback); }
                else if (t.active && !t.TargetGone) t.Goto(Math.Clamp(to - at, 0, t.FullDuration), forward, fire);
                if (v != version) return;
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, k) => a + (b - a) * k);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Tweener.Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * (double)k));

        /// <summary>
        /// This takes no complete flag, unlike DOTween's KillAll(bool complete = false), so killed
        /// tweens are never completed.
        /// </summary>
        public static int KillAll()
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.sequenced) continue;
                t.DoKill(false);
                n++;
            }
            tweens.RemoveAll(t => !t.active);
            return n;
        }

        /// <summary>
        /// This is internal here, while DOTween's Kill(object targetOrId, bool complete) is public
        /// and also matches ids; this version matches targets only, by reference.
        /// </summary>
        internal static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.sequenced || !ReferenceEquals(t.target, target)) continue;
                t.DoKill(complete);
                n++;
            }
            return n;
        }

        /// <summary>Called by EngineHost.Step every frame: advances every playing top-level tween.</summary>
        internal static void EngineTick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.sequenced || !t.playing) continue;
                if (t.TargetGone) { t.DoKill(false); continue; }
                try { t.Tick(t.independent ? unscaledDeltaTime : deltaTime); }
                catch (Exception e) { Debug.LogException(e); t.DoKill(false); }
            }
            tweens.RemoveAll(t => !t.active || t.sequenced);
        }

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
