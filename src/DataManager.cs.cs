/*
 * Holds the single UserData for the game in a static field and handles saving, loading and cloud
 * transfer. GetData loads it on first use: it reads PlayerPrefs, decrypts with the device
 * identifier as password and deserialises with Json.NET, or builds a fresh UserData from table
 * data instead. After loading, GameManager flags can start the tutorial, grant points, items and
 * coins, clear missions or change payment state. SetUserData writes the encrypted JSON back.
 * SettingCloudData and GetUserDataString cut it into 1000-character chunks, and SetUserDataString
 * restores data from such a string.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;


#region CloudDataManager

/// <summary>
/// One cloud chunk: its key and its part of the encrypted save string.
/// </summary>
public struct st_CloudData {

    public st_CloudData(string _key, string _data) {
        this.key = _key;
        this.data = _data;
    }
    public string key;
    public string data;
}

#endregion

public static class DataManager
{
    #region CloudData

    /// <summary>
    /// Filled by SettingCloudData; `cloudMax` is its length.
    /// </summary>
    public static st_CloudData[] st_data;
    public static int cloudMax = 0;

    #endregion
    /// <summary>
    /// Lazy access: the first read runs GetUserData, and later reads return the same object.
    /// </summary>
    public static UserData GetData {
        get {
            if(gameData == null) {
                GetUserData();
            }
            return gameData;
        }
    }

    /// <summary>
    /// Lets callers check for data without triggering a load.
    /// </summary>
    public static bool IsNull {
        get {
            return gameData == null;
        }
    }

    // 변수
    static UserData gameData;

    /// <summary>
    /// The same device identifier must be used to decrypt what was encrypted here, so a save string
    /// from another device needs the uuid overload of SetUserDataString.
    /// </summary>
    public static string GetPW()
    {
        return (SystemInfo.deviceUniqueIdentifier);
    }

    public static void GetUserData()
    {
        // An empty or missing entry counts as a first start.
        string tempData = NJUtil.PlayerPrefs_Get(PlayerPrefsKey.UserData, string.Empty);
        if (string.IsNullOrEmpty(tempData) == false)
        {
            string pw = GetPW();
            try {
                // If decryption or parsing throws, the exception is swallowed and the null check
                // below decides the outcome.
                string json_string = NJUtil.DecryptString(tempData, pw);
                gameData = JsonConvert.DeserializeObject<UserData>(json_string);
            } catch (Exception e) {
            }

            // If nothing loaded, gameData becomes a fresh UserData built from table data.
            if (gameData == null) {
                gameData = new UserData(TableManager.Instance.GetData());
            }
        }
        else
        {
            // A first start: the tutorial begins, as with PlayTutorial.
            gameData = new UserData(TableManager.Instance.GetData());
            // A fresh UserData with no stored save starts the tutorial.
            TutorialManager2.Instance.StartTutorial();
        }

        // This flag discards the loaded data and restarts the tutorial even when a save exists.
        if(GameManager.Instance.PlayTutorial)
        {
            gameData = new UserData(TableManager.Instance.GetData());
            TutorialManager2.Instance.StartTutorial();
        }

        if (GameManager.Instance.startTuto != TutorialManager2.STEP.START)
        {
            TutorialManager2.Instance.nowStep.value = GameManager.Instance.startTuto;
        }

		if (GameManager.Instance.resetTutoState)
		{
			TutorialManager2.Instance.ResetState();
		}

		if(GameManager.Instance.resetGaugeTuto)
		{
			TutorialManager2.Instance.tapPlayThree.value = false;
			TutorialManager2.Instance.tapPlayContinue.value = false;
			TutorialManager2.Instance.tapPlayFishing.value = false;
		}

        if (GameManager.Instance.addHappyPoint != 0) {
            // gameData has been set on every path above, so GetData here returns it without
            // loading again.
            int point = GetData.commonInfo.curHappyPoint + GameManager.Instance.addHappyPoint;
            GetData.commonInfo.UpdatePlayerHappyPoint(point);
        }

        if (GameManager.Instance.addStartItem) {
            // Adds the DeskObject reward named 1, the cloth at index 3 and 100000000 coins each
            // time data loads with this flag set.
            var find = TableManager.Instance.mission_table.reward_list.Find(item => item.type == InteriorType.DeskObject && item.name == 1);
            GetData.commonInfo.haveInteriorList.Add(find);
            GetData.commonInfo.Take_Cloth(TableManager.Instance.cloth_table.cloth_list[3]);
            GetData.commonInfo.coin += 100000000;
        }

        if (GameManager.Instance.succMission) {
            // The mission value is copied one second later, through a delay run on BackProcess's
            // object, not during loading.
            Neon.MDelay.Begin(BackProcess.inst.gameObject, 1f,
                () => {
                    GetData.commonInfo.curMissionValue = GetData.commonInfo.clearMissionValue;
                });
        }

        if (GameManager.Instance.getAllItemCity) {
            SetupAll_ItemAndCity();
        }

        if (GameManager.Instance.setNoADS) {
            PaymentManager.Instance.SetNoAds();
        }

        // With subscriptions turned off, every load cancels the subscription.
        if(!GameManager.Instance.Use_Subscription) {
            PaymentManager.Instance.SubscriptionCancel();
        }
    }

    public static void SetupAll_ItemAndCity() {
        // Sets the coin total instead of adding to it, then clears the mission after the same
        // one-second delay.
        GetData.commonInfo.coin = 200000000;
        Neon.MDelay.Begin(BackProcess.inst.gameObject, 1f,
            () => {
                GetData.commonInfo.curMissionValue = GetData.commonInfo.clearMissionValue;
            });

        //미션도 자동 클리어

        GetData.commonInfo.GET_ALLCIty();
        GetData.commonInfo.GET_ALLSKIN();

        foreach (var node in TableManager.Instance.mission_table.reward_list) {
            // A reward is added only when no owned interior has the same image, so repeated calls
            // add no duplicates.
            var find = GetData.commonInfo.haveInteriorList.Find(item => item.image == node.image);
            if (find == null || find.image != node.image) {
                GetData.commonInfo.haveInteriorList.Add(node);
            }
        }
    }

    public static void SetUserData()
    {
        // Nothing is written when no data has been loaded.
        if(gameData != null)
        {
            var pw = GetPW();
            var json_string = JsonConvert.SerializeObject(gameData);
            var base64Str = NJUtil.EncryptString(json_string, pw);

            NJUtil.PlayerPrefs_Set(PlayerPrefsKey.UserData, base64Str);
        }
    }

    public static void SettingCloudData() {
        if (gameData != null) {
            var pw = GetPW();
            var json_string = JsonConvert.SerializeObject(gameData);
            var base64Str = NJUtil.EncryptString(json_string, pw);

            // Chunk count is length / 1000 + 1. Example: 2500 characters give 3 chunks of 1000,
            // 1000 and 500; exactly 2000 give 3 chunks, the last an empty string.
            cloudMax = base64Str.Length / 1000 + 1;
            st_data = new st_CloudData[cloudMax];

            for (int i = 0; i < cloudMax; i++) {
                st_data[i].key = string.Format("CloudData{0}", i+1);
                if (i < cloudMax-1) {
                    st_data[i].data = base64Str.Substring(i * 1000, 1000);
                } else {
                    st_data[i].data = base64Str.Substring(i * 1000);
                }
            }
        }
    }

    public static string GetUserDataString()
    {
        if(gameData != null)
        {
            var pw = GetPW();
            var json_string = JsonConvert.SerializeObject(gameData);
            var base64Str = NJUtil.EncryptString(json_string, pw);

            return base64Str;
        }
        return null;
    }

    public static st_CloudData GetUserDataString(int _index) {
        // Needs SettingCloudData to have filled `st_data`, with `_index` from 0 to `cloudMax` - 1;
        // an entry with a null field comes back as a null pair.
        if(st_data[_index].key == null || st_data[_index].data == null) {
            st_CloudData data = new st_CloudData(null, null);
            return data;
        }

        return st_data[_index];
    }


    public static void SetUserDataString(string cloudData) {
        string tempData = cloudData;
        // An empty string replaces the current data with a fresh UserData.
        if (string.IsNullOrEmpty(tempData) == false) {
            string pw = GetPW();
            try {
                string json_string = NJUtil.DecryptString(tempData, pw);
                gameData = JsonConvert.DeserializeObject<UserData>(json_string);

                // Restored data is saved straight away under this device's identifier, then the
                // alert caption is shown.
                SetUserData();

                NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, TableManager.Instance.GetCaption("warning_0016"));
            } catch (Exception e) {
            }

            if (gameData == null) {
                gameData = new UserData(TableManager.Instance.GetData());
            }
        } else {
            // A failed decrypt or parse keeps the previous gameData; only a null result gets a
            // fresh UserData.
            gameData = new UserData(TableManager.Instance.GetData());
        }
    }

    public static void SetUserDataString(string uuid, string cloudData) {
        string tempData = cloudData;
        if (string.IsNullOrEmpty(tempData) == false) {
            // The caller gives the identifier that was used to encrypt, so a save from another
            // device can be opened.
            string pw = uuid;
            try {
                string json_string = NJUtil.DecryptString(tempData, pw);
                gameData = JsonConvert.DeserializeObject<UserData>(json_string);

                // Re-saving re-encrypts under this device's identifier, and GetUserData then
                // reloads it from PlayerPrefs, which also reapplies the GameManager flags.
                SetUserData();
                GetUserData();

                NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, TableManager.Instance.GetCaption("warning_0016"));
            } catch (Exception e) {
            }

            if (gameData == null) {
                gameData = new UserData(TableManager.Instance.GetData());
            }
        } else {
            gameData = new UserData(TableManager.Instance.GetData());
        }
    }
}
