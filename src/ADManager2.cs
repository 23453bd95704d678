/*
 * Shows Heyzap banner, interstitial and rewarded video ads, doing nothing until heyzapObject
 * reports it is initialised. Banners and interstitials are also skipped once the player owns the
 * no-ads purchase or a subscription. ViewVideo wraps the caller's callback so a watched video
 * sends View_UnityAd and an unwatched one clears UIController.isUnityAds. It then registers a
 * network listener and a display listener that share that wrapped callback and report the result
 * once. FetchVideo and ShowVideo form a second path on the "Rewarded" tag: a fetch that becomes
 * available shows the video, and ShowVideo refetches after each result.
 */
using UnityEngine;
using Heyzap;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

public class ADManager2 : MonoBehaviour
{

	public static ADManager2 Instance;

    const string IOS_UnityAdsID = "YOUR_IOS_UNITY_ADS_GAME_ID";
    const string AOS_UnityAdsID = "YOUR_ANDROID_UNITY_ADS_GAME_ID";

    //ADMOB을 사용할 것인지 사용한다.
    bool isInit = false;

    public AdManager heyzapObject;
    public Text txtResult;

	string _REWARDED_ = "Rewarded";

    bool availableBanner;
    /// <summary>
    /// Per-format availability and fetch flags; isFetchWait is true only while a FetchVideo request
    /// is pending.
    /// </summary>
    bool availableIterstitial;
    bool availableVideo;

    System.Action<bool> OnVideoFinished = (a) => {};

    bool isPreFetch;
    bool isFirstAds = true;
    bool isFetchWait;

    /// <summary>
    /// Only resets isFirstAds, and only once heyzapObject is initialised.
    /// </summary>
    public void Init_Admob()
    {
        if(heyzapObject.isInit == false)
        {
            return;
        }

        isFirstAds = true;
    }

    public void ViewBanner()
    {
		if (DataManager.GetData.commonInfo.GetPurchasedNoAds())
			return;

		if (DataManager.GetData.commonInfo.GetPurcahsedSubscript())
			return;

        if (heyzapObject.isInit == false)
        {
            return;
        }

        // Selects the banner format on heyzapObject before ShowButton; CloseBanner uses the same
        // selection before HideButton.
        heyzapObject.BannerSelected(true);
        heyzapObject.BannerPositionBottom(true);
        heyzapObject.ShowButton();

    }

    public void CloseBanner()
    {
        if (heyzapObject.isInit == false)
        {
            return;
        }

        heyzapObject.BannerSelected(true);
        heyzapObject.HideButton();
    }

    public void ViewInterstitail()
    {
		if (DataManager.GetData.commonInfo.GetPurchasedNoAds())
			return;

		if (DataManager.GetData.commonInfo.GetPurcahsedSubscript())
			return;

        if (heyzapObject.isInit == false)
            return;

        DebugPanel.Log("#### Interstitail");
        // The "default" tag matches the one PreInterstitial fetches.
        HZShowOptions options = new HZShowOptions();
        options.Tag = "default";
        HZInterstitialAd.ShowWithOptions(options);
    }

    public void PreInterstitial()
    {
        if (heyzapObject.isInit == false)
            return;

        {
            HZInterstitialAd.Fetch("default");
        }
    }

    public void PreFetchVideo()
    {
        if (heyzapObject.isInit == false)
            return;

        // Skipped while isPreFetch is set; ShowVideo clears it before calling here again after
        // each result.
        if (isPreFetch)
            return;

        heyzapObject.IncentivizedSelected(true);
        heyzapObject.FetchButton();
    }

    public void ShowVideo(System.Action<bool> callback)
    {
        DebugPanel.Log("## IncentivizedAd SHOW");

		// This display listener reports the result and then fetches the next video, so one is
		// queued for the following ShowVideo.
		HZIncentivizedAd.SetDisplayListener((string adState, string adTag) =>
        {
            DebugPanel.Log("@@ show : {0}", adState);

            if (adState == HZIncentivizedAd.AdState.INCENTIVIZED_RESULT_COMPLETE)
            {
                callback(true);

                isPreFetch = false;
                PreFetchVideo();
            }
            if (adState == HZIncentivizedAd.AdState.INCENTIVIZED_RESULT_INCOMPLETE)
            {
                callback(false);

                isPreFetch = false;
                PreFetchVideo();
            }
        });

        HZIncentivizedShowOptions opts = new HZIncentivizedShowOptions();
        opts.Tag = _REWARDED_;
        opts.IncentivizedInfo = "test app incentivized info!";

        HZIncentivizedAd.ShowWithOptions(opts);
    }

