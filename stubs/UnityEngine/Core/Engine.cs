// Stand-in for Unity's player loop (headless): the live world, lifecycle messages by reflection, destroys and one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        /// <summary>The most derived method of that name and parameter count, public or not.</summary>
        internal static MethodInfo Method(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (var c = t; c != null && m == null; c = c.BaseType)
                m = c.GetMethods(Declared).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == args);
            return methods[(t, name, args)] = m;
        }

        /// <summary>Calls a message if the object has it; an exception is logged and the caller goes on.</summary>
        internal static bool Call(object target, string name, params object[] args)
        {
            var m = Method(target.GetType(), name, args.Length);
            if (m == null) return false;
            Try(() => m.Invoke(target, args));
            return true;
        }

        internal static void Try(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) when (e.InnerException != null) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static Component NewComponent(Type t, GameObject g)
        {
            var c = (Component)New(t);
            c.go = g;
            g.components.Add(c);
            if (g.live && c is MonoBehaviour b) behaviours.Add(b);
            return c;
        }

        internal static void MakeLive(GameObject g)
        {
            g.live = true;
            objects.Add(g);
            foreach (var c in g.components)
                if (c is MonoBehaviour b) behaviours.Add(b);
            foreach (var t in g.transform.children) MakeLive(t.go);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (b.onEnabled || b.destroyed || !b.on || !b.go.activeInHierarchy) return;
            b.onEnabled = true;
            Call(b, "OnEnable");
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Call(b, "OnDisable");
        }

        /// <summary>Awake (first time) and OnEnable for the active part of a live tree that has just become active.</summary>
        internal static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (!g.activeInHierarchy || g.destroyed) return;
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    Awake(b);
                    Enable(b);
                }
            }
            foreach (var t in g.transform.children.ToArray())
                if (t.go.activeSelf) Activate(t.go);
        }

        /// <summary>OnDisable for a tree that has just become inactive; its coroutines stop.</summary>
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    Coroutines.StopAll(b);
                }
            foreach (var t in g.transform.children.ToArray())
                if (t.go.activeSelf) Deactivate(t.go);
        }

        /// <summary>Destroys now: a GameObject with its components and children (OnDisable/OnDestroy where due), or one component.</summary>
        internal static void DestroyNow(Object o)
        {
            if (Object.Dead(o) || o.dying) return;
            o.dying = true;
            if (o is GameObject g)
            {
                foreach (var c in g.components.ToArray())
                    if (!(c is Transform)) DestroyNow(c);
                foreach (var t in g.transform.children.ToArray()) DestroyNow(t.go);
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                g.transform.destroyed = true;
            }
            else if (o is Transform) { o.dying = false; return; }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    Coroutines.StopAll(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.go.components.Remove(c);
            }
            o.destroyed = true;
        }

        /// <summary>Sends a message to every MonoBehaviour of an active object (and its active children when broadcasting).
        /// A receiver takes the value, or takes no parameter.</summary>
        internal static void Send(GameObject g, string name, object[] value, SendMessageOptions options, bool broadcast)
        {
            if (!Deliver(g, name, value, broadcast) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static bool Deliver(GameObject g, string name, object[] value, bool broadcast)
        {
            if (Object.Dead(g) || !g.activeInHierarchy) return false;
            bool found = false;
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                var m = Method(b.GetType(), name, value.Length);
                var args = value;
                if (m == null && value.Length == 1) (m, args) = (Method(b.GetType(), name, 0), new object[0]);
                if (m == null) continue;
                found = true;
                Try(() => m.Invoke(b, args));
            }
            if (broadcast)
                foreach (var t in g.transform.children.ToArray()) found |= Deliver(t.go, name, value, true);
            return found;
        }

        static bool Running(MonoBehaviour b) => !b.destroyed && b.awoken && b.on && b.go.activeInHierarchy;

        /// <summary>Calls a message on every awake behaviour of an active live object (OnApplicationPause/Quit).</summary>
        internal static void CallAll(string name, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.go.activeInHierarchy) Call(b, name, args);
        }

        internal static void Frame(float dt, List<Action> due)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            foreach (var a in due) Try(a);
            foreach (var b in behaviours.ToArray())
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs here once a frame, after Update. Unity calls it before Update at a
            // fixed step, zero or more times a frame. LateUpdate is never called here, though
            // Unity calls it after Update.
            foreach (var name in new[] { "Update", "FixedUpdate" })
                foreach (var b in behaviours.ToArray())
                    if (b.started && Running(b)) Call(b, name);
            Coroutines.Tick(false);
            Coroutines.TickInvokes();
            Try(() => DG.Tweening.DOTween.EngineTick(Time.deltaTime, Time.unscaledDeltaTime));
            Coroutines.Tick(true);
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            EngineHost.LoadPendingScenes();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        internal static void Clear()
        {
            foreach (var g in objects.ToArray().Reverse())
                if (g.transform.parentT == null) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            Coroutines.Clear();
        }
    }
}
