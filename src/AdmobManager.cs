using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The game's AdMob wrapper: a banner at the bottom, loaded on first show, and an interstitial
/// that is loaded anew after each show. ADManager calls it once it is initialised.
/// </summary>
public class AdmobManager : MonoSingleton<AdmobManager>
{
    const string BannerID = "YOUR_ADMOB_BANNER_ID";
    const string InterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";

    BannerView banner;
    InterstitialAd interstitial;

    public void ShowBanner()
    {
        if (banner == null)
        {
            banner = new BannerView(BannerID, AdSize.Banner, AdPosition.Bottom);
            banner.LoadAd(new AdRequest.Builder().Build());
        }
        banner.Show();
    }

    public void HideBanner()
    {
        // Nothing to hide before the first banner.
        if (banner != null)
            banner.Hide();
    }

    public void ShowInterstitial()
    {
        if (interstitial == null)
        {
            interstitial = new InterstitialAd(InterstitialID);
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            interstitial = null;
        }
    }
}
