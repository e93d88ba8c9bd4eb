// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready and is counted as shown at once; like a real
// ad, which plays first, it reports Finished through ShowOptions.resultCallback no sooner than the next frame.
using System;
using System.Collections.Generic;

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
        // Results still to report, each with the frame its ad was shown in (in the order shown).
        static readonly Queue<KeyValuePair<int, Action<ShowResult>>> s_results = new Queue<KeyValuePair<int, Action<ShowResult>>>();

        static Advertisement()
        {
            EngineHost.Resetting += () => { isInitialized = false; shownCount = 0; s_results.Clear(); };
            EngineHost.OnUpdate += Report;
        }

        static void Report()
        {
            while (s_results.Count > 0 && s_results.Peek().Key < Time.frameCount) s_results.Dequeue().Value(ShowResult.Finished);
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
            if (showOptions != null && showOptions.resultCallback != null)
                s_results.Enqueue(new KeyValuePair<int, Action<ShowResult>>(Time.frameCount, showOptions.resultCallback));
        }
    }
}
