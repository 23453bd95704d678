/*
 * Persistent game controller holding inspector toggles for build and test options. On Awake it
 * registers for StartGame and caps the frame rate at 60. On StartGame it initialises tables and,
 * in TitleScene, classifies the screen aspect and starts the asset bundle download. Success
 * initialises audio, purchasing and local push, then loads MainScene. Pause and quit save the end
 * time and user data. A resume outside play may show a welcome popup.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : EventSingleton<GameManager>
{
    public ProjectType projectType;

    public bool isAssetBundle;

    public bool isCacheClear;

    public bool useLog_BUILD;

    public bool isAutoInsane;

    public bool is100Food;

    public bool FREEFOOD;

    public bool IsPlaying;

    public bool isStage;

    public bool PlayTutorial;

    public TutorialManager2.STEP startTuto;

    public bool resetTutoState;

    public int addHappyPoint;

    public bool addStartItem;

    public bool succMission;

    public bool getAllItemCity;

    public bool resetGaugeTuto;

    public bool testGauge;

    public Player.TYPE testGaugeType;


    public bool testAnalytics;

    // 광고 제거 테스팅
    public bool setNoADS;

    public bool Use_Subscription;


    public ResolutionType currentResolution;

    private bool isAssetBundleInit;
    public bool IsAssetBundleInit
    {
        get { return isAssetBundleInit; }
    }

    private void Awake()
    {
        var instance = GameManager.Instance;

        // Registration only hooks this handler; GoToMain runs when some sender raises StartGame.
        RegisterGameEvent(GameEventType.StartGame, null);

        Application.targetFrameRate = 60;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        ADManager2.Instance.Init_Admob();
    }

    private IEnumerator GoToMain()
    {
        // Resolution check and download happen only from TitleScene; from other scenes the
        // coroutine just yields once.
        if (SceneManager.GetActiveScene().name == "TitleScene")
        {
            // 해상도 체크
            CheckResolution();

            // 에셋번들 다운로드
            DownloadAssetBundle();
        }

        yield return null;
    }

    void OnApplicationPause(bool pause)
    {
        if (!DataManager.IsNull)
        {
            if (pause)
            {
                // The end time is saved before pausing so that a later resume can measure how long
                // the player was away.
                DataManager.GetData.commonInfo.GameEndTime = NJUtil.GetTime();
                DataManager.SetUserData();

                if (IsPlaying == true)
                {
                    NJUtil.SendGameEvent(GameEventType.InGamePause, null);
                }
            }
            else
            {
                if (IsPlaying == true)
                {
                    NJUtil.SendGameEvent(GameEventType.InGameResume, null);
                }
                else
                {
                    // Welcome needs welcome gold above 0, not being in a stage, at least 60
                    // seconds away and no Unity ad showing; an absence of 45 seconds shows
                    // nothing.
                    var time_span  = NJUtil.GetTime() - DataManager.GetData.commonInfo.GameEndTime;

                    if (DataManager.GetData.commonInfo.CheckWelcomeGold() > 0 &&  isStage == false && (int)time_span.TotalSeconds >= 60 && UIController.isUnityAds == false)
                    {
                        NJUtil.SendGameEvent(GameEventType.View_Welcome, null);
                    }
                }
                // Runs on every resume while user data exists, whether or not a game is in
                // progress.
                FaceBookManager.Instance.FacebookConnect();
            }
        }
    }

    void OnApplicationQuit()
    {
        // Without loaded user data nothing is saved on quit.
        if (DataManager.IsNull)
            return;
        DataManager.GetData.commonInfo.GameEndTime = NJUtil.GetTime();
        DataManager.SetUserData();
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent(null);
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.StartGame:
                StartCoroutine(GoToMain());

                // After a successful download OnCompleteAssetBundle calls TableManager.Init again,
                // so on that path it runs twice.
                TableManager.Instance.Init();

                break;
        }
    }

    private void CheckResolution()
    {
        // Aspect is width over height: 1.333 gives 4v3, 1.5 gives 16v10, 1.7778 (still under 1.78)
        // gives 16v9, 2.0 gives 18v9, 2.055 gives 18.5v9, 2.1667 gives 19.5v9, and anything from
        // 2.17 up falls back to 16v9.
        if (UICamera.mainCamera.aspect <= 1.34f)
        {
            currentResolution = ResolutionType.resolution_4v3;
        }
        else if (UICamera.mainCamera.aspect <= 1.6f)
        {
            currentResolution = ResolutionType.resolution_16v10;
        }
        else if (UICamera.mainCamera.aspect < 1.78f)
        {
            currentResolution = ResolutionType.resolution_16v9;
        }
        else if (UICamera.mainCamera.aspect <= 2f)
        {
            currentResolution = ResolutionType.resolution_18v9;
        }
        else if (UICamera.mainCamera.aspect < 2.06f)
        {
            currentResolution = ResolutionType.resolution_18_5v9;
        }
        else if (UICamera.mainCamera.aspect < 2.17f)
        {
            currentResolution = ResolutionType.resolution_19_5v9;
        }
        else
        {
            currentResolution = ResolutionType.resolution_16v9;
        }
    }

    private void DownloadAssetBundle()
    {
        // Subscribing before StartDownload ensures completion is not missed; the handler removes
        // itself, so it fires once per download.
        AssetBundleManager.OnCompleteAssetBundle += OnCompleteAssetBundle;
        AssetBundleManager.Instance.StartDownload();
    }

    private void OnCompleteAssetBundle(bool isSuccess)
    {
        AssetBundleManager.OnCompleteAssetBundle -= OnCompleteAssetBundle;

        // On failure the flag stays false and no subsystem init or scene load happens in this
        // class.
        isAssetBundleInit = isSuccess;

        if (isSuccess)
        {
            TableManager.Instance.Init();
            AudioManager.Instance.Init();
            // Purchasing is initialised only on mobile platforms.
            if (Application.isMobilePlatform)
                PaymentManager.Instance.InitializePurchasing();
            NotificationManager.Instance.Init_LocalPush();
            StartCoroutine(LoadMainScene());
        }
    }

    private IEnumerator LoadMainScene()
    {
        var asyncOperation = SceneManager.LoadSceneAsync("MainScene");
        // With activation disallowed, Unity holds progress at 0.9 and never sets isDone, so the
        // loop exits at 0.9 and activation is then released.
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone && asyncOperation.progress < 0.9f)
        {
            yield return null;
        }

        asyncOperation.allowSceneActivation = true;

        yield return asyncOperation;
    }
}
