/*
 * Tests screenshot sharing, texture resizing, transform and curve helpers, PlayerPrefs wrappers
 * with string encryption, and the map tool scene. MapScene loads the MapTool scene, places tiles
 * from the tile palette at chosen x positions and runs one frame, with one physics step per frame
 * so the map tests can count steps as frames. The map tests switch test mode on and off through
 * MapUI and check that tile positions, blinking and the player's counters change during a run and
 * come back when it ends, and that a saved map loads and resets.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests
{
    [Fact]
    public void FailedRoundScreenshotIsSharedWithTheScoreAndReadBack()
    {
        TestGame.StartToMain();
        string path = Path.Combine(Application.persistentDataPath, "ScreenShot.png");
        // The old text file must be overwritten, since LoadPNG below reads back an image the size
        // of the screen.
        File.WriteAllText(path, "an old shot");

        Assert.True(GameHost.PlayRound(0.3f, null));
        CaptureScreenShotStatic.SendScrenShot();

        // The share text is built from the last score, and the image is passed by its path under
        // the persistent data folder.
        Assert.Equal("I scored " + TestGame.Player.GetLastScore() + "!", SocialConnector.SocialConnector.LastText);
        Assert.NotEqual(0, TestGame.Player.GetLastScore());
        Assert.Equal(Application.persistentDataPath + "/ScreenShot.png", SocialConnector.SocialConnector.LastTextureUrl);
        Texture2D shot = CommonInfo.LoadPNG();
        Assert.Equal(new[] { Screen.width, Screen.height }, new[] { shot.width, shot.height });

        // A capture calls back once the file is there.
        bool saved = false;
        // Deleting the file first means the existence check proves this capture wrote it; one
        // frame is enough for the callback.
        File.Delete(path);
        Panel_UI.inst.StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png", () => saved = true));
        Host.Frame();
        Assert.True(saved && File.Exists(path));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ResizeTextureAveragesBlocks()
    {
        Texture2D source = new Texture2D(100, 50, TextureFormat.RGBA32, false);
        // Pixel i sits at x = i % 100 and y = i / 100, with red x / 100 and green y / 50.
        source.SetPixels(Enumerable.Range(0, 5000).Select(i => new Color(i % 100 / 100f, i / 100 / 50f, 0, 1)).ToArray());

        Texture2D half = CommonInfo.ResizeTexture(source, 0.5f);

        Assert.Equal(new[] { 50, 25 }, new[] { half.width, half.height });
        Color[] pix = half.GetPixels(0);
        // Output (10, 5) averages source columns 20-21 and rows 10-11, the corner its own 2x2 block.
        Assert.Equal(0.205f, pix[5 * 50 + 10].r, 4);
        Assert.Equal(0.21f, pix[5 * 50 + 10].g, 4);
        // The corner averages x 0-1 and y 0-1: red (0 + 0.01) / 2 and green (0 + 0.02) / 2.
        Assert.Equal(0.005f, pix[0].r, 4);
        Assert.Equal(0.01f, pix[0].g, 4);
    }

    [Fact]
    public void ChildSearchBezierAndPositions()
    {
        TestGame.Reset();
        Transform root = new GameObject("root").transform;
        Transform mid = new GameObject("mid").transform;
        Transform leaf = new GameObject("leaf").transform;
        Transform other = new GameObject("leaf").transform;
        mid.parent = root;
        leaf.parent = mid;
        other.parent = root;
        new GameObject("late").transform.parent = other;
        root.localPosition = new Vector3(100, 0, 0);
        root.localScale = new Vector3(2, 2, 2);
        mid.localPosition = new Vector3(10, 0, 0);
        mid.localScale = new Vector3(3, 3, 3);
        leaf.localPosition = new Vector3(1, 1, 0);

        // The direct child named leaf is returned before the deeper one under mid, although mid
        // was parented first; searching from mid finds the deeper one.
        Assert.Same(other, CommonInfo.FindChildRecursive(root, "leaf"));
        Assert.Same(leaf, CommonInfo.FindChildRecursive(mid, "leaf"));
        Assert.Equal("late", CommonInfo.FindChildRecursive(root, "late").name);
        Assert.Null(CommonInfo.FindChildRecursive(root, "none"));

        // At t = 0.5 the cubic weights are 1/8, 3/8, 3/8, 1/8, giving x = 8 * 3/8 + 8 * 1/8 = 4
        // and y = 8 * 3/8 + 8 * 3/8 = 6; at t = 1 the end point comes back.
        Vector3 p = CommonInfo.GetPointOnBezierCurve(Vector3.zero, new Vector3(0, 8, 0), new Vector3(8, 8, 0), new Vector3(8, 0, 0), 0.5f);
        Assert.Equal(new Vector3(4, 6, 0), p);
        Assert.Equal(new Vector3(8, 0, 0), CommonInfo.GetPointOnBezierCurve(Vector3.zero, Vector3.one, Vector3.one, new Vector3(8, 0, 0), 1));

        // Local: scaled by every parent but the root, whose position is added unscaled.
        Assert.Equal(new Vector3(113, 3, 0), NJUtil.GetPosLocal(leaf));
        Assert.Equal(leaf.position, NJUtil.GetPosWorld(leaf));
        // A child at the origin reports its first parent that is not.
        Transform zero = new GameObject("zero").transform;
        zero.parent = mid;
        zero.position = Vector3.zero;
        Assert.Equal(mid.position, NJUtil.GetPosWorld(zero));
        Assert.Equal("Prefabs/StageMap", NJUtil.GetPrefab_Path(PrefabName.StageMap));
    }

    [Fact]
    public void PlayerPrefsHelpersKeepTheirDefaultsAndEncryptionRoundTrips()
    {
        TestGame.Reset();
        // Reading with a default stores that default, so the key exists after the first read.
        Assert.False(NJUtil.PlayerPrefs_HasKey(PlayerPrefsKey.AppRate));
        Assert.True(NJUtil.PlayerPrefs_Get(PlayerPrefsKey.AppRate, true));
        Assert.True(NJUtil.PlayerPrefs_HasKey(PlayerPrefsKey.AppRate));
        NJUtil.PlayerPrefs_Set(PlayerPrefsKey.AppRate, false);
        Assert.False(NJUtil.PlayerPrefs_Get(PlayerPrefsKey.AppRate, true));
        // A double written to the key reads back as the float 2.5, replacing the stored bool.
        NJUtil.PlayerPrefs_Set(PlayerPrefsKey.AppRate, 2.5);
        Assert.Equal(2.5f, NJUtil.PlayerPrefs_Get(PlayerPrefsKey.AppRate, 0f));
        // The default is stored under the plain key name UserData, as the direct PlayerPrefs read
        // shows.
        Assert.Equal("save", NJUtil.PlayerPrefs_Get(PlayerPrefsKey.UserData, "save"));
        Assert.Equal("save", PlayerPrefs.GetString("UserData"));

        string text = string.Concat(Enumerable.Repeat("{\"coin\":1000,\"name\":\"세이브\"}", 200));
        string secret = NJUtil.EncryptString(text, "pass");
        Assert.NotEqual(text, secret);
        Assert.Equal(text, NJUtil.DecryptString(secret, "pass"));
    }

    /// <summary>The MapTool scene with tiles placed from the tile palette (it lists every tile in order) and dragged to x.</summary>
    static MapUI MapScene(params (ResourceName, float)[] tiles)
    {
        Host.LoadScene("MapTool");
        MapUI ui = MapUI.Instance;
        ui.OnTouchTile();
        foreach (var (name, x) in tiles)
            ui.ScrollBox.GetComponent<MapToolBox>().OnTouchItem((int)name).transform.localPosition = new Vector3(x, 10, 0);
        ui.OnTouchTile();
        // One physics step a frame.
        Time.fixedDeltaTime = Host.FrameTime;
        Host.Frame();
        return ui;
    }

    [Fact]
    public void MapTestRunSlidesAndBlinksTilesAndPutsThemBackWhenItEnds()
    {
        TestGame.Reset();
        MapUI ui = MapScene((ResourceName.Ingame_tile_03, 100), (ResourceName.Ingame_tile_04, 200), (ResourceName.Ingame_tile_05, 300));
        TileAction[] t = MapObjectControll.Instance.GetComponentsInChildren<TileAction>();
        GameObject blink = t[2].transform.GetChild(0).gameObject;
        MapPlayerData player = MapPlayerData.Instance;
        Host.Tick(0.5f);
        Assert.Equal(100, t[0].transform.localPosition.x);

        ui.OnTouchTestMode();
        Assert.True(ui.TestMode.activeSelf && MapObjectControll.Instance.isTest);
        // When the blinking child first goes dark, TotalTime is 60: tile_03 has moved 5 per step
        // (100 - 300), tile_04 10 per step (200 - 600), tile_05 stays, and the distance gained 4
        // per step, 240 in all.
        Assert.True(GameHost.RunUntil(() => !blink.activeSelf, 5f));
        Assert.Equal(60, player.TotalTime);
        Assert.Equal(new[] { 100 - 5 * 60f, 200 - 10 * 60f, 300 }, t.Select(x => x.transform.localPosition.x));
        Assert.Equal(4 * 60, player.Total_Distance);
        // It lights again at TotalTime 240 and goes dark once more.
        Assert.True(GameHost.RunUntil(() => blink.activeSelf, 10f));
        Assert.Equal(240, player.TotalTime);
        Assert.True(GameHost.RunUntil(() => !blink.activeSelf, 5f));

        // Slowing down shortens each step; a dead player stops the tiles.
        for (int i = 0; i < 200; i++)
            player.ApplySlow();
        Assert.Equal(player.MIN_SPEED, player.CurSpeed);
        float distance = player.Total_Distance;
        Host.Frame();
        Assert.Equal(distance + 0.5f, player.Total_Distance);
        player.ResetSpeed();
        Assert.Equal(4, player.CurSpeed);
        MapPlayerControll.Instance.isDead = true;
        float x3 = t[0].transform.localPosition.x;
        Host.Tick(0.5f);
        Assert.Equal(x3, t[0].transform.localPosition.x);

        // Leaving test mode puts every tile back at its placed x, lights the blinking child and
        // zeroes time and distance.
        ui.OnTouchTestMode();
        Host.Tick(0.5f);
        Assert.False(ui.TestMode.activeSelf || MapObjectControll.Instance.isTest);
        Assert.Equal(new[] { 100f, 200, 300 }, t.Select(x => x.transform.localPosition.x));
        Assert.True(blink.activeSelf);
        Assert.Equal(0, player.TotalTime);
        Assert.Equal(0, player.Total_Distance);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MapPalettesListTheirTilesAndTheMapSavesLoadsAndResets()
    {
        TestGame.Reset();
        MapUI ui = MapScene((ResourceName.Ingame_tile_03, 100), (ResourceName.Ingame_tile_05, 300));
        MapObjectControll map = MapObjectControll.Instance;
        MapToolBox box = ui.ScrollBox.GetComponent<MapToolBox>();
        // The tile palette lists its three tiles in order, while the gimmick palette opens empty
        // and a second touch hides it.
        Assert.Equal(new[] { "Ingame_tile_03", "Ingame_tile_04", "Ingame_tile_05" }, box.items.Select(x => x.name));
        // The host has tiles only: the other palettes are empty.
        ui.OnTouchGimmick();
        Assert.True(ui.ScrollBox.activeSelf);
        Assert.Empty(box.items);
        ui.OnTouchGimmick();
        Assert.False(ui.ScrollBox.activeSelf);

        // After saving, the first tile is moved and another palette item added; loading drops both
        // changes and rebuilds the two saved tiles.
        ui.OnTouchSave();
        map.GetComponentsInChildren<TileAction>()[0].transform.localPosition = Vector3.zero;
        ui.OnTouchTile();
        box.OnTouchItem(1);
        ui.OnTouchLoad();
        Host.Frame();

        TileAction[] loaded = map.GetComponentsInChildren<TileAction>();
        Assert.Equal(new[] { "Ingame_tile_03 100", "Ingame_tile_05 300" }, loaded.Select(x => x.m_TileName + " " + x.transform.localPosition.x));
        Assert.Equal(new Vector3(300, 10, 0), loaded[1].transform.localPosition);
        // Each tile comes from its prefab.
        Assert.Equal("Ingame_tile_05(Clone)", loaded[1].name);

        // A loaded map runs its test like a placed one.
        ui.OnTouchTestMode();
        Host.Tick(0.5f);
        Assert.True(loaded[0].transform.localPosition.x < 100);
        ui.OnTouchTestMode();
        Assert.Equal(100, loaded[0].transform.localPosition.x);

        // Reset removes every tile, inactive ones too, and deletes MapData.json, so a later load
        // finds nothing.
        ui.OnTouchReset();
        Assert.Empty(map.GetComponentsInChildren<TileAction>(true));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "MapData.json")));
        ui.OnTouchLoad();
        Assert.Empty(map.GetComponentsInChildren<TileAction>(true));
        Assert.Empty(Host.Errors);
    }
}
