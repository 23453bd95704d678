/*
 * Checks that player progress survives reloads, which are forced in two ways. Drop clears
 * DataManager's cached data so the next GetData reads storage. Restart starts the game again on
 * the same persistent folder. Each test writes a value, changes it after the save point, reloads,
 * and expects the saved value back. The cases cover pause and quit saves, a new player when the
 * stored string can't be read, debug flags applied at load, and the chunked cloud backup string.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>The game closed and started again on the same device and persistent folder.</summary>
    static void Restart()
    {
        // The folder is read before Reset so the restarted game can be pointed back at the same
        // saved files.
        string path = TestGame.DataPath;
        TestGame.Reset();
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", path);
        Assert.True(GameHost.StartGame());
    }

    /// <summary>Forgets the loaded data, so the next DataManager.GetData loads again.</summary>
    static void Drop()
    {
        // Nulls the private static gameData field through reflection, so an unsaved change made
        // since the last save is lost on the next read.
        typeof(DataManager).GetField("gameData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void PauseAndQuitSaveProgressForTheNextStart()
    {
        TestGame.StartToMain();
        TestGame.Player.coin = 777;
        TestGame.Player.GET_ALLCIty();
        // Pausing must save: coin becomes 1 only after the pause, so reading 777 after Drop shows
        // the value came from the pause save.
        Host.ApplicationPause(true);
        TestGame.Player.coin = 1;
        Drop();
        Assert.Equal(777, TestGame.Player.coin);
        TestGame.Player.highScore = 4321;
        Host.ApplicationQuit();
        TestGame.Player.highScore = 1;

        Restart();
        Assert.Equal(777, TestGame.Player.coin);
        Assert.Equal(4321, TestGame.Player.highScore);
        Assert.Equal(3, TestGame.Player.GET_AllUnlockCityNum());
        Assert.True((NJUtil.GetTime() - TestGame.Player.GameEndTime).TotalMinutes < 1);
        // The loaded player still counts its failed rounds in the saved achievement data.
        TestGame.Player.InGameAddScore(0, false);
        Assert.Equal(1, DataManager.GetData.achievementInfo.GET_FailCount());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissingOrUnreadableSaveGivesANewPlayer()
    {
        TestGame.StartToMain();
        Assert.Equal(1000, TestGame.Player.coin);
        Assert.Equal(5, TestGame.Player.GET_CityColon());
        Assert.Equal(1, TestGame.Player.curcityIndex);

        // Two unreadable values: a string that isn't valid base64, and a payload encrypted under a
        // different key. Each must give the default player rather than its coin of 5.
        foreach (string stored in new[] { "not base64!", NJUtil.EncryptString("{\"commonInfo\":{\"coin\":5}}", "another device") })
        {
            PlayerPrefs.SetString(PlayerPrefsKey.UserData.ToString(), stored);
            Drop();
            Assert.Equal(1000, TestGame.Player.coin);
            Assert.True(TestGame.Player.CheckOwnerCity(1));
        }
    }

    [Fact]
    public void DebugFlagsApplyOnLoad()
    {
        TestGame.StartToMain();
        TestGame.Player.coin = 50;
        DataManager.SetUserData();
        // The flags are set after the save and before Drop, so they act on the next load of that
        // save.
        GameManager.Instance.addHappyPoint = 3;
        GameManager.Instance.addStartItem = true;
        Drop();

        Assert.Equal(3, TestGame.Player.curHappyPoint);
        Assert.Equal(1, TestGame.Player.CurPositionIndex);
        // The 50 saved coins plus a 100000000 debug bonus; happy points 3 and position 1 come from
        // the same load.
        Assert.Equal(50 + 100000000, TestGame.Player.coin);
        Assert.Contains(TestGame.Player.haveInteriorList, node => node.type == InteriorType.DeskObject && node.name == 1);
        Assert.Contains(TestGame.Player.haveClothList, cloth => cloth.skin_index == TableManager.Instance.cloth_table.cloth_list[3].skin_index);
    }

    [Fact]
    public void CloudBackupSplitsAndRestoresOnThisOrAnotherDevice()
    {
        TestGame.StartToMain();
        Host.DeviceId = "phone-a";
        TestGame.Player.coin = 4242;
        TestGame.Player.GET_ALLSKIN();
        string backup = DataManager.GetUserDataString();

        DataManager.SettingCloudData();
        // Integer division plus one: a 2500-character string gives 3 chunks of 1000, 1000 and 500.
        Assert.Equal(backup.Length / 1000 + 1, DataManager.cloudMax);
        Assert.True(DataManager.cloudMax > 1);
        string joined = "";
        for (int i = 0; i < DataManager.cloudMax; i++)
        {
            st_CloudData chunk = DataManager.GetUserDataString(i);
            // Keys start at CloudData1, one above the index, and every chunk but the last holds
            // exactly 1000 characters.
            Assert.Equal("CloudData" + (i + 1), chunk.key);
            Assert.True(i == DataManager.cloudMax - 1 || chunk.data.Length == 1000);
            joined += chunk.data;
        }
        Assert.Equal(backup, joined);

        // This device's string.
        TestGame.Player.coin = 0;
        DataManager.SetUserDataString(joined);
        Assert.Equal(4242, TestGame.Player.coin);

        // On another device the string doesn't open with its own id and the player stays usable;
        // with the first device's id it restores and is saved under the new id.
        Host.DeviceId = "phone-b";
        TestGame.Player.coin = 7;
        DataManager.SetUserDataString(joined);
        DataManager.SetUserDataString("garbage");
        Assert.Equal(7, TestGame.Player.coin);
        DataManager.SetUserDataString("phone-a", joined);
        Assert.Equal(4242, TestGame.Player.coin);
        Drop();
        Assert.Equal(4242, TestGame.Player.coin);
        Assert.Equal(TableManager.Instance.item_table.item_list.Count, TestGame.Player.haveItemList.Count);
    }
}
