using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void TitleReachesMainSceneWithTablesAndResolution()
    {
        TestGame.Reset();
        Host.LoadScene("TitleScene");
        Camera.main.aspect = 2.1f;
        Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 30f));
        Assert.True(GameManager.Instance.IsAssetBundleInit);
        Assert.Equal(ResolutionType.resolution_19_5v9, GameManager.Instance.currentResolution);
        Assert.Equal(3, TableManager.Instance.city_table.city.Count);
        Assert.Equal("Downtown", TestGame.Player.GET_CityName());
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
