// Stand-in for UnityEngine.Application, Time, Input and Debug (headless): a clock the host advances, keys the host presses, a log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This sends OnApplicationQuit and sets EngineHost.QuitRequested, yet frames can still be
        /// stepped afterwards. Unity's player stops.
        /// </summary>
        public static void Quit() => EngineHost.Quit();
    }

    public static class Time
    {
        internal static double now, unscaledNow;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This follows the host's clock, so it moves only as frames are stepped. Unity's counts
        /// real time.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            unscaledDeltaTime = dt;
            now += deltaTime;
            unscaledNow += dt;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>No real input: keys come from EngineHost.PressKey, a finger's tap from EngineHost.Tap; the mouse never moves.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool tapPressed, tapped;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
        public static bool GetMouseButtonUp(int button) => button == 0 && tapped;
        public static Vector3 mousePosition => Vector3.zero;
        public static bool multiTouchEnabled { get; set; } = true;

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
            tapped = tapPressed;
            tapPressed = false;
        }

        internal static void EndFrame()
        {
            down.Clear();
            tapped = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write("[Log] " + message);
        public static void LogError(object message) => EngineHost.Write("[Error] " + message);
        public static void LogException(Exception exception) => EngineHost.Write("[Exception] " + exception);
    }
}
