// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (headless): the app's Java layer; every call is logged and answers the default,
// except the launch URL, and billing and gift codes, which answer as the Java layer would when unpaid / offline.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string shortName;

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
