/*
 * Drives the game from its title scene on a simulated phone and checks what a first and a second
 * start leave set up, then checks sound events and a failed asset download. Each test begins with
 * TestGame.Reset, so the platform, screen and environment values set after it hold for that run
 * alone, and Host.Tick or GameHost.RunUntil move time on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void TitleReachesMainSceneWithTablesAndResolution()
    {
        TestGame.Reset();
        Application.isMobilePlatform = true;
        Application.platform = RuntimePlatform.IPhonePlayer;
        // 2268 / 1080 is a ratio of 2.1, which the check below expects to come out as the 19.5:9
        // resolution.
        Screen.width = 2268; Screen.height = 1080;
        Host.LoadScene("TitleScene");
        // Once the download succeeded, before MainScene replaces the title's objects.
        Assert.True(GameHost.RunUntil(() => GameManager.Instance.IsAssetBundleInit, 10f));
        Assert.Equal(new[] { "com.example.game.ios.noads", "com.example.game.ios.vip" }, PaymentManager.Instance.productIds);
        Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 10f));
        Assert.True(NotificationManager.Instance.isInit);
        Assert.Equal(ResolutionType.resolution_19_5v9, GameManager.Instance.currentResolution);
        Assert.Equal(3, TableManager.Instance.city_table.city.Count);
        Assert.Equal("Downtown", TestGame.Player.GET_CityName());

        // A new player: the intro's pages over the hidden lobby, then the lobby at the tutorial's first step.
        Host.Tick(1f);
        IntroManager intro = ObjectManager.inst.intro;
        Assert.False(ObjectManager.inst.gameObject.activeSelf);
        // Each pass checks the page text, then clicks, so three clicks leave the intro on page
        // four.
        for (int page = 1; page < 4; page++, intro.OnClickBackground())
            Assert.Equal(page + "/4", intro.uiPage.text);
        // The last page's blind shrinks to its height, then the stages scroll.
        Host.Tick(1f);
        Assert.Equal("4/4", intro.uiPage.text);
        Assert.True(intro.uiBlind.height == 100 && intro.scroll);
        intro.OnClickBackground();
        Assert.True(ObjectManager.inst.gameObject.activeSelf && !intro.gameObject.activeSelf);
        Assert.True(Panel_UI.inst.Tutorial_Intro.activeSelf);
        Host.Tick(3.5f);
        Assert.False(Panel_UI.inst.Tutorial_Intro.activeSelf);
        Assert.Equal(TutorialManager2.STEP.LOBBY_TAP, TutorialManager2.Instance.nowStep.value);
        // One touch anywhere moves the tutorial from its lobby step to the result step and puts
        // the round in GameReady.
        TouchController.Instance.Touch_All();
        Assert.Equal(TutorialManager2.STEP.RESULT, TutorialManager2.Instance.nowStep.value);
        Assert.Equal(GameController.InGameState.GameReady, GameController.Instance.m_currentState);

        // A second start shows neither the intro nor the tutorial's first step.
        Host.ApplicationQuit();
        // Reset makes a new data folder, so the first run's path is kept here and set back after
        // it, letting the second start read what the first one saved.
        string path = TestGame.DataPath;
        TestGame.Reset();
        System.Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", path);
        Assert.True(GameHost.StartGame());
        Assert.True(ObjectManager.inst.gameObject.activeSelf && !ObjectManager.inst.intro.gameObject.activeSelf);
        Assert.Equal(TutorialManager2.STEP.RESULT, TutorialManager2.Instance.nowStep.value);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SoundsPlayTheirRowAndStop()
    {
        TestGame.StartToMain();
        // The unknown clip is sent as well, so the empty error list at the end shows it is skipped
        // without an error.
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "bgm_ingame");
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "no_such_clip");
        NJUtil.SendGameEvent(GameEventType.StopSound, null, "bgm_ingame");
        AudioSource[] sources = AudioManager.Instance.GetComponents<AudioSource>();
        // Clip names carry the Sound/ folder, and the stopped music keeps its looping source.
        AudioSource bgm = System.Array.Find(sources, s => s.clip.name == "Sound/bgm_ingame");
        AudioSource ok = System.Array.Find(sources, s => s.clip.name == "Sound/btn_ok");
        Assert.True(bgm.loop && !bgm.isPlaying);
        Assert.True(!ok.loop && ok.isPlaying && ok.volume == 1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UnreadableAssetListLeavesTheGameOnTheTitle()
    {
        TestGame.Reset();
        // With no readable asset list, the game stays on the title after ten seconds and loads no
        // table rows.
        System.Environment.SetEnvironmentVariable("GAME_ASSET_SERVER", "/nonexistent-asset-server");
        Host.LoadScene("TitleScene");
        Host.Tick(10f);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        Assert.False(GameManager.Instance.IsAssetBundleInit);
        Assert.Empty(TableManager.Instance.city_table.city);
        Assert.Empty(TableManager.Instance.caption_table.caption_list);
    }
}
