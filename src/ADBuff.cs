/*
 * Drives an ad-reward buff icon from a shared counter, DataManager.GetData.commonInfo.AlarmTime. A
 * one-second coroutine advances the counter only while the GameManager reports neither playing nor
 * a stage. At 5 the reward is set up and a BuffObjectControll event with true is broadcast; at 25
 * the icon is hidden, the reward reset and AD_Reward_End sent; at 45 the counter wraps to 0. This
 * component also listens for BuffObjectControll, so the icon and alarm are shown or hidden through
 * that event, and enabling or entering the lobby re-broadcasts the state that matches the current
 * counter.
 */
using UnityEngine;

public class ADBuff : EventSingleton<ADBuff>
{
    public UISprite img_Buff;
    public GameObject AlarmObject;

    /// <summary>
    /// Handle to the running ADTimer, kept so OnDisable can stop this coroutine; re-enabling starts
    /// a fresh one.
    /// </summary>
    Coroutine adTimerRoutine;

    private void Awake()
    {
        RegisterGameEvent(GameEventType.LobbyActive);
        RegisterGameEvent(GameEventType.BuffObjectControll);
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.LobbyActive:
                // A counter in [5, 25) means the buff window is open, so for example AlarmTime 12
                // re-shows the icon on returning to the lobby; outside that range nothing is sent
                // and the objects keep their last state.
                if (DataManager.GetData.commonInfo.AlarmTime < 25 && DataManager.GetData.commonInfo.AlarmTime >= 5)
                {
                    NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, true);
                }
                break;
            case GameEventType.BuffObjectControll:
                // The payload is whether the buff icon and alarm show.
                SetUI();
                SetObjectActive(ge.ReadBool());
                break;
        }
    }

    private void OnEnable()
    {
        // Unlike the lobby handler, a counter of 25 or more also sends false, so a re-enabled
        // component hides a stale icon; values below 5 send nothing.
        if (DataManager.GetData.commonInfo.AlarmTime < 25 && DataManager.GetData.commonInfo.AlarmTime >= 5)
            NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, true);
        else if (DataManager.GetData.commonInfo.AlarmTime >= 25)
            NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, false);

        adTimerRoutine = StartCoroutine(ADTimer());
    }

    private void OnDisable()
    {
        if (adTimerRoutine != null)
        {
            StopCoroutine(adTimerRoutine);
            adTimerRoutine = null;
        }
    }

    System.Collections.IEnumerator ADTimer()
    {
        // Each tick adds one, so the counter counts idle seconds and pauses during play or a
        // stage. Trace: 0 to 5 shows the buff after five idle seconds, 25 hides it twenty seconds
        // later, and 45 resets to 0.
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (EventSingleton<GameManager>.Instance.IsPlaying == false && EventSingleton<GameManager>.Instance.isStage == false)
            {
                DataManager.GetData.commonInfo.AlarmTime += 1;
                // Exact equality means each action runs only on the tick that reaches that value.
                if (DataManager.GetData.commonInfo.AlarmTime == 5)
                {
                    DataManager.GetData.commonInfo.SettingAdReward();
                    NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, true);
                }
                else if (DataManager.GetData.commonInfo.AlarmTime == 25)
                {
                    NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, false);
                    DataManager.GetData.commonInfo.ResetAdReward();
                    NJUtil.SendGameEvent(GameEventType.AD_Reward_End);
                }
                else if (DataManager.GetData.commonInfo.AlarmTime == 45)
                {
                    DataManager.GetData.commonInfo.AlarmTime = 0;
                }
            }
        }
    }

    public void Buff_Exit()
    {
        
    }

    public void Buff_Start()
    {
        // Zeroing restarts the cycle, so the buff appears again after five idle seconds.
        DataManager.GetData.commonInfo.AlarmTime = 0;
    }

    void SetUI()
    {

        // With no TmpAlarmData, or an alarm name not listed below, the sprite keeps its previous
        // name; doublepills and freepills share the pill icon.
        if(DataManager.GetData.commonInfo.TmpAlarmData != null)
        {
            switch (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name)
            {
                case AlarmAdsName.costume:

                    img_Buff.spriteName = "Icon_Costume";
                    break;
                case AlarmAdsName.doublepills:
                    img_Buff.spriteName = "Icon_Pill";

                    break;
                case AlarmAdsName.freepills:
                    img_Buff.spriteName = "Icon_Pill";
                    break;
                case AlarmAdsName.tapmaster:
                    img_Buff.spriteName = "Icon_Deadly";

                    break;
            }
        }
    }

    void SetObjectActive(bool _value)
    {
        // The buff icon and the alarm object are always switched together.
        img_Buff.gameObject.SetActive(_value);
        AlarmObject.SetActive(_value);
    }
}