	public void FetchVideo(System.Action<bool> callback)
	{
		DebugPanel.Log("## IncentivizedAd REFETCH");

		HZIncentivizedAd.SetDisplayListener((string adState, string adTag) =>
			{
				DebugPanel.Log("@@ refetch : {0}", adState);

				// States are matched by substring, so any state containing "available" shows the
				// video at once through ShowVideo, which installs its own display listener.
				if (adState.Contains("available")) 
				{
					isFetchWait = false;

					ShowVideo (callback);
				}

				if(adState.Contains("fetch_failed"))
				{
					isFetchWait = false;

					// A failed fetch raises the tooltip keyed "cp_notenoughAds".
					NJUtil.SendGameEvent(GameEventType.BigTooltip, null, "cp_notenoughAds");
				}
			});

		// Set before Fetch so it is already true when either listener branch clears it.
		isFetchWait = true;

		HZIncentivizedAd.Fetch (_REWARDED_);
	}

    public void ViewVideo(System.Action<bool> callback)
    {
        // Reports false straight to the caller, before the lock is set and before the wrapper
        // exists.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            callback(false);
            return;
        }

        // Set even when Heyzap is not initialised; the failed call lifts it again.
        UIController.isUnityAds = true;

        // The video has closed: a watched one is announced as View_UnityAd (the mission counts it and
        // the ad lock lifts); an unwatched one only lifts the lock.
        System.Action<bool> reply = callback;
        // The caller's delegate is kept in reply because this lambda captures the variable
        // callback, which it replaces; calling callback inside would call the wrapper again.
        callback = (watched) =>
        {
            if (watched)
                NJUtil.SendGameEvent(GameEventType.View_UnityAd);
            else
                UIController.isUnityAds = false;
            reply(watched);
        };

        if (heyzapObject.isInit == false)
        {
            callback(false);
            return;
        }

		DebugPanel.Log("## IncentivizedAd SHOW");

        // Both listeners share the captured callback and set it to null after using it, so the
        // caller hears once. For example, a network COMPLETE followed by a display COMPLETE calls
        // reply(true) only once.
        HeyzapAds.SetNetworkCallbackListener((network, message) =>
        {
            DebugPanel.Log("@@ network : {0}", message);

			if(message ==  HZIncentivizedAd.AdState.INCENTIVIZED_RESULT_COMPLETE)
			{
				if (callback != null)
					callback(true);

				callback = null;
			}

			if(message == HZIncentivizedAd.AdState.INCENTIVIZED_RESULT_INCOMPLETE)
			{	
				if(callback != null)
					callback(false);

				callback = null;
			}
		});

        HZIncentivizedAd.SetDisplayListener((string adState, string adTag) =>
            {
                DebugPanel.Log("@@ display : {0}", adState);

				if(adState ==  HZIncentivizedAd.AdState.INCENTIVIZED_RESULT_COMPLETE)
				{
					if (callback != null)
						callback(true);

					callback = null;
				}

				// Unlike the network listener, the display listener also counts FAILED as
				// unwatched.
				if(adState == HZIncentivizedAd.AdState.INCENTIVIZED_RESULT_INCOMPLETE || adState == HZIncentivizedAd.AdState.FAILED)
				{	
					if(callback != null)
						callback(false);

					callback = null;
				}
            });

        // Selecting the incentivized format before ShowButton makes the button act on the rewarded
        // video rather than the banner.
        heyzapObject.IncentivizedSelected(true);
        heyzapObject.ShowButton();
	}

    //API callback
    void HandleShowResult(ShowResult result)
    {
        // Finished maps to true and Skipped or Failed to false; the result goes to
        // OnVideoFinished, which starts as a no-op.
        bool show = false;
        switch (result)
        {
            case ShowResult.Finished:
                show = true;
                break;
            case ShowResult.Skipped:
                show = false;
                break;
            case ShowResult.Failed:
                show = false;
                break;
        }

        if (OnVideoFinished != null)
            OnVideoFinished(show);
    }

    public void ShowMessage(string msg)
    {
        if(txtResult != null)
            txtResult.text = msg;
    }

    public void ViewVideoTest()
    {
        // Writes "failed" or "check show" to txtResult.
        ViewVideo((show) =>
                  {
                      if (txtResult != null)
                          txtResult.text = (show == false) ? "failed" : "check show";
                  });
    }



    void Awake()
    {
        // Each Awake overwrites Instance, so the last object to wake is the one reached.
        Instance = this;
    }

	void Start ()
    {
    }

    void Update()
    {
    }
}
