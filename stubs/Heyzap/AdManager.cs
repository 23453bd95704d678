// Stand-in for the Heyzap sample-scene AdManager behaviour (customised with isInit): forwards its buttons to the Heyzap stand-ins.
using Heyzap;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public enum AdType { Interstitial, Incentivized, Banner }

    public bool isInit;
    public AdType SelectedAdType;
    public string adTag = "default";

    string bannerPosition = HZBannerShowOptions.POSITION_TOP;

    void Start() { isInit = true; }

    public void BannerSelected(bool check) { if (check) SelectedAdType = AdType.Banner; }

    public void IncentivizedSelected(bool check) { if (check) SelectedAdType = AdType.Incentivized; }

    public void BannerPositionBottom(bool check) { if (check) bannerPosition = HZBannerShowOptions.POSITION_BOTTOM; }

    public void ShowButton()
    {
        switch (SelectedAdType)
        {
            case AdType.Interstitial:
                HZInterstitialAd.ShowWithOptions(new HZShowOptions { Tag = adTag });
                break;
            case AdType.Incentivized:
                HZIncentivizedAd.ShowWithOptions(new HZIncentivizedShowOptions { Tag = adTag });
                break;
            case AdType.Banner:
                HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Tag = adTag, Position = bannerPosition });
                break;
        }
    }

    public void HideButton()
    {
        if (SelectedAdType == AdType.Banner)
            HZBannerAd.Hide();
    }

    public void FetchButton()
    {
        if (SelectedAdType == AdType.Interstitial)
            HZInterstitialAd.Fetch(adTag);
        else if (SelectedAdType == AdType.Incentivized)
            HZIncentivizedAd.Fetch(adTag);
    }
}
