// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready and "shows" at once, reporting Finished
// through ShowOptions.resultCallback (so ad rewards run).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        // Stand-in: how many ads were shown (for tests).
        public static int shownCount { get; private set; }

        static Advertisement()
        {
            EngineHost.Resetting += () => { isInitialized = false; shownCount = 0; };
        }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Debug.Log("[Advertisement] Initialize " + gameId);
        }

        public static bool IsReady(string placementId = null) { return true; }

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            shownCount++;
            Debug.Log("[Advertisement] Show " + (placementId ?? "default") + " -> Finished");
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
