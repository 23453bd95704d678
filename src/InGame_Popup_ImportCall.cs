using UnityEngine;

/// <summary>
/// The important-call popup (skin, dress purchase, double reward, income). View_UI opens it, then
/// ChangePOPUP tells it what to show: an ImportantCallType and, for BUY_DRESS, the cloth's icon name.
/// </summary>
public class InGame_Popup_ImportCall : UIMaster
{
    // Set by the senders before they open the popup: OK takes the piece without a video.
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

    /// <summary>
    /// Takes the piece: with UseOK at once, otherwise after a watched rewarded video. Then closes.
    /// </summary>
    public void OnClickButton_OK()
    {
        if (UseOK)
            Take();
        else
            ADManager2.Instance.ViewVideo((bool isSuccess) =>
            {
                if (isSuccess)
                    Take();
            });
    }

    void Take()
    {
        UserCommonInfo info = DataManager.GetData.commonInfo;
        // The amounts are read from the names: DOUBLE_REWARD pays the round's coins once more,
        // INCOME5 five hours of the owned cities' gold. A BUY_SKIN piece is already the player's.
        switch (callType)
        {
            case ImportantCallType.BUY_DRESS:
                info.Take_Cloth(TableManager.Instance.cloth_table.cloth_list.Find(c => c.icon_name == iconName));
                break;
            case ImportantCallType.DOUBLE_REWARD:
                info.UpdateCoin(info.roundCoin);
                break;
            case ImportantCallType.INCOME5:
                info.UpdateCoin(info.GET_HourGold() * 5);
                break;
        }
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Popup_ImportCall);
    }
}
