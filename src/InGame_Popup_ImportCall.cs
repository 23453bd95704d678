using UnityEngine;

/// <summary>
/// The important-call popup (skin, dress purchase, double reward, income). View_UI opens it, then
/// ChangePOPUP tells it what to show: an ImportantCallType and, for BUY_DRESS, the cloth's icon name.
/// </summary>
public class InGame_Popup_ImportCall : UIMaster
{
    // Set by the senders before they open the popup.
    public static bool UseOK;

    public ImportantCallType callType;
    public string iconName;

    public override void Awake()
    {
        base.Awake();
        RegisterGameEvent(GameEventType.ChangePOPUP);
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.ChangePOPUP:
                callType = ge.ReadEnum<ImportantCallType>();
                iconName = callType == ImportantCallType.BUY_DRESS ? ge.ReadString() : null;
                break;
        }
    }
}
