using UnityEngine;

/// <summary>
/// The game's AdMob wrapper. The SDK's banner and interstitial views are not here, so it keeps
/// their state itself: whether the banner shows and how many interstitials were shown.
/// </summary>
public class AdmobManager : MonoSingleton<AdmobManager>
{
    public bool isInit;
    public bool isBannerShown;
    public int interstitialCount;

    void Awake()
    {
        // The SDK needs no set-up here, so the ads are ready once the object is awake.
        isInit = true;
    }

    public void ShowBanner()
    {
        if (isInit)
            isBannerShown = true;
    }

    public void HideBanner()
    {
        isBannerShown = false;
    }

    public void ShowInterstitial()
    {
        if (isInit)
            interstitialCount++;
    }
}
