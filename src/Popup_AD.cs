using UnityEngine;

/// <summary>
/// The VIP offer, opened after a round or from the lobby. It grants nothing; closing goes on to
/// the result when a round opened it.
/// </summary>
public class Popup_AD : UIMaster
{
    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.Popup_AD);
        // TouchController leaves lobby mode for a round and is back in it once the lobby returns.
        if (!TouchController.Instance.isLobby)
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Result);
    }
}
