// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (headless): the app's Java layer; every call is logged and answers the default,
// except the launch URL, a test's own answers, and billing and gift codes, which answer as the Java layer would when unpaid / offline.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string shortName;

        /// <summary>What the Java layer answers to a method, set only by a test's own call; EngineHost.Reset clears it.</summary>
        public static readonly Dictionary<string, object> TestAnswers = new Dictionary<string, object>();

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
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            LogCall(methodName, args);
            if (TestAnswers.TryGetValue(methodName, out var answer)) return (T)answer;
            if (methodName == "getLaunchURLString" && typeof(T) == typeof(string)) return (T)(object)EngineHost.LaunchUrl;
            return default;
        }

        void LogCall(string methodName, object[] args) =>
            Debug.Log("[Android] " + shortName + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
