using UnityEngine;

/// <summary>
/// The rate request after a failed round: rating is recorded so it is not offered again. Closing
/// goes on to the result.
/// </summary>
public class Lobby_Popup_Rate : UIMaster
{
    public void OnClickButton_Rate()
    {
        NJUtil.PlayerPrefs_Set(PlayerPrefsKey.AppRate, 1);
        OnClickButton_Close();
    }

    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.Lobby_Popup_Rate);
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Result);
    }
}
