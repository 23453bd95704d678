// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): banner and interstitial views that record what they are asked.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>Calls lists "Load:unit", "Show" and "Hide" of every banner.</summary>
    public class BannerView
    {
        public static readonly List<string> Calls = new List<string>();
        readonly string unit;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { unit = adUnitId; }
        public void LoadAd(AdRequest request) { Calls.Add("Load:" + unit); }
        public void Show() { Calls.Add("Show"); }
        public void Hide() { Calls.Add("Hide"); }
    }

    /// <summary>Calls lists "Load:unit" and "Show"; an ad loads at once and shows once.</summary>
    public class InterstitialAd
    {
        public static readonly List<string> Calls = new List<string>();
        readonly string unit;
        bool loaded;

        public InterstitialAd(string adUnitId) { unit = adUnitId; }
        public void LoadAd(AdRequest request) { Calls.Add("Load:" + unit); loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show() { Calls.Add("Show"); loaded = false; }
    }
}
