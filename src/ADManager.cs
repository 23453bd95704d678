using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Single instance that survives scene loads through DontDestroyOnLoad.
/// </summary>
public class ADManager : MonoSingleton<ADManager>
{
	System.Action<bool> OnVideoFinished = (a) => {};

    //ADMOB을 사용할 것인지 사용한다.
    bool isInit_ADMob = false;

    const string IOS_UnityAdsID = "YOUR_IOS_UNITY_ADS_GAME_ID";
    const string AOS_UnityAdsID = "YOUR_ANDROID_UNITY_ADS_GAME_ID";

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Init_Admob()
	{
		// Returns early once the flag is set. The game id follows the platform, and Unity Ads test
		// mode is on only in a development build.
		if (isInit_ADMob)
			return;

		Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? IOS_UnityAdsID : AOS_UnityAdsID, Debug.isDebugBuild);
		isInit_ADMob = true;
	}

    public void ViewBanner()
    {
        // Banner and interstitial calls do nothing while this flag is false.
        if (isInit_ADMob == false)
            return;

        // No banner is shown for players who bought ad removal or subscribed.
        if (DataManager.GetData.commonInfo.GetPurchasedNoAds())
            return;

        if (DataManager.GetData.commonInfo.GetPurcahsedSubscript())
            return;
        
        AdmobManager.Instance.ShowBanner();
    }

    public void CloseBanner()
    {
        if (isInit_ADMob == false)
            return;

        // Hiding skips the purchase checks, so the banner can always be closed once initialised.
        AdmobManager.Instance.HideBanner();
    }

	public void ViewInterstitail()
	{
        if (isInit_ADMob == false)
            return;

        if (DataManager.GetData.commonInfo.GetPurchasedNoAds())
			return;

		if (DataManager.GetData.commonInfo.GetPurcahsedSubscript())
			return;

		AdmobManager.Instance.ShowInterstitial();
	}

	///////////////////////////////// ADMOB

	// 배너 광고 이벤트 핸들러 메소드
	public void HandleOnAdLoaded(object sender, System.EventArgs args)
	{
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	public void HandleOnAdOpened(object sender, System.EventArgs args)
	{
	}

	public void HandleOnAdClosed(object sender, System.EventArgs args)
	{
	}

	public void HandleOnAdLeftApplication(object sender, System.EventArgs args)
	{
	}

	// 전면 광고 이벤트 핸들러 메소드
	public void HandleOnAdLoaded_Interstitial(object sender, System.EventArgs args)
	{
	}

	public void HandleOnAdFailedToLoad_Interstitial(object sender, AdFailedToLoadEventArgs args)
	{
	}

	public void HandleOnAdOpened_Interstitial(object sender, System.EventArgs args)
	{
	}

	public void HandleOnAdClosed_Interstitial(object sender, System.EventArgs args)
	{
	}

	public void HandleOnAdLeftApplication_Interstitial(object sender, System.EventArgs args)
	{
	}

    public void ViewVideo(System.Action<bool> callback)
    {
		// When offline the callback gets false straight away, and no ad is requested.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			if (callback != null)
				callback(false);
			return;
		}

        {
            UIController.isUnityAds = true;

            // Replaces any pending callback. A null callback is allowed because HandleShowResult
            // checks for it.
            OnVideoFinished = callback;

            // If the placement is not ready, nothing is shown and the callback gets false.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;

                Advertisement.Show("rewardedVideo", options);
            }
            else
                HandleShowResult(ShowResult.Failed);
        }
    }

    void HandleShowResult(ShowResult result)
	{
		bool show = false;
		// Only Finished counts as watched and is announced as View_UnityAd, which lifts the ad lock.
		// Skipped and Failed report false and lift it here.
		switch (result)
		{
		case ShowResult.Finished:
			show = true;
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}

		if (show)
			NJUtil.SendGameEvent(GameEventType.View_UnityAd);
		else
			UIController.isUnityAds = false;

		if (OnVideoFinished != null)
			OnVideoFinished(show);
	}
}
