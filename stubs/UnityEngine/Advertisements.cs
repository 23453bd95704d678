// Stand-in for Unity Ads 2.x (UnityEngine.Advertisements): answers as for a player who watches the ad to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        // Test switches: IsReady answers Ready once initialised; a shown ad ends with Result.
        public static bool Ready = true;
        public static ShowResult Result = ShowResult.Finished;
        // Calls made: "Initialize:gameId", "Show:placementId".
        public static List<string> Calls = new List<string>();

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Calls.Add("Initialize:" + gameId);
            isInitialized = true;
        }

        public static bool IsReady(string placementId) => isInitialized && Ready;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Calls.Add("Show:" + placementId);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(IsReady(placementId) ? Result : ShowResult.Failed);
        }

        /// <summary>Stand-in extra: not initialised, no calls, switches back to a finished ad.</summary>
        public static void Reset()
        {
            Ready = true;
            Result = ShowResult.Finished;
            Calls.Clear();
            isInitialized = false;
        }
    }
}
