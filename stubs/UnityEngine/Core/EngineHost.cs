// Stand-in for the Unity player's host side (headless; no Unity API): scenes from their view files, reset, frames, keys, pause/quit, the log.
// The main thread has a SynchronizationContext, as Unity's has: what is posted to it (a WebClient's completion) runs on the main
// thread in the next frame, and a frame first waits, for no more than a few real seconds, for the operations started under it to end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<(string name, AsyncOperation op)> pendingScenes = new List<(string, AsyncOperation)>();
        static List<Action> queued = new List<Action>();
        static readonly object queueLock = new object();
        static MainThreadContext context;

        public static List<string> Log { get; } = new List<string>();
        public static string LaunchUrl { get; set; }
        public static bool QuitRequested { get; private set; }
        public static string CurrentScene { get; private set; }
        public static string ResourcesRoot { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        static string ScenesRoot { get; } = Path.Combine(AppContext.BaseDirectory, "Scenes");

        /// <summary>A clean world: every object destroyed, no scene, time 0, no input, actions, coroutines, invokes or tweens, an empty log,
        /// LaunchUrl and QuitRequested cleared; PlayerPrefs read again from the new persistentDataPath.</summary>
        public static void Reset(string persistentDataPath)
        {
            Engine.Clear();
            Resources.Clear();
            pendingScenes.Clear();
            lock (queueLock) queued.Clear();
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            CurrentScene = null;
            QuitRequested = false;
            LaunchUrl = null;
            AndroidJavaObject.TestAnswers.Clear();
            AndroidJavaObject.loadedAds.Clear();
            Time.Reset();
            Input.pressed.Clear();
            Input.down.Clear();
            Input.tapPressed = false;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Reload();
            DG.Tweening.DOTween.KillAll();
            Log.Clear();
        }

        public static void LoadFirstScene(string name) => BuildScene(name);

        /// <summary>One frame: queued actions, Start, Update, FixedUpdate, coroutines, Invoke, DOTween, end of frame, destroys, scene loads.</summary>
        public static void Step(float dt = 1f / 60)
        {
            context?.WaitForOperations();
            List<Action> due;
            lock (queueLock)
            {
                due = queued;
                queued = new List<Action>();
            }
            Engine.Frame(dt, due);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 60 - 1e-3); i > 0; i--) Step();
        }

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);
        /// <summary>A finger's tap: in the next frame Input.GetMouseButtonDown(0) and GetMouseButtonUp(0) answer true.</summary>
        public static void Tap() => Input.tapPressed = true;
        public static void Pause(bool paused) => Engine.CallAll("OnApplicationPause", paused);

        public static void Quit()
        {
            Engine.CallAll("OnApplicationQuit");
            QuitRequested = true;
        }

        public static IEnumerable<GameObject> AllGameObjects() => Engine.objects.Where(g => !g.destroyed).ToArray();
        public static void RunOnNextFrame(Action action)
        {
            lock (queueLock) queued.Add(action);
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        internal static AsyncOperation RequestScene(string name)
        {
            if (!File.Exists(Path.Combine(ScenesRoot, name + ".json")))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            pendingScenes.Add((name, op));
            return op;
        }

        internal static void LoadPendingScenes()
        {
            while (pendingScenes.Count > 0 && pendingScenes[0].op.allowSceneActivation)
            {
                var (name, op) = pendingScenes[0];
                pendingScenes.RemoveAt(0);
                BuildScene(name);
                op.isDone = true;
            }
        }

        /// <summary>Destroys the scene's objects (not those kept by DontDestroyOnLoad), then builds the named scene from its view file
        /// (Scenes/NAME.json beside the program): its roots in file order each get Awake/OnEnable now, Start in the next frame.</summary>
        static void BuildScene(string name)
        {
            foreach (var g in Engine.objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.kept) Engine.DestroyNow(g);
            CurrentScene = name;
            var roots = Views.Build(Path.Combine(ScenesRoot, name + ".json"));
            roots.ForEach(Engine.MakeLive);
            foreach (var g in roots)
                if (g.activeSelf) Engine.Activate(g);
        }

        /// <summary>The main thread's context: Post queues for the next frame; the operations started under it are counted.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            static readonly TimeSpan HoldLimit = TimeSpan.FromSeconds(5);
            int running;
            DateTime holdUntil;

            public override void OperationStarted()
            {
                holdUntil = DateTime.UtcNow + HoldLimit;
                Interlocked.Increment(ref running);
            }
            public override void OperationCompleted() => Interlocked.Decrement(ref running);

            public override void Post(SendOrPostCallback d, object state)
            {
                if (context == this) RunOnNextFrame(() => d(state));
            }

            internal void WaitForOperations() =>
                SpinWait.SpinUntil(() => Volatile.Read(ref running) == 0 || DateTime.UtcNow >= holdUntil);
        }
    }
}
