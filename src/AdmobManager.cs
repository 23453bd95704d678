using UnityEngine;

/// <summary>
/// The game's AdMob wrapper, a stand-in for the ad service: the SDK's banner and interstitial views
/// are not here, so it keeps their state itself: whether the banner shows and how many
/// interstitials were shown. ADManager calls it once it is initialised.
/// </summary>
public class AdmobManager : MonoSingleton<AdmobManager>
{
    public bool isBannerShown;
    public int interstitialCount;

    public void ShowBanner()
    {
        isBannerShown = true;
    }

    public void HideBanner()
    {
        isBannerShown = false;
    }

    public void ShowInterstitial()
    {
        interstitialCount++;
    }
}
