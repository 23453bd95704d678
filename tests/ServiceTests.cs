/*
 * Drives the ad, sign-in, leaderboard, Facebook and vibration code against recording fakes. Each
 * fake keeps a list of calls and has switches such as Available, Ready, WatchToEnd or
 * AuthenticateSucceeds. Every test asserts the exact calls a manager made and the answers its
 * callbacks got. ADManager2 goes through Heyzap; ADManager goes through the AdMob banner and
 * interstitial with Unity Ads for video. Both are expected to skip banners and interstitials for
 * no-ads buyers and subscribers, while rewarded video stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Records the text of each BigTooltip game event, so a test can see which messages reached the
    /// player.
    /// </summary>
    class Tooltips : GameEventHandler
    {
        public List<string> Texts = new List<string>();
        void Awake() { RegisterGameEvent(GameEventType.BigTooltip); }
        public override void HandleGameEvent(GameEvent ge) { Texts.Add(ge.ReadString()); }
    }

    [Fact]
    public void HeyzapBannerInterstitialBeforeEachRoundAndRewardedVideo()
    {
        TestGame.StartToMain();
        ADManager2 ads = ADManager2.Instance;

        // A touch is expected to prefetch an interstitial before any is shown.
        TouchController.Instance.Touch_All();
        Assert.Equal(new[] { "Fetch:default" }, HZInterstitialAd.Calls);

        ads.ViewBanner();
        ads.CloseBanner();
        ads.ViewInterstitail();
        Assert.Equal(new[] { "ShowWithOptions:bottom", "Hide" }, HZBannerAd.Calls);
        Assert.Equal(new[] { "Fetch:default", "ShowWithOptions:default" }, HZInterstitialAd.Calls);

        List<bool> results = new List<bool>();
        ads.ViewVideo(results.Add);
        // The first video plays to the end and answers true; with WatchToEnd off, the second
        // answers false.
        HZIncentivizedAd.WatchToEnd = false;
        ads.ViewVideo(results.Add);
        Assert.Equal(new[] { true, false }, results);
        Assert.False(UIController.isUnityAds);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RewardedVideoAnswersOnceRefetchesAndFailsWithoutNetworkOrInit()
    {
        TestGame.StartToMain();
        ADManager2 ads = ADManager2.Instance;
        Tooltips tips = new GameObject("tips").AddComponent<Tooltips>();
        List<bool> results = new List<bool>();

        // The network listener reporting after the display listener does not call back again.
        ads.ViewVideo(results.Add);
        HeyzapAds.NetworkListener("net", HZIncentivizedAd.AdState.INCENTIVIZED_RESULT_INCOMPLETE);
        // results keeps one entry, so each view answers its callback once.
        Assert.Equal(new[] { true }, results);

        // Refetch: shows as soon as the video is available, then prefetches the next one.
        HZIncentivizedAd.Calls.Clear();
        ads.FetchVideo(results.Add);
        Assert.Equal(new[] { true, true }, results);
        // The order is fetch under Rewarded, show, then a default prefetch for the next view.
        Assert.Equal(new[] { "Fetch:Rewarded", "ShowWithOptions:Rewarded", "Fetch:default" }, HZIncentivizedAd.Calls);

        HZIncentivizedAd.Available = false;
        ads.FetchVideo(results.Add);
        // With no video available, the player gets the cp_notenoughAds tooltip and results gains
        // nothing.
        Assert.Equal(new[] { "cp_notenoughAds" }, tips.Texts);

        HZIncentivizedAd.Calls.Clear();
        Application.internetReachability = NetworkReachability.NotReachable;
        ads.ViewVideo(results.Add);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ads.heyzapObject.isInit = false;
        ads.ViewVideo(results.Add);
        ads.ViewBanner();
        // Offline and uninitialised views answer false at once; neither they nor the banner reach
        // a Heyzap fake.
        Assert.Equal(new[] { true, true, false, false }, results);
        Assert.Empty(HZIncentivizedAd.Calls);
        Assert.Empty(HZBannerAd.Calls);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UnityAdsRewardedVideoAndAdmobOnceInitialised()
    {
        TestGame.StartToMain();
        ADManager ads = ADManager.Instance;
        List<bool> results = new List<bool>();

        ads.ViewBanner();
        ads.ViewInterstitail();
        ads.CloseBanner();
        Assert.Empty(BannerView.Calls);
        Assert.Empty(InterstitialAd.Calls);

        // On an iPhone, Unity Ads starts with the iOS game id.
        Application.platform = RuntimePlatform.IPhonePlayer;
        ads.Init_Admob();
        Assert.Equal(new[] { "Initialize:YOUR_IOS_UNITY_ADS_GAME_ID" }, Advertisement.Calls);
        ads.ViewBanner();
        ads.CloseBanner();
        ads.ViewBanner();
        ads.ViewInterstitail();
        ads.ViewInterstitail();
        // The banner loads once and is then only shown and hidden, while each interstitial loads
        // again before it shows.
        Assert.Equal(new[] { "Load:YOUR_ADMOB_BANNER_ID", "Show", "Hide", "Show" }, BannerView.Calls);
        Assert.Equal(new[] { "Load:YOUR_ADMOB_INTERSTITIAL_ID", "Show", "Load:YOUR_ADMOB_INTERSTITIAL_ID", "Show" }, InterstitialAd.Calls);

        foreach (ShowResult result in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.Result = result;
            ads.ViewVideo(results.Add);
            // Watched or not, the closed video lifts the ad lock.
            Assert.False(UIController.isUnityAds);
        }
        // Not ready: nothing is shown and the answer is false, with the lock lifted; offline: false at once.
        Advertisement.Ready = false;
        ads.ViewVideo(results.Add);
        Assert.False(UIController.isUnityAds);
        Application.internetReachability = NetworkReachability.NotReachable;
        ads.ViewVideo(results.Add);
        // Only Finished counts as watched. Skipped, failed, not ready and offline all answer
        // false, and only the first three reached Show.
        Assert.Equal(new[] { true, false, false, false, false }, results);
        Assert.Equal(3, Advertisement.Calls.Count(c => c == "Show:rewardedVideo"));
    }

    [Fact]
    public void NoBannerOrInterstitialForANoAdsBuyerOrASubscriber()
    {
        TestGame.StartToMain();
        ADManager.Instance.Init_Admob();
        PaymentManager.Instance.SetNoAds();
        // The first pass runs as a no-ads buyer after SetNoAds; the second clears isNoAds and sets
        // isSubscription.
        for (int buyer = 0; buyer < 2; buyer++)
        {
            ADManager2.Instance.ViewBanner();
            ADManager2.Instance.ViewInterstitail();
            ADManager.Instance.ViewBanner();
            ADManager.Instance.ViewInterstitail();
            TestGame.Player.isNoAds = false;
            TestGame.Player.isSubscription = true;
        }
        Assert.Empty(HZBannerAd.Calls);
        Assert.Empty(HZInterstitialAd.Calls);
        Assert.Empty(BannerView.Calls);
        Assert.Empty(InterstitialAd.Calls);

        // A rewarded video stays open to them.
        bool watched = false;
        ADManager2.Instance.ViewVideo(ok => watched = ok);
        Assert.True(watched);
    }

    [Fact]
    public void SignInOpensTheLeaderboardAndAchievementViews()
    {
        // Unlocking and scores through the service: PlayerDataTests.
        TestGame.StartToMain();
        Assert.Equal("Player", GameServiceManager.userName);
        Assert.True(GameServiceManager.Instance.IsLogin);
        Assert.Contains("Activate", PlayGamesPlatform.Calls);
        GameServiceManager.Instance.ShowLeaderBoardUI(null);
        GameServiceManager.Instance.ShowAchievementUI(null);
        // Both views use the start-up sign-in without authenticating again.
        Assert.Equal(new[] { "Authenticate", "ShowLeaderboardUI", "ShowAchievementsUI" }, Social.Calls);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FailedSignInReportsNothingAndCallsTheFailCallback()
    {
        TestGame.Reset();
        // Sign-in fails from the start, and a name is preset to check that the failure leaves it
        // alone.
        Social.AuthenticateSucceeds = false;
        GameServiceManager.userName = "JOHN";
        PlayGamesPlatform.Calls.Clear();
        Assert.True(GameHost.StartGame());
        GameServiceManager services = GameServiceManager.Instance;
        int failed = 0;

        Assert.True(services.lastFailed);
        Assert.Equal("JOHN", GameServiceManager.userName);
        DataManager.GetData.achievementInfo.UpdateData(TableManager.Instance.achievement_table.achievement_list, AchievementType.KILL, 5);
        // Each view authenticates again, fails and runs its fail callback. That gives failed 2 and
        // three Authenticate calls in all, counting the start-up one.
        services.ShowLeaderBoardUI(() => failed++);
        services.ShowAchievementUI(() => failed++);
        // After a failure the trophy does not ask again on the way back to the lobby.
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Host.Tick(0.6f);

        Assert.Equal(2, failed);
        Assert.Empty(DataManager.GetData.achievementInfo.submitList);
        Assert.Equal(new[] { "Authenticate", "Authenticate", "Authenticate" }, Social.Calls);
        // The trophy's lobby refresh is expected to load no scores after the failure.
        Assert.DoesNotContain(PlayGamesPlatform.Calls, c => c.StartsWith("LoadScores"));

        Social.AuthenticateSucceeds = true;
        // Once sign-in succeeds, the view opens and lastFailed clears without the fail callback.
        services.ShowAchievementUI(() => failed++);
        Assert.Equal("ShowAchievementsUI", Social.Calls.Last());
        Assert.False(services.lastFailed);
        Assert.Equal(2, failed);
    }

    [Fact]
    public void TrophyTierFollowsTheRankAndPlaysItsEffectOnlyWhenTheTierChanges()
    {
        TestGame.StartToMain();
        UI_Trophy trophy = UI_Trophy.inst;
        // A round reports its combo; the return to the lobby refreshes the rank half a second later.
        for (int round = 0; round < 2; round++)
        {
            // The effect is switched off first, so its state afterwards shows whether this round
            // turned it on.
            trophy.uiEffect.gameObject.SetActive(false);
            Assert.True(GameHost.PlayRound(0.97f, null));
            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Result);
            Host.Tick(0.6f);
            Assert.Equal(1, trophy.rank);
            Assert.Equal("1", trophy.uiNumber.text);
            Assert.True(trophy.uiTrophyCrown.activeSelf);
            // Rank 1 shows the crown both times, but the effect plays only in the first round,
            // when the tier changes.
            Assert.Equal(round == 0, trophy.uiEffect.gameObject.activeSelf);
        }

        GameObject[] tiers = { trophy.uiTrophyCrown, trophy.uiTrophyGold, trophy.uiTrophySilver, trophy.uiTrophyBronze };
        // Rank 10 gives gold, 100 silver, 5000 bronze; 101 follows 5000 in the same bronze tier,
        // so no effect plays.
        foreach (var (rank, tier, effect) in new[] { (10, 1, true), (100, 2, true), (5000, 3, true), (101, 3, false) })
        {
            trophy.uiEffect.gameObject.SetActive(false);
            trophy.rank = rank;
            trophy.UpdateTrophy();
            Assert.Equal(new[] { tier }, Enumerable.Range(0, 4).Where(i => tiers[i].activeSelf));
            Assert.Equal(effect, trophy.uiEffect.gameObject.activeSelf);
        }

        // Through Social, the player's own score is loaded however far down the board it ranks.
        for (int i = 0; i < 11; i++)
            Social.AddScore("board", "rival-" + i, 100000 + i);
        Social.AddScore("board", Social.localUser.id, 10);
        trophy.UpdateRank_Service_Social("board");
        // Eleven rivals outscore the player's 10, giving rank 12.
        Assert.Equal(12, trophy.rank);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FacebookActivatesOnStartAndEveryResumeLogsInAndLogsEvents()
    {
        TestGame.StartToMain();
        Assert.Equal(new[] { "Init", "ActivateApp" }, FB.Calls);

        Host.ApplicationPause(true);
        Host.ApplicationPause(false);
        Host.ApplicationPause(true);
        Host.ApplicationPause(false);
        FaceBookManager.Instance.facebookLogin();
        FaceBookManager.Instance.Send_FaceBookLog("clear_city");

        // Each resume adds one ActivateApp and a pause adds none; login asks only for
        // public_profile.
        Assert.Equal(new[] { "Init", "ActivateApp", "ActivateApp", "ActivateApp", "LogInWithReadPermissions:public_profile", "LogAppEvent:clear_city" }, FB.Calls);
        Assert.True(FB.IsLoggedIn);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void VibrationAsksTheVibratorService()
    {
        TestGame.Reset();
        // Vibrate asks for 400 ms, Pop 100 and Peek 50. Nope sends six 50 ms steps with repeat -1.
        // VibratePattern(2, 10, 20) passes 10 and 20 as the pattern and 2 as the repeat index.
        Vibration.Init();
        Vibration.Vibrate();
        Vibration.VibratePop();
        Vibration.VibratePeek();
        Vibration.VibrateNope();
        Vibration.VibratePattern(2, 10, 20);
        Vibration.Cancel();
        Assert.True(Vibration.HasVibrator());
        AndroidJavaObject.DeviceHasVibrator = false;
        // The switch is restored in finally, so later tests still see a vibrator.
        try { Assert.False(Vibration.HasVibrator()); }
        finally { AndroidJavaObject.DeviceHasVibrator = true; }

        Assert.Equal(new[] { "vibrate(400)", "vibrate(100)", "vibrate(50)", "vibrate([50, 50, 50, 50, 50, 50], -1)", "vibrate([10, 20], 2)",
            "cancel()", "hasVibrator()", "hasVibrator()" }, AndroidJavaObject.Log);
    }
}
