// Stand-in for Unity Ads (UnityEngine.Advertisements): initialized and always ready; Show reports the ad watched to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("UnityAds: initialized " + gameId + (testMode ? " (test mode)" : ""));
        }
        public static bool IsReady(string placementId = null) => isInitialized;
        public static void Show(string placementId, ShowOptions options = null)
        {
            Debug.Log("UnityAds: showing " + placementId);
            // Calls back Finished at once; Unity Ads reports the result only after the ad closes.
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
