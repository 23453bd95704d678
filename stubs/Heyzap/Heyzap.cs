// Stand-in for the Heyzap ads SDK (Heyzap): records calls and answers as for a player who watches ads to the end.
using System.Collections.Generic;

namespace Heyzap
{
    public class HZShowOptions { public string Tag { get; set; } = "default"; }

    public class HZIncentivizedShowOptions : HZShowOptions { public string IncentivizedInfo { get; set; } }

    public class HZBannerShowOptions : HZShowOptions
    {
        public const string POSITION_TOP = "top", POSITION_BOTTOM = "bottom";
        public string Position { get; set; } = POSITION_BOTTOM;
    }

    public static class HZInterstitialAd
    {
        // Calls made: "Fetch:tag", "ShowWithOptions:tag".
        public static List<string> Calls = new List<string>();
        public static void ShowWithOptions(HZShowOptions showOptions) { Calls.Add("ShowWithOptions:" + showOptions.Tag); }
        public static void Fetch(string tag) { Calls.Add("Fetch:" + tag); }
    }

    public static class HZBannerAd
    {
        // Calls made: "ShowWithOptions:position", "Hide".
        public static List<string> Calls = new List<string>();
        public static void ShowWithOptions(HZBannerShowOptions showOptions) { Calls.Add("ShowWithOptions:" + showOptions.Position); }
        public static void Hide() { Calls.Add("Hide"); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        public static class AdState
        {
            public const string SHOW = "show", HIDE = "hide", FAILED = "failed", AVAILABLE = "available", FETCH_FAILED = "fetch_failed";
            public const string INCENTIVIZED_RESULT_COMPLETE = "incentivized_result_complete";
            public const string INCENTIVIZED_RESULT_INCOMPLETE = "incentivized_result_incomplete";
        }

        // Test switches: Available = false makes fetches and shows fail; WatchToEnd = false closes the video early.
        public static bool Available = true, WatchToEnd = true;
        // Calls made: "Fetch:tag", "ShowWithOptions:tag".
        public static List<string> Calls = new List<string>();

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener listener) { HZIncentivizedAd.listener = listener; }

        public static void Fetch(string tag)
        {
            Calls.Add("Fetch:" + tag);
            Report(Available ? AdState.AVAILABLE : AdState.FETCH_FAILED, tag);
        }

        /// <summary>The listener hears "show", the result, then "hide" (or "failed" when no ad is available).</summary>
        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
        {
            string tag = showOptions.Tag;
            Calls.Add("ShowWithOptions:" + tag);
            if (!Available)
            {
                Report(AdState.FAILED, tag);
                return;
            }
            Report(AdState.SHOW, tag);
            Report(WatchToEnd ? AdState.INCENTIVIZED_RESULT_COMPLETE : AdState.INCENTIVIZED_RESULT_INCOMPLETE, tag);
            Report(AdState.HIDE, tag);
        }

        static void Report(string state, string tag)
        {
            // Read afresh each time: a listener may install another one.
            if (listener != null)
                listener(state, tag);
        }
    }

    public static class HeyzapAds
    {
        public delegate void NetworkCallbackListener(string network, string callback);

        // The listener given last (the stand-in has no mediated networks to call it; a test may).
        public static NetworkCallbackListener NetworkListener { get; private set; }

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener) { NetworkListener = listener; }

        /// <summary>Stand-in extra: clears every Heyzap call log, listener and switch.</summary>
        public static void Reset()
        {
            NetworkListener = null;
            HZIncentivizedAd.SetDisplayListener(null);
            HZIncentivizedAd.Available = true;
            HZIncentivizedAd.WatchToEnd = true;
            HZIncentivizedAd.Calls.Clear();
            HZInterstitialAd.Calls.Clear();
            HZBannerAd.Calls.Clear();
        }
    }
}
