// The start: plays Unity's part (the scenes, prefabs and player loop), runs the title scene up to
// MainScene, turns a new player's intro pages, then plays two rounds (a good one, then a weak one) by
// tapping as the buttons do, goes back to the lobby after each, and prints what happened. With
// `maptool` it runs the map tool's scene instead.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost.Register();
        if (args.Length > 0 && args[0] == "maptool")
            return MapTool();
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
        foreach (float tapAt in new[] { 0.97f, 0.3f })
        {
            GameHost.PlayRound(tapAt, Console.WriteLine);
            Host.Tick(2f);
            Console.WriteLine("result: {0}, score {1}, best {2}, coins {3}, happy points {4}", player.isVictory ? "clear" : "fail",
                player.GetLastScore(), player.highScore, player.coin, player.curHappyPoint);
            Console.WriteLine("back in the lobby: {0}", GameHost.BackToLobby());
        }
        // Leaving the program quits the application, which saves the progress for the next start.
        Host.ApplicationQuit();
        return 0;
    }

    /// <summary>The map tool: places two tiles from the tile palette, runs test mode, saves, reloads and prints the map.</summary>
    static int MapTool()
    {
        Host.LoadScene("MapTool");
        MapUI ui = MapUI.Instance;
        ui.OnTouchTile();
        MapToolBox box = ui.ScrollBox.GetComponent<MapToolBox>();
        Console.WriteLine("tile palette: {0}", string.Join(", ", box.items.Select(prefab => prefab.name)));
        box.OnTouchItem(0);
        // The blinking tile, dragged to the right.
        box.OnTouchItem(2).transform.localPosition = new Vector3(300, 0, 0);
        ui.OnTouchTile();
        Host.Frame();
        PrintTiles("placed");
        ui.OnTouchTestMode();
        Host.Tick(1.5f);
        PrintTiles("test mode, 1.5 s");
        ui.OnTouchTestMode();
        ui.OnTouchSave();
        ui.OnTouchLoad();
        Host.Frame();
        PrintTiles("saved and reloaded");
        return 0;
    }

    static void PrintTiles(string when)
    {
        Console.WriteLine("{0}: {1}", when, string.Join(", ", MapObjectControll.Instance.GetComponentsInChildren<TileAction>().Select(tile =>
            string.Format("{0} at x {1:0}{2}", tile.m_TileName, tile.transform.localPosition.x, tile.transform.GetChild(0).gameObject.activeSelf ? "" : " (hidden)"))));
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
