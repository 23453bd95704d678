using UnityEngine;

/// <summary>
/// The map's ad offer. View_UI opens it, then ChangeAlarmPopup tells it the reward kind; a watched
/// video gives the alarm city that buff, ends the offer and closes the popup.
/// </summary>
public class Lobby_Popup_AD_Reward : UIMaster
{
    public ADRewardType rewardType;

    public override void Awake()
    {
        base.Awake();
        RegisterGameEvent(GameEventType.ChangeAlarmPopup);
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        if (ge.event_type == GameEventType.ChangeAlarmPopup)
            rewardType = ge.ReadEnum<ADRewardType>();
    }

    public void OnClickButton_Watch()
    {
        ADManager2.Instance.ViewVideo((bool isSuccess) =>
        {
            if (isSuccess)
            {
                UserCommonInfo info = DataManager.GetData.commonInfo;
                // The amounts are read from the names: one more costume or deadly use, the 10 food the
                // save popup asks for, or twice that.
                if (rewardType == ADRewardType.Costume)
                    info.citiesCostume[info.AlarmCity] += 1;
                else if (rewardType == ADRewardType.Deadly)
                    info.citiesDeadly[info.AlarmCity] += 1;
                else
                    info.citiesFood[info.AlarmCity] += rewardType == ADRewardType.FreeFill ? 10 : 20;

                info.ResetAdReward();
                NJUtil.SendGameEvent(GameEventType.AD_Reward_End);
                NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.Lobby_Popup_AD_Reward);
            }
        });
    }
}
