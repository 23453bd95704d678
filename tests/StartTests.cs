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
        Host.LoadScene("TitleScene");
        Camera.main.aspect = 2.1f;
        // Once the download succeeded, before MainScene replaces the title's objects.
        Assert.True(GameHost.RunUntil(() => GameManager.Instance.IsAssetBundleInit, 10f));
        Assert.Equal(new[] { "com.example.game.ios.noads", "com.example.game.ios.vip" }, PaymentManager.Instance.productIds);
        Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 10f));
        Assert.True(NotificationManager.Instance.isInit);
        Assert.Equal(ResolutionType.resolution_19_5v9, GameManager.Instance.currentResolution);
        Assert.Equal(3, TableManager.Instance.city_table.city.Count);
        Assert.Equal("Downtown", TestGame.Player.GET_CityName());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SoundsPlayTheirRowAndStop()
    {
        TestGame.StartToMain();
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "bgm_ingame");
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "no_such_clip");
        NJUtil.SendGameEvent(GameEventType.StopSound, null, "bgm_ingame");
        AudioSource[] sources = AudioManager.Instance.GetComponents<AudioSource>();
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
        System.Environment.SetEnvironmentVariable("GAME_ASSET_SERVER", "/nonexistent-asset-server");
        Host.LoadScene("TitleScene");
        Host.Tick(10f);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        Assert.False(GameManager.Instance.IsAssetBundleInit);
        Assert.Empty(TableManager.Instance.city_table.city);
        Assert.Empty(TableManager.Instance.caption_table.caption_list);
    }
}
