// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (headless): the app's Java layer; every call is logged and answers the default,
// except the launch URL, a test's own answers, billing and gift codes, which answer as the Java layer would when unpaid / offline,
// the ad network, whose videos load and play, and the config and cross-promotion servers, which answer the host's files in the save folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string shortName;

        /// <summary>What the Java layer answers to a method, set only by a test's own call; EngineHost.Reset clears it.</summary>
        public static readonly Dictionary<string, object> TestAnswers = new Dictionary<string, object>();

        /// <summary>The ad ids loaded and not yet shown; EngineHost.Reset clears them.</summary>
        internal static readonly HashSet<int> loadedAds = new HashSet<int>();
        static readonly int[] rewardedAds = { 1, 3, 4, 5, 6 };

        internal AndroidJavaObject(string className) => shortName = className.Substring(className.LastIndexOf('.') + 1);

        public void CallStatic(string methodName, params object[] args)
        {
            LogCall(methodName, args);
            if (methodName == "buyCoins")
            {
                string sku = args.Length > 0 ? args[0] as string : null;
                EngineHost.RunOnNextFrame(() => GameObject.Find("PaymentController")?.SendMessage("PaymentFailure", sku, SendMessageOptions.DontRequireReceiver));
            }
            else if (methodName == "verifyGiftCode")
            {
                EngineHost.RunOnNextFrame(() => GameObject.Find("GiftCodeManager")?.SendMessage("OnGiftCodeVerificationError", "no gift-code server", SendMessageOptions.DontRequireReceiver));
            }
            else if (methodName == "loadAd")
            {
                int id = (int)args[0];
                EngineHost.RunOnNextFrame(() =>
                {
                    loadedAds.Add(id);
                    ToAdBridge("OnAdLoaded", id.ToString());
                });
            }
            else if (methodName == "showAd" && loadedAds.Remove((int)args[0]))
            {
                int id = (int)args[0];
                EngineHost.RunOnNextFrame(() => ToAdBridge("OnVideoShown"));
                RunAt(Time.unscaledNow + 2, () =>
                {
                    if (rewardedAds.Contains(id)) ToAdBridge("OnAdRewarded", id.ToString());
                    ToAdBridge("OnAdClosed", id.ToString());
                    ToAdBridge("OnVideoClosed");
                });
            }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            LogCall(methodName, args);
            if (TestAnswers.TryGetValue(methodName, out var answer)) return (T)answer;
            if (methodName == "getLaunchURLString" && typeof(T) == typeof(string)) return (T)(object)EngineHost.LaunchUrl;
            if (methodName == "isAdLoaded" || methodName == "isAdLoadedWhenShow") return (T)(object)loadedAds.Contains((int)args[0]);
            if (methodName == "getConfigString") return (T)(object)ServerFile("config.json");
            if (methodName == "getTransferFlowAds") return (T)(object)ServerFile("transfer_flow_ads.json");
            return default;
        }

        /// <summary>What the host put in the save folder for a server behind the Java layer, else nothing.</summary>
        static string ServerFile(string name)
        {
            string path = Path.Combine(Application.persistentDataPath, name);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        static void ToAdBridge(string message, object arg = null) =>
            GameObject.Find("AndroidAdBridge")?.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);

        /// <summary>Runs the action in the first frame at or after the engine's unscaled time.</summary>
        static void RunAt(double time, System.Action action) =>
            EngineHost.RunOnNextFrame(() =>
            {
                if (Time.unscaledNow >= time) action();
                else RunAt(time, action);
            });

        void LogCall(string methodName, object[] args) =>
            Debug.Log("[Android] " + shortName + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
