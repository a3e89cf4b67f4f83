// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad service that is not rebuilt.
// Initialised with a non-empty game id it is ready while standInReady holds; Show prints the ad and
// reports ShowResult.Finished to the caller's callback. A test may clear standInReady.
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
        public static bool standInReady = true;
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        internal static void Reset() { standInReady = true; isInitialized = false; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = !string.IsNullOrEmpty(gameId);
            Debug.Log("Unity Ads initialised with game id " + gameId + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady(string placementId = null) { return isInitialized && standInReady; }

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            bool ready = IsReady(placementId);
            if (ready) Debug.Log("Unity Ads shows " + (placementId ?? "video") + " ad");
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
