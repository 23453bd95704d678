/*
 * Checks how the game fits its UI to the screen. It covers the resolution band picked at start
 * from the screen ratio, the per-band scale, position and background size set by PwSetResolution,
 * and the depth and Anchor shift UI_Main takes from the band. It also checks ConvertTool's suffix
 * formatting. Each test resets the game and sets the band or screen size first. Components are
 * built through Host.Build, so their fields are in place before they wake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Each ratio maps to its band. The last row, 2376x1080 (19.8:9), lies past every listed band
    /// and is expected to fall back to 16:9. The screen height is 1280 times the band's
    /// height-to-width ratio, truncated: 1280*9/18.5 = 622.7 gives 622.
    /// </summary>
    [Theory]
    [InlineData(1024, 768, ResolutionType.resolution_4v3, 960)]
    [InlineData(1280, 800, ResolutionType.resolution_16v10, 800)]
    [InlineData(1280, 720, ResolutionType.resolution_16v9, 720)]
    [InlineData(2160, 1080, ResolutionType.resolution_18v9, 640)]
    [InlineData(2220, 1080, ResolutionType.resolution_18_5v9, 622)]
    [InlineData(2340, 1080, ResolutionType.resolution_19_5v9, 590)]
    [InlineData(2376, 1080, ResolutionType.resolution_16v9, 720)]
    public void StartPicksTheBandOfTheScreen(int width, int height, ResolutionType band, float screenHeight)
    {
        TestGame.Reset();
        UnityEngine.Screen.width = width;
        UnityEngine.Screen.height = height;
        Host.LoadScene("TitleScene");
        NJUtil.SendGameEvent(GameEventType.StartGame);
        Assert.Equal(band, GameManager.Instance.currentResolution);
        Assert.Equal(screenHeight, NJUtil.GetScreenHeight());
    }

    [Fact]
    public void PwSetResolutionScalesPlacesAndSizesPerBand()
    {
        TestGame.Reset();
        GameManager.Instance.currentResolution = ResolutionType.resolution_19_5v9;
        SetResolutionItem item = null;
        PwSetResolution pw = Host.Build(() =>
        {
            item = new GameObject("Item").AddComponent<SetResolutionItem>();
            item.containerTransform = new GameObject("Container").transform;
            item.containerTransform.parent = item.transform;
            // Each band has a different multiple of one, so the asserts can tell which band's
            // values were applied; 16:9 sets only a position.
            item.v3Scale_4v3 = Vector3.one * 2; item.v3Pos_4v3 = Vector3.one * 20;
            item.v3Scale_16v10 = Vector3.one * 3; item.v3Pos_16v10 = Vector3.one * 30;
            item.v3Scale_18v9 = Vector3.one * 4; item.v3Pos_18v9 = Vector3.one * 40;
            item.v3Scale_18_5v9 = Vector3.one * 5; item.v3Pos_18_5v9 = Vector3.one * 50;
            item.v3Scale_19_5v9 = Vector3.one * 6; item.v3Pos_19_5v9 = Vector3.one * 60;
            item.v3Pos_16v9 = Vector3.one * 10;
            PwSetResolution set = new GameObject("SetResolution").AddComponent<PwSetResolution>();
            // The second target has no SetResolutionItem and is scaled by the background fit
            // instead.
            set.targetObject = new[] { item.transform, new GameObject("Plain").transform };
            set.autoResize = true;
            set.backGroundImage = new GameObject("Background").AddComponent<UISprite>();
            set.backGroundImageOriginSize = new Vector2(1280, 720);
            return set;
        });
        Host.Frame();
        Assert.Equal(Vector3.one * 60, item.containerTransform.localPosition);

        var bands = new (ResolutionType band, float itemScale, float plainScale, int height)[]
        {
            (ResolutionType.resolution_16v9, 1, 1, 720),
            (ResolutionType.resolution_4v3, 2, 1280 / 540f, 540),
            (ResolutionType.resolution_16v10, 3, 1280 / 450f, 648),
            (ResolutionType.resolution_18v9, 4, 1280 / 360f, 810),
            (ResolutionType.resolution_18_5v9, 5, 3.654321f, 832),
            (ResolutionType.resolution_19_5v9, 6, 3.851852f, 878),
        };
        foreach (var expected in bands)
        {
            GameManager.Instance.currentResolution = expected.band;
            pw.SetResolution();
            // The container moves to ten times the band's scale, e.g. 40 for 18:9 with scale 4.
            // The exception is 16:9, whose position is 10 at scale 1.
            float pos = expected.band == ResolutionType.resolution_16v9 ? 10 : expected.itemScale * 10;
            Assert.Equal(Vector3.one * pos, item.containerTransform.localPosition);
            Assert.Equal(Vector3.one * expected.itemScale, item.transform.localScale);
            Assert.Equal(Vector3.one * expected.plainScale, pw.targetObject[1].localScale);
            Assert.Equal((1280, expected.height), (pw.backGroundImage.width, pw.backGroundImage.height));
        }

        // On a device the fit is done once.
        Application.isMobilePlatform = true;
        pw.SetResolution();
        GameManager.Instance.currentResolution = ResolutionType.resolution_4v3;
        pw.SetResolution();
        // The scale stays 6, the 19.5:9 value from the loop's last row, although the band is now
        // 4:3.
        Assert.Equal(Vector3.one * 6, item.transform.localScale);
    }

    /// <summary>The host's UI_Main window, its Anchor shifted `moves` times on 19.5:9 (set before its Awake).</summary>
    static UI_Main Screen(ResolutionType band, int moves)
    {
        GameManager.Instance.currentResolution = band;
        return Host.Build(() =>
        {
            UI_Main screen = Object.Instantiate(Resources.Load<GameObject>(NJUtil.GetPrefab_Path(PrefabName.UI_Main))).GetComponent<UI_Main>();
            screen.targetTransform = new List<Transform> { screen.transform.GetChild(0) };
            screen.movePosition = Enumerable.Repeat(new Vector3(0, -30, 0), moves).ToList();
            return screen;
        });
    }

    [Fact]
    public void ScreensTakeTheirDepthAndShiftOnTallOrSquareScreens()
    {
        TestGame.Reset();
        // One move entry lowers the Anchor by 30 on 19.5:9, while two leave it at 0; 16:9 ignores
        // the entry, and 4:3 shrinks the Anchor to 0.75.
        foreach (var (band, moves, y, scale) in new[]
        {
            (ResolutionType.resolution_16v9, 1, 0f, 1f),
            (ResolutionType.resolution_19_5v9, 1, -30f, 1f),
            (ResolutionType.resolution_19_5v9, 2, 0f, 1f),
            (ResolutionType.resolution_4v3, 1, 0f, 0.75f),
        })
        {
            UI_Main screen = Screen(band, moves);
            Transform anchor = screen.transform.GetChild(0);
            // The panel depth is expected to equal UI_Main's PrefabName value.
            Assert.Equal((int)PrefabName.UI_Main, screen.mPanel.depth);
            Assert.Equal(new Vector3(0, y, 0), anchor.localPosition);
            Assert.Equal(Vector3.one * scale, anchor.localScale);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ConvertGoldRules()
    {
        TestGame.Reset();
        ConvertTool convert = ConvertTool.Instance;
        // From the cases shown, values below 1000 print as they are, 12.5 included. From 1000 up
        // they print with two decimals and a suffix: K at 1e3, B at 1e9, BBB at 1e27.
        Assert.Equal("1.00BBB", convert.ConvertGold(1e27));
        Assert.Equal("999", convert.ConvertGold(999));
        Assert.Equal("12.5", convert.ConvertGold(12.5));
        Assert.Equal("1.00K", convert.ConvertGold(1000));
        Assert.Equal("2.50B", convert.ConvertGold(2.5e9));
        // Past the last suffix the value keeps growing in front of it.
        Assert.Equal("1000.00BBB", convert.ConvertGold(1e30));
        Assert.Equal("3.00KB", convert.ConvertWeight(3e12));
    }
}
