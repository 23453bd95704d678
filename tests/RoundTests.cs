using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>Hears the game events of the given types: when each went out and its first payload value.</summary>
    internal class Heard : GameEventHandler
    {
        static readonly FieldInfo Stream = typeof(GameEvent).GetField("stream", BindingFlags.NonPublic | BindingFlags.Instance);
        public readonly List<(GameEventType type, float time, object value)> Log = new List<(GameEventType, float, object)>();
        public Func<float> Probe;
        public float Peak;

        public static Heard Listen(params GameEventType[] types)
        {
            Heard heard = new GameObject("Heard").AddComponent<Heard>();
            DontDestroyOnLoad(heard.gameObject);
            foreach (GameEventType type in types)
                heard.RegisterGameEvent(type);
            return heard;
        }

        public override void HandleGameEvent(GameEvent ge)
        {
            List<object> values = (List<object>)Stream.GetValue(ge);
            object value = values != null && values.Count > 0 ? values[0] : null;
            // StateManager sends the same GameStateInfo every time: keep what it said then.
            if (value is GameStateInfo info)
                value = info.beforeState + ">" + info.currentState;
            Log.Add((ge.event_type, Time.time, value));
        }

        void Update()
        {
            if (Probe != null)
                Peak = Math.Max(Peak, Probe());
        }

        public object[] Of(GameEventType type) { return Log.Where(e => e.type == type).Select(e => e.value).ToArray(); }

        public float At(GameEventType type) { return Log.First(e => e.type == type).time; }
    }

    [Fact]
    public void GoodTapsClearTheRoundAndOpenTheResultWhoseCloseLeadsToAWeakRoundThatFails()
    {
        TestGame.StartToMain();
        Heard heard = Heard.Listen(GameEventType.LobbyToIngame, GameEventType.GameStart, GameEventType.TouchGaugeEvent,
            GameEventType.GameClear, GameEventType.GameEnd, GameEventType.View_UI);
        heard.Probe = () => BGManager.Instance.speed;

        Assert.True(GameHost.PlayRound(0.97f, null));

        UserCommonInfo player = TestGame.Player;
        // The countdown: GameStart 4 s after the lobby tap, then one INSANE tap per colon.
        Assert.InRange(heard.At(GameEventType.GameStart) - heard.At(GameEventType.LobbyToIngame), 3.9f, 4.2f);
        Assert.Equal(Enumerable.Repeat<object>(GaugeState.INSANE, player.GET_CityColon()), heard.Of(GameEventType.TouchGaugeEvent));
        Assert.True(heard.Peak > 2 * CustomData.Instance.RunSpeed);
        // The toilet clip's event ends the round; the result opens a second later.
        Assert.True(heard.At(GameEventType.GameEnd) > heard.At(GameEventType.GameClear));
        Assert.Equal(new object[] { PrefabName.InGame_Result }, heard.Of(GameEventType.View_UI));
        Assert.InRange(heard.At(GameEventType.View_UI) - heard.At(GameEventType.GameEnd), 0.95f, 1.1f);
        Assert.True(InGame_Result.inst.gameObject.activeInHierarchy);
        Assert.True(Panel_UI.inst.Label_Success.gameObject.activeSelf);
        Assert.True(player.isVictory);
        int score = BGManager.Instance.m_ScoreInt;
        Assert.True(score >= player.GetMinScoreCurrentCityTable());
        Assert.Equal(score, player.GetLastScore());
        Assert.Equal(score, player.highScore);
        Assert.Equal(1, player.InGamePlaySuccNum);
        // Flung bystanders fall and come back, so more are hit than the ring holds.
        Assert.True(DataManager.GetData.achievementInfo.values[AchievementType.KILL] > CharacterManager.Instance.maxNPCNum);
        // The result shows the level, the score and the best; the happy point flies to the level and goes.
        InGame_Result result = InGame_Result.inst;
        Assert.Equal((player.CurPositionIndex + 1).ToString(), result.Label_Lv.text);
        Assert.Equal(score.ToString("#,0"), result.Label_Score.text);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<EffectHappyPoint>());
        Host.Tick(2f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<EffectHappyPoint>());

        // The new player's tutorial ends on the result's reward box; the result's close brings the lobby back.
        Assert.True(GameHost.BackToLobby());
        Assert.Equal(TutorialManager2.STEP.END, TutorialManager2.Instance.nowStep.value);
        Assert.True(Panel_UI.inst.m_Lobby.activeSelf);
        Assert.False(Panel_UI.inst.uiBonus.activeSelf);
        // A weak round builds its own score and fails; the best stays.
        Assert.True(GameHost.PlayRound(0.3f, null));
        Assert.False(player.isVictory);
        Assert.InRange(player.GetLastScore(), 1, player.GetMinScoreCurrentCityTable() - 1);
        Assert.Equal(player.GetLastScore().ToString("#,0"), result.Label_Score.text);
        Assert.Equal(score.ToString("#,0"), result.Label_BestScore.text);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<EffectHappyPoint>());
        result.OnClickButton_Close();
        Host.Tick(1f);
        Assert.True(TouchController.Instance.isLobby && Panel_UI.inst.m_Lobby.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(10, 0, false, 0, PrefabName.InGame_Popup_LostPoop)]
    [InlineData(5, 6, false, 0, PrefabName.Popup_AD)]
    [InlineData(0, 6, true, 4, PrefabName.Lobby_Popup_Rate)]
    [InlineData(0, 0, false, 0, PrefabName.InGame_Result)]
    public void LateTapsFailTheRoundAndOpenTheNextWindow(int food, int ended, bool subscriber, int fails, PrefabName opened)
    {
        TestGame.StartToMain();
        UserCommonInfo player = TestGame.Player;
        player.UpdateCityFood(food);
        player.InGamePlayEndNum = ended;
        player.isSubscription = subscriber;
        DataManager.GetData.achievementInfo.failCount = fails;
        string shot = Path.Combine(Application.persistentDataPath, "ScreenShot.png");
        Heard heard = Heard.Listen(GameEventType.TouchGaugeEvent, GameEventType.Dead_Character, GameEventType.View_UI);

        Assert.True(GameHost.PlayRound(0.3f, null));

        Assert.All(heard.Of(GameEventType.TouchGaugeEvent), grade => Assert.Equal(GaugeState.BAD, grade));
        Assert.Equal(new object[] { DeadType.TimeOut }, heard.Of(GameEventType.Dead_Character));
        Assert.True(Panel_UI.inst.Label_Fail.gameObject.activeSelf);
        Assert.False(player.isVictory);
        Assert.Equal(fails + 1, DataManager.GetData.achievementInfo.GET_FailCount());
        // 10 food buys the save popup; less is lost, and the screenshot comes before the window.
        Assert.Equal(new object[] { opened }, heard.Of(GameEventType.View_UI));
        Assert.Equal(food >= 10 ? food : 0, player.GET_curCityFood());
        Assert.Equal(food < 10, File.Exists(shot));
        // Each window's own button goes on to the result, whose close brings the lobby back.
        Assert.True(GameHost.BackToLobby());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayerContactPaysABystanderOnceThenItSpinsOffAndComesBackAhead()
    {
        TestGame.StartToMain();
        // A weak round first, whose recycled bystanders leave the ring some slots on; the next round starts it anew.
        Assert.True(GameHost.PlayRound(0.3f, null));
        Assert.True(GameHost.BackToLobby());
        int kills = DataManager.GetData.achievementInfo.values[AchievementType.KILL];
        TouchController.Instance.Touch_All();
        Assert.True(GameHost.RunUntil(() => GameController.Instance.m_currentState == GameController.InGameState.GameStart, 10f));
        GameObject npc = CharacterManager.Instance.GetCurrentNPC();
        Character body = npc.GetComponentInChildren<Character>();
        GameObject runner = new GameObject("Runner");
        runner.tag = "Player";
        Collider contact = runner.AddComponent<BoxCollider>();
        Collider stranger = new GameObject("Stranger").AddComponent<BoxCollider>();
        UserCommonInfo player = TestGame.Player;
        double paid = player.coin + (int)player.GetCurrCityTable().npc_gold * player.GetCurrCityTable().gold_boost;
        float x = npc.transform.localPosition.x;
        Rigidbody rigidbody = body.GetComponent<Rigidbody>();
        int forces = rigidbody.Forces.Count;

        Host.TriggerEnter(body.gameObject, stranger);
        Assert.Equal(CharaState.Ready, body.State);
        Host.TriggerEnter(body.gameObject, contact);
        Host.TriggerEnter(body.gameObject, contact);

        Assert.Equal(paid, player.coin);
        Assert.Equal(kills + 1, DataManager.GetData.achievementInfo.values[AchievementType.KILL]);
        Assert.False(rigidbody.isKinematic);
        Assert.Equal(forces + 1, rigidbody.Forces.Count);
        // Gravity pulls the flung body below the street; it is recycled past the last bystander of the ring, walking in again.
        Assert.True(GameHost.RunUntil(() => body.State == CharaState.Ready, 2f));
        Assert.True(body.gameObject.activeInHierarchy);
        Assert.True(npc.transform.localPosition.x > x + 5000);
        // Nothing after game over.
        GameController.Instance.SetState(GameController.InGameState.GameOver);
        Host.TriggerEnter(body.gameObject, contact);
        Assert.Equal(paid, player.coin);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GaugeJudgesEachTapByItsTypesBandsAndKeepsTheCombo()
    {
        TestGame.StartToMain();
        // Battery type 2 (the city's last gauge) loses its timing rows: any tap on it is BAD.
        TableManager.Instance.gauge_table.timing.RemoveAll(t => t.battery_type == 2);
        Heard heard = Heard.Listen(GameEventType.TouchGaugeEvent, GameEventType.Combo, GameEventType.ComboEnd);
        Player runner = Player.Instance;
        TouchController.Instance.Touch_All();
        Assert.Equal(new[] { Player.TYPE.TYPE1, Player.TYPE.TYPE1, Player.TYPE.TYPE1, Player.TYPE.TYPE1, Player.TYPE.TYPE2 }, runner.gaugeType);

        foreach (float at in new[] { 0.97f, 0.9f, 0.75f, 0.6f, 0.97f })
        {
            NJUtil.SendGameEvent(GameEventType.ViewGauge);
            if (BGManager.Instance._CurTouch == 4)
            {
                // The type 2 gauge fills in its own time (0.8 s), then starts again.
                Host.Tick(0.4f);
                Assert.InRange(runner.TouchGauge.value, 0.45f, 0.55f);
                Host.Tick(0.5f);
                Assert.InRange(runner.TouchGauge.value, 0f, 0.2f);
            }
            runner.TouchGauge.value = at;
            TouchController.Instance.Touch_All();
            Assert.False(runner.TouchGauge.gameObject.activeSelf);
        }

        Assert.Equal(new object[] { GaugeState.INSANE, GaugeState.PERFECT, GaugeState.GREAT, GaugeState.GOOD, GaugeState.BAD },
            heard.Of(GameEventType.TouchGaugeEvent));
        Assert.Equal(new object[] { 1, 2 }, heard.Of(GameEventType.Combo));
        Assert.Single(heard.Of(GameEventType.ComboEnd));
        Assert.Equal(0, runner.m_Combo);
        Assert.Empty(Host.Errors);
    }
}
