// The start: plays Unity's part (the scenes, prefabs and player loop), runs the title scene up to
// MainScene, then plays one round by tapping as the buttons do, and prints what happened.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        GameHost.Register();
        if (!GameHost.StartGame())
        {
            Console.WriteLine("the game stayed on the title: the asset list could not be read");
            return 1;
        }
        TableManager tables = TableManager.Instance;
        UserCommonInfo player = DataManager.GetData.commonInfo;
        Console.WriteLine("scene: {0}, resolution: {1}", SceneManager.GetActiveScene().name, GameManager.Instance.currentResolution);
        Console.WriteLine("tables: {0} cities, {1} captions, {2} sounds", tables.city_table.city.Count, tables.caption_table.caption_list.Count, tables.sound_table.sound_list.Count);
        Console.WriteLine("city: {0}, minimum score {1}, coins {2}", player.GET_CityName(), player.GetMinScoreCurrentCityTable(), player.coin);
        // A new player's intro: a tap on its background turns each of its four pages, then the lobby shows.
        IntroManager intro = ObjectManager.inst.intro;
        while (intro.gameObject.activeSelf)
        {
            Console.WriteLine("intro {0}: {1}", intro.uiPage.text, intro.uiDesc[intro.step].text);
            intro.OnClickBackground();
            Host.Tick(1f);
        }
        Console.WriteLine("lobby shown: {0}, tutorial step: {1}", ObjectManager.inst.gameObject.activeSelf, TutorialManager2.Instance.nowStep.value);

        new GameObject("EventLog").AddComponent<EventLog>();
        GameHost.PlayRound(0.97f, Console.WriteLine);
        Host.Tick(2f);
        Console.WriteLine("result: {0}, score {1}, best {2}, coins {3}, happy points {4}", player.isVictory ? "clear" : "fail",
            player.GetLastScore(), player.highScore, player.coin, player.curHappyPoint);
        // Leaving the program quits the application, which saves the progress for the next start.
        Host.ApplicationQuit();
        return 0;
    }

    /// <summary>Prints the round's announcements as they go out.</summary>
    class EventLog : GameEventHandler
    {
        static readonly GameEventType[] Shown = { GameEventType.LobbyToIngame, GameEventType.GameStart, GameEventType.TouchGaugeEvent,
            GameEventType.Combo, GameEventType.GameClear, GameEventType.Dead_Character, GameEventType.GameEnd, GameEventType.View_UI };

        void Awake()
        {
            foreach (GameEventType type in Shown)
                RegisterGameEvent(type);
        }

        public override void HandleGameEvent(GameEvent ge)
        {
            string detail = ge.event_type == GameEventType.TouchGaugeEvent ? " " + ge.ReadEnum<GaugeState>()
                : ge.event_type == GameEventType.View_UI ? " " + ge.ReadEnum<PrefabName>()
                : ge.event_type == GameEventType.Combo ? " " + ge.ReadInt() : "";
            Console.WriteLine("{0,6:0.0}s {1}{2}", Time.time, ge.event_type, detail);
        }
    }
}
