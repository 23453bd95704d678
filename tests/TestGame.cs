using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine, persistent folder, player and service stand-ins, with the example's scenes and prefabs.</summary>
public static class TestGame
{
    public static string DataPath;

    public static void Reset()
    {
        Host.Reset();
        // Each test process has its own folder, so runs at once don't meet; its earlier folders go at the first reset.
        string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        if (DataPath == null && Directory.Exists(root))
            Directory.Delete(root, true);
        DataPath = Path.Combine(root, Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("GAME_ASSET_SERVER", null);
        typeof(DataManager).GetField("gameData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(AssetBundleManager).GetField("OnCompleteAssetBundle", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var procs = (Neon.ReturnProc)typeof(BackProcess).GetField("procs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        procs.proc.Clear();
        Neon.PlayTime.SetPause(false);
        Neon.PlayTime.speed = 1f;
        Neon.PlayTime.basetime = 0f;
        UIController.LoadobjectDict.Clear();
        UIController.isUnityAds = UIController.isResultBox = UIController.isLevelUp = UIController.isOption = UIController.isLanguage = false;
        Social.Reset();
        Facebook.Unity.FB.Reset();
        UnityEngine.Advertisements.Advertisement.Reset();
        Heyzap.HeyzapAds.Reset();
        AndroidJavaObject.Log.Clear();
        GooglePlayGames.PlayGamesPlatform.Calls.Clear();
        GoogleMobileAds.Api.BannerView.Calls.Clear();
        GoogleMobileAds.Api.InterstitialAd.Calls.Clear();
        GameHost.Register();
    }

    /// <summary>Title scene to a running MainScene with the tables loaded.</summary>
    public static void StartToMain()
    {
        Reset();
        Assert.True(GameHost.StartGame());
    }

    public static UserCommonInfo Player { get { return DataManager.GetData.commonInfo; } }
}
