// Stand-in for the Facebook SDK: initialization calls back initialized; app events and purchases are logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result);

    public interface IAppLinkResult
    {
        string Url { get; }
    }

    class AppLinkResult : IAppLinkResult
    {
        public string Url => "";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            // Calls back at once, without the SDK's asynchronous setup.
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("FB: app activated");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
            => Debug.Log("FB event: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "")
                         + string.Concat((parameters ?? new Dictionary<string, object>()).Select(p => " " + p.Key + "=" + p.Value)));

        /// <summary>
        /// Drops the parameters, which the SDK sends along with the purchase.
        /// </summary>
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
            => Debug.Log("FB purchase: " + logPurchase + " " + currency);

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) => callback?.Invoke(new AppLinkResult());
        }
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>Only imported by the scripts.</summary>
    public interface IExample { }
}
