/*
 * Drives whole game flows through the test host: pausing, the welcome-back gold popup and its
 * video paths, state announcements, tutorial steps, notices from other threads and Neon timers.
 * The tests start the game with TestGame, move simulated time with Host.Tick, Host.Frame and
 * GameHost.RunUntil, and tap buttons by calling their handlers directly. RoundTests.Heard records
 * events of the types it listens to; its Log holds each event, and Of gives the values recorded
 * for one type. Each test ends by asserting that Host.Errors is empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Neon;
using UnityEngine;
using Xunit;
using Heard = RoundTests.Heard;

public class FlowTests
{
    /// <summary>
    /// Leaves the main state with a tap, then waits up to 10 s of game time until GameController
    /// reaches GameStart, so callers begin in a running round.
    /// </summary>
    static void StartRound()
    {
        TestGame.StartToMain();
        TouchController.Instance.Touch_All();
        Assert.True(GameHost.RunUntil(() => GameController.Instance.m_currentState == GameController.InGameState.GameStart, 10f));
    }

    /// <summary>What GameManager sends after a long enough time away: the welcome popup for 90 minutes of gold.</summary>
    static Lobby_Popup_Welcome Welcome()
    {
        // Ninety minutes away is what makes the popup offer 150 gold, as the next test checks.
        TestGame.Player.GameEndTime = NJUtil.GetTime().AddMinutes(-90);
        NJUtil.SendGameEvent(GameEventType.View_Welcome);
        // The popup comes from the UI object that View_Welcome opened; it is not created here.
        return UIController.GetUIObject(PrefabName.Lobby_Popup_Welcome).GetComponent<Lobby_Popup_Welcome>();
    }

    [Fact]
    public void PauseDuringPlayHoldsTheRunAndThePauseButtonStopsTime()
    {
        StartRound();
        // Half a second lets the run pick up speed, so the speed > 0 check has something to hold
        // on to.
        Host.Tick(0.5f);
        Heard heard = Heard.Listen(GameEventType.InGamePause, GameEventType.InGameResume);
        BGManager run = BGManager.Instance;
        float speed = run.speed;
        Assert.True(speed > 0);

        // Going to the background stops the run (speed 0, score frozen); coming back restores the
        // same speed. Each change also sends InGamePause or InGameResume.
        Host.ApplicationPause(true);
        float score = run.m_Score;
        Host.Tick(0.5f);
        Assert.Equal(0, run.speed);
        Assert.Equal(score, run.m_Score);
        Host.ApplicationPause(false);
        Assert.Equal(speed, run.speed);
        Assert.Equal(new[] { GameEventType.InGamePause, GameEventType.InGameResume }, heard.Log.Select(e => e.type));

        // The pause button toggles Time.timeScale between 0 and 1, and at 0 the score stays still.
        TouchController.Instance.GamePause();
        Assert.Equal(0, Time.timeScale);
        score = run.m_Score;
        Host.Tick(0.5f);
        Assert.Equal(score, run.m_Score);
        TouchController.Instance.GamePause();
        Assert.Equal(1, Time.timeScale);
        // Any other scale counts as paused.
        Time.timeScale = 0.5f;
        TouchController.Instance.GamePause();
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WelcomeBackGoldAfterAMinuteAwayPaysInFourCoinBurstsThenOffersTheAd()
    {
        TestGame.StartToMain();
        UserCommonInfo player = TestGame.Player;
        // Listened to before the returns, so the empty log below proves that none of the first
        // three returns sent anything.
        Heard heard = Heard.Listen(GameEventType.View_Welcome, GameEventType.InGameResume, GameEventType.Gold_Effect, GameEventType.View_UI);
        // Gold is pending after 59 s, but that is too short.
        player.GameEndTime = NJUtil.GetTime().AddSeconds(-59);
        // A return counts as coming back from a pause, which is what checks the time away.
        Host.ApplicationPause(false);
        player.GameEndTime = NJUtil.GetTime().AddMinutes(-90);
        // Not while an ad shows or on the map.
        UIController.isUnityAds = true;
        Host.ApplicationPause(false);
        UIController.isUnityAds = false;
        GameManager.Instance.isStage = true;
        Host.ApplicationPause(false);
        GameManager.Instance.isStage = false;
        Assert.Empty(heard.Log);
        double coins = player.coin;

        // Ninety minutes away, no ad and not on the map: only this return opens the popup.
        Host.ApplicationPause(false);

        Assert.Single(heard.Log);
        Lobby_Popup_Welcome popup = UIController.GetUIObject(PrefabName.Lobby_Popup_Welcome).GetComponent<Lobby_Popup_Welcome>();
        Assert.Equal("150", popup.Label_Gold.text);
        popup.OnClickButton_OK();
        // After 0.3 s the gold is only partly paid, since it arrives in bursts.
        Host.Tick(0.3f);
        Assert.True(player.coin < coins + 150);
        Host.Tick(1.5f);
        // The four bursts add up to the label: 37 + 37 + 37 + 39 = 150, with the last one taking
        // the remainder.
        Assert.Equal(new object[] { 37, 37, 37, 39 }, heard.Of(GameEventType.Gold_Effect));
        Assert.Equal(coins + 150, player.coin);
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(TouchController.Instance.isWelcome);
        // After the gold, the only UI opened is the ad popup.
        Assert.Equal(new object[] { PrefabName.Popup_AD }, heard.Of(GameEventType.View_UI));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WelcomeDoublePaysTwiceOnlyForAWatchedVideoAndEscapeTakesTheGold()
    {
        TestGame.StartToMain();
        UserCommonInfo player = TestGame.Player;
        double coins = player.coin;
        Heard heard = Heard.Listen(GameEventType.Gold_Effect);
        Lobby_Popup_Welcome popup = Welcome();

        // A video that is not watched to the end pays nothing and leaves the popup open for
        // another try.
        Heyzap.HZIncentivizedAd.WatchToEnd = false;
        popup.OnClickButton_Double();
        Host.Tick(2f);
        Assert.Empty(heard.Log);
        Assert.True(popup.gameObject.activeSelf);
        Heyzap.HZIncentivizedAd.WatchToEnd = true;
        popup.OnClickButton_Double();
        Host.Tick(2f);
        // A watched video still pays in four bursts, but twice the sum: coins + 300.
        Assert.Equal(4, heard.Log.Count);
        Assert.Equal(coins + 300, player.coin);
        Assert.False(popup.gameObject.activeSelf);

        // The back key takes the gold once, however often it is pressed before the popup closes.
        Welcome();
        Host.PressKey(KeyCode.Escape);
        Host.Tick(0.2f);
        Host.PressKey(KeyCode.Escape);
        Host.Tick(2f);
        // 300 from the double plus 150 from this popup: the second Escape adds nothing.
        Assert.Equal(coins + 450, player.coin);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AFailedVideoLiftsTheAdLockSoBackCloseAndTheWelcomeBackWorkAgain()
    {
        TestGame.StartToMain();
        Lobby_Popup_Welcome popup = Welcome();
        // With no video available, the double button fails; the back tap that follows must still
        // close the popup.
        Heyzap.HZIncentivizedAd.Available = false;
        popup.OnClickButton_Double();
        TouchController.Instance.Touch_Close();
        Assert.False(popup.gameObject.activeSelf);

        // A new return still shows the welcome popup, so the failure left no ad lock behind.
        TestGame.Player.GameEndTime = NJUtil.GetTime().AddMinutes(-90);
        Host.ApplicationPause(false);
        Assert.True(popup.gameObject.activeSelf);
        // Heyzap not initialised: the same.
        ADManager2.Instance.heyzapObject.isInit = false;
        popup.OnClickButton_Double();
        TouchController.Instance.Touch_Close();
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StateManagerAnnouncesItsStatesAndCloseSkinReturnsToTheStateBefore()
    {
        // Reset instead of StartToMain, so the state machine is still at Invalid and its first
        // transition is recorded.
        TestGame.Reset();
        Heard heard = Heard.Listen(GameEventType.ChangeState);
        Assert.True(GameHost.StartGame());
        foreach (GameEventType sent in new[] { GameEventType.OnClickButton_GameStart, GameEventType.EndofZoomout, GameEventType.InRangedItemCheck_Complete,
            GameEventType.JumpStart, GameEventType.ReachedJumpHighPoint, GameEventType.InRangedItemCheck_Complete, GameEventType.Request_GameOver, GameEventType.DeathScene_End })
            NJUtil.SendGameEvent(sent);
        // Eight sent events and the start give seven transitions, so not every event moves the
        // state.
        Assert.Equal(new object[] { "Invalid>Init", "Init>Ready", "Ready>InPlay_Idle", "InPlay_Idle>InPlay_Jumping", "InPlay_Jumping>InPlay_Idle",
            "InPlay_Idle>GameOver", "GameOver>Init" }, heard.Of(GameEventType.ChangeState));

        GameController game = GameController.Instance;
        NJUtil.SendGameEvent(GameEventType.Open_Skin);
        Assert.Equal(GameController.InGameState.View_Skin, game.m_currentState);
        // A tap closes the skin view.
        TouchController.Instance.Touch_All();
        Assert.Equal(GameController.InGameState.None, game.m_currentState);
        Assert.True(Panel_UI.inst.Label_Start.gameObject.activeSelf);
        // With the option popup open, the state before the skin view is View_UI, and closing the
        // skin returns to it.
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_Option);
        NJUtil.SendGameEvent(GameEventType.Open_Skin);
        NJUtil.SendGameEvent(GameEventType.Close_Skin);
        Assert.Equal(GameController.InGameState.View_UI, game.m_currentState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TutorialManagerWalksItsLobbyInGameSkinAndStageSteps()
    {
        TestGame.StartToMain();
        UserCommonInfo player = TestGame.Player;
        TutorialManager tutorial = TutorialManager.Instance;
        Heard heard = Heard.Listen(GameEventType.TouchGaugeEvent, GameEventType.Tutorial_StopEnd);

        // Each call moves the lobby tutorial one step; the fourth ends it and clears
        // isLobbyTutorial.
        tutorial.SetLobbyTutorial();
        Assert.True(tutorial.Lobby_Right.activeSelf);
        tutorial.SetLobbyTutorial();
        Assert.Equal(TableManager.Instance.GetCaption("cp_tuto_ingame_007"), tutorial.Label_Tutorial.text);
        Assert.True(tutorial.Arrow_RIGHT.activeSelf);
        tutorial.SetLobbyTutorial();
        Assert.Equal("0/3", tutorial.Label_EXP.text);
        tutorial.SetLobbyTutorial();
        Assert.False(player.isLobbyTutorial);
        Assert.False(tutorial.TouchArea.activeSelf);

        // In-game: steps 2, 5 and 6 tap the gauge; the run resumes at step 2.
        BGManager.Instance.speed = 0;
        Player.Instance.runFx.SetActive(false);
        // Seven steps give three gauge taps and a single Tutorial_StopEnd.
        for (int i = 0; i < 7; i++)
            tutorial.SetInGameTutorial();
        Assert.Equal(3, heard.Of(GameEventType.TouchGaugeEvent).Length);
        Assert.Single(heard.Of(GameEventType.Tutorial_StopEnd));
        Assert.Equal(CustomData.Instance.RunSpeed, BGManager.Instance.speed);
        Assert.True(Player.Instance.runFx.activeSelf);
        Assert.False(tutorial.TouchArea.activeSelf);

        // Two steps each: the skin tutorial ends by hiding the tutorial object, the stage one by
        // hiding the touch area.
        tutorial.SetSkinTutorial();
        Assert.True(tutorial.Arrow_DOWN.activeSelf && !tutorial.Arrow_RIGHT.activeSelf);
        tutorial.SetSkinTutorial();
        Assert.False(tutorial.Tutorial_Object.activeSelf);
        tutorial.SetStageTutorial();
        Assert.Equal(TableManager.Instance.GetCaption("cp_tuto_ingame_008"), tutorial.Label_Tutorial.text);
        Assert.True(tutorial.Arrow_LEFT.activeSelf && tutorial.TouchArea.activeSelf);
        tutorial.SetStageTutorial();
        Assert.False(tutorial.TouchArea.activeSelf);
        // The in-game tutorial only ends on a win.
        player.isInGameTutorial = true;
        tutorial.InGameTutorialEnd();
        Assert.True(player.isInGameTutorial);
        player.isVictory = true;
        tutorial.InGameTutorialEnd();
        Assert.False(player.isInGameTutorial);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NoticeAndWaitShowFromAnyThreadOnBackProcessesNextUpdate()
    {
        TestGame.StartToMain();
        BackProcess back = BackProcess.inst;
        var done = new List<string>();
        // The calls run on a worker thread and are waited for, so nothing shows until the main
        // thread's next Update runs BackProcess's queue.
        Task.Run(() =>
        {
            NoticePanel.Show("Notice", "Server check");
            // The format arguments are applied, so "Saving {0}%" with 50 shows "Saving 50%".
            SystemWait.Show(1f, "Saving {0}%", 50);
            // Work queued by queued work runs in the same Update.
            BackProcess.AddProc(() => BackProcess.AddProc(() => done.Add("nested")));
        }).Wait();
        Assert.Empty(done);

        Host.Frame();
        Assert.Equal(new[] { "nested" }, done);
        Assert.True(back.notice.gameObject.activeSelf);
        Assert.Equal("Server check", back.notice.uiDesc.text);
        Assert.True(back.syswait.gameObject.activeSelf);
        Assert.Equal("Saving 50%", back.syswait.uiDesc.text);
        // The wait hides itself on the game clock; the notice waits for OK.
        Host.Tick(1.2f);
        Assert.False(back.syswait.gameObject.activeSelf);
        Assert.True(back.notice.gameObject.activeSelf);
        back.notice.OnOK();
        Assert.False(back.notice.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NeonTimersRunOnThePlayTimeClockAndWaitWhileItIsPaused()
    {
        TestGame.StartToMain();
        // Holds the timer components, so the test can check afterwards that they removed
        // themselves.
        GameObject go = new GameObject("Timers");
        var fired = new List<string>();
        var progress = new List<float>();
        int steps = 0;
        // 1.02 s lands on the first of two fixed steps in one frame; the delay fires once.
        MDelay.Begin(go, "once", 1.02f, () => fired.Add("first"));
        // The same title keeps the first delay.
        MDelay.Begin(go, "once", 0.1f, () => fired.Add("second"));
        // MMotion reports 0 as soon as it begins, before any tick.
        MMotion.Begin(go, 1f, rt => progress.Add(rt));
        Assert.Equal(new[] { 0f }, progress);
        // The update runs while its function returns true; ++steps < 4 is false on the fourth
        // call, so steps ends at 4.
        MUpdate.Begin(go, elapsed => ++steps < 4);
        try
        {
            Host.Tick(0.5f);
            PlayTime.SetPause(true);
            // Paused time does not count: after 0.5 + 0.4 s of play time the 1.02 s delay has
            // still not fired, and the extra 0.2 s (1.1 s in all) fires it.
            Host.Tick(2f);
            Assert.Empty(fired);
            PlayTime.SetPause(false);
            Host.Tick(0.4f);
            Assert.Empty(fired);
            Host.Tick(0.2f);
        }
        finally
        {
            // The clock is static, so it is reset even when an assertion fails, or other tests
            // would start paused.
            PlayTime.SetPause(false);
            PlayTime.basetime = 0;
        }
        Assert.Equal(new[] { "first" }, fired);
        Assert.Equal(1f, progress.Last());
        // The progress values never go down and end at exactly 1.
        Assert.Equal(progress.OrderBy(rt => rt), progress);
        Assert.Equal(4, steps);
        // Each removed itself when done; a delay with no action finished early goes too.
        Assert.Empty(go.GetComponents<MonoBehaviour>());
        // A delay with no action, finished early with true, is gone after one frame.
        MDelay.Begin(go, 5f, null);
        MDelay.Finish(go, true);
        Host.Frame();
        Assert.Empty(go.GetComponents<MonoBehaviour>());
        Assert.Empty(Host.Errors);
    }
}
