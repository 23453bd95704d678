/*
 * Drives one city spot on the stage map: its level, hourly gold, happiness, ownership state,
 * current-position marker and a timed ad button. SetUI draws all of it from the shared commonInfo
 * data and runs again on ChangeCity, while Update refreshes only the gold and happiness numbers
 * each frame. Unlock_City plays an open animation for the matching spot, and a tap opens the ad
 * reward popup, moves the player to an owned city or plays a failure sound. When an alarm ad is
 * live for this city, ChangeIcon picks the icon and BuffTimer counts 20 seconds down before hiding
 * the button and resetting the ad reward.
 */
using UnityEngine;
using System.Collections;

public class Grid_Spot : GameEventHandler
{
    /// <summary>
    /// Awake sets this to 0 and SetUI draws nothing for 0, so another script has to assign the real
    /// index after Awake and then call SetUI.
    /// </summary>
    public int cityindex;
    public Transform m_Complete;
    public Transform m_Dis;

    public UILabel Label_Stage_Num;
    public UILabel Label_Gold_Num;
    public UILabel Label_Happy_Num;
    public UILabel Label_disStage_Num;
    public UILabel Label_Time;
    public UILabel Label_Lv;
    public UILabel Label_ADTime;
    public UILabel Label_Red;
    public UILabel Label_Yellow;
    public GameObject MyPosObject;
    public GameObject Button_AD;
    public GameObject Icon_Max;
    public UISprite Sprite_Icon;
    /// <summary>
    /// Seconds left on the ad button countdown; set to 20 when the button appears and decremented
    /// by BuffTimer.
    /// </summary>
    int BuffTime = 0;

    void Awake()
    {
        RegisterGameEvent(GameEventType.ChangeCity);
        RegisterGameEvent(GameEventType.Unlock_City);
        RegisterGameEvent(GameEventType.AD_Reward_End);
        RegisterGameEvent(GameEventType.AD_Reward_Refresh);

        cityindex = 0;
    }

    override public void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        GameEventType type = ge.event_type;

        switch (type)
        {
            case GameEventType.ChangeCity:
                SetUI();
                break;
            case GameEventType.Unlock_City:
                // Only the spot whose index matches the unlocked city animates.
                int city_index = ge.ReadInt();
                if (city_index == cityindex)
                {
                    PlayUnlockAni();
                }
                break;
            case GameEventType.AD_Reward_End:
                break;
            case GameEventType.AD_Reward_Refresh:
                break;
        }
    }

    void OnEnable()
    {
    }

    void Update()
    {
        // Hourly gold is the city's gold times the global multiplier, e.g. 200 × 1.5 = 300, passed
        // through ConvertGold with "/H" appended.
        double money_total = DataManager.GetData.commonInfo.GET_CityGold(cityindex) * DataManager.GetData.commonInfo.GET_PlusGoldValue();
        Label_Gold_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(money_total) + "/H";
        Label_Happy_Num.text = DataManager.GetData.commonInfo.Get_cityHappyPoint(cityindex).ToString();
    }

    public void SetUI()
    {
        if(cityindex == 0)
        {
            return;
        }

        int cityHappy = DataManager.GetData.commonInfo.Get_cityHappyPoint(cityindex);
        int cityMaxHappy = DataManager.GetData.commonInfo.GET_cityHappyPoint_MAX(cityindex);

        // At maximum happiness the full_label caption is appended to this level text; the second
        // level label below always shows the plain level.
        string level = cityHappy != cityMaxHappy ? NJUtil.GetLevel(cityindex) : (NJUtil.GetLevel(cityindex) + MonoSingleton<TableManager>.Instance.GetCaption("full_label"));
        NJUtil.SetText(ref Label_Stage_Num, level);

        NJUtil.SetText(ref Label_disStage_Num, NJUtil.GetLevel(cityindex));
        // Shows the index field of this city's table row.
        Label_Lv.text = DataManager.GetData.commonInfo.GetCityTable(cityindex).index.ToString();

        double money_total = DataManager.GetData.commonInfo.GET_CityGold(cityindex) * DataManager.GetData.commonInfo.GET_PlusGoldValue();
        Label_Gold_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(money_total) + "/H";
        Label_Happy_Num.text = cityHappy.ToString();

        Icon_Max.SetActive(cityHappy == cityMaxHappy);

        if (DataManager.GetData.commonInfo.CheckOwnerCity(cityindex))//소유한 지역
        {
            base.GetComponentInChildren<Animator>().Play("stagemap_stagespot_complete_idle");
            Label_Yellow.gameObject.SetActive(false);
        }
        else//미개척 지역
        {
            base.GetComponentInChildren<Animator>().Play("stagemap_stagespot_notopen_idle");

            int curhappy = DataManager.GetData.commonInfo.curHappyPoint;
            // The happiness needed to open this city comes from the first position_table entry
            // whose category_index equals this index; Find returns null when none exists, so every
            // unowned spot's index needs an entry.
            int happypoint = MonoSingleton<TableManager>.Instance.position_table.position.Find((item) =>
            {
                return item.category_index == cityindex;
            }).happypoint;

            string _name = DataManager.GetData.commonInfo.Get_CityPlayerLevel(cityindex);
            // E.g. 120 current happiness against a threshold of 100 shows the yellow
            // move-available text under the player level name.
            if (curhappy >= happypoint)
            {
                double stageMoney = DataManager.GetData.commonInfo.coin;
                double nextMoney = money_total = DataManager.GetData.commonInfo.GET_NextCityMoveGold();

                string inu_cedit = MonoSingleton<TableManager>.Instance.GetCaption("cp_move_available");

                NJUtil.SetText(ref Label_Yellow, string.Format("{0}\n{1}", _name, inu_cedit));

                Label_Yellow.gameObject.SetActive(true);
                Label_Red.gameObject.SetActive(false);
            }
            else//승진 조건에 부합하지 못한경우
            {
                string required = MonoSingleton<TableManager>.Instance.GetCaption("cp_Promotion_required");

                // The promotion caption serves as a format string with the player level name as
                // {0}.
                NJUtil.SetText(ref Label_Red, string.Format(required, _name));

                Label_Yellow.gameObject.SetActive(false);
                Label_Red.gameObject.SetActive(true);
            }
        }

        if(cityindex == DataManager.GetData.commonInfo.curcityIndex)
        {
            MyPosObject.SetActive(true);
        }
        else
        {
            MyPosObject.SetActive(false);
        }

        // The ad button starts hidden and is shown only while this is the alarm city, alarm data
        // exists and AlarmTime is from 5 up to 24.
        Button_AD.SetActive(false);
        if (cityindex == DataManager.GetData.commonInfo.AlarmCity && DataManager.GetData.commonInfo.TmpAlarmData != null)
        {
            if (DataManager.GetData.commonInfo.AlarmTime >= 5 && DataManager.GetData.commonInfo.AlarmTime < 25)
            {
                BuffTime = 20;
                Button_AD.SetActive(true);
                ChangeIcon();
            }
        }
        else
        {
            // BuffTime resets only when this is not the alarm city or there is no alarm data; when
            // AlarmTime is outside the window it keeps its previous value.
            BuffTime = 0;
            Button_AD.SetActive(false);
        }
    }

    public void OnClick_Button()
    {
        // Checked first, with an extra AlarmIndex > 0 test beyond SetUI's button rule; an alarm
        // name other than the four handled opens the popup without a ChangeAlarmPopup event.
        if(cityindex == DataManager.GetData.commonInfo.AlarmCity && DataManager.GetData.commonInfo.TmpAlarmData != null && DataManager.GetData.commonInfo.AlarmIndex > 0 && DataManager.GetData.commonInfo.AlarmTime >= 5 && DataManager.GetData.commonInfo.AlarmTime < 25)
        {
            Button_AD.SetActive(false);
            MonoSingleton<StageManager>.Instance.isAlarm = true;
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_AD_Reward);
            if(DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.costume)
            {
                NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, ADRewardType.Costume);
            }
            else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.tapmaster)
            {
                NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, ADRewardType.Deadly);
            }
            else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.doublepills)
            {
                NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, ADRewardType.DoubleFill);
            }
            else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.freepills)
            {
                NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, ADRewardType.FreeFill);
            }
        }
        else if (DataManager.GetData.commonInfo.CheckOwnerCity(cityindex))
        {
            // Owned city: the ad reward is reset, the city becomes current, both map popups close
            // and stage mode ends.
            DataManager.GetData.commonInfo.ResetAdReward();
            DataManager.GetData.commonInfo.curcityIndex = cityindex;
            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Popup_ImportCall);
            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.StageMap);
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
            EventSingleton<GameManager>.Instance.isStage = false;
        }
        else
        {
            // An unowned city outside the alarm case only plays a failure sound.
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "fail_001");
        }
    }

    private void PlayUnlockAni()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "new_city");
        // SetUI runs before the open animation so its idle Play does not replace it.
        SetUI();
        base.GetComponentInChildren<Animator>().Play("stagemap_stagespot_open");
        // After 0.5 s the coroutine cross-fades to the owned idle state.
        StartCoroutine(PlayerUnlockAfter());
    }

    IEnumerator PlayerUnlockAfter()
    {
        yield return new WaitForSeconds(0.5f);
        base.GetComponentInChildren<Animator>().CrossFadeInFixedTime("stagemap_stagespot_complete_idle", 0.0f);
    }

    void ChangeIcon()
    {
        // Picks the icon per alarm; both pill alarms share Icon_Pill. Any other alarm name leaves
        // icon and timer untouched.
        switch (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name)
        {
            case AlarmAdsName.costume:
                Sprite_Icon.spriteName = "Icon_Costume";
                if(BuffTime > 0)
                {
                    // With BuffTime at 20 the label reads "00:20"; the minutes field is always 0.
                    Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, BuffTime);
                    // Stopping by name before starting keeps repeated SetUI calls from running two
                    // countdowns at once; a string-named StopCoroutine reaches only coroutines
                    // started by the same name, as these are.
                    StopCoroutine("BuffTimer");
                    StartCoroutine("BuffTimer");
                }
                else
                {
                    Label_ADTime.text = string.Empty;
                    StopCoroutine("BuffTimer");
                }
                break;
            case AlarmAdsName.doublepills:
                Sprite_Icon.spriteName = "Icon_Pill";
                if(BuffTime > 0)
                {
                    Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, BuffTime);
                    StopCoroutine("BuffTimer");
                    StartCoroutine("BuffTimer");
                }
                else
                {
                    StopCoroutine("BuffTimer");
                    Label_ADTime.text = string.Empty;
                }
                break;
            case AlarmAdsName.freepills:
                Sprite_Icon.spriteName = "Icon_Pill";
                if (BuffTime > 0)
                {
                    Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, BuffTime);
                    StopCoroutine("BuffTimer");
                    StartCoroutine("BuffTimer");
                }
                else
                {
                    StopCoroutine("BuffTimer");
                    Label_ADTime.text = string.Empty;
                }
                break;
            case AlarmAdsName.tapmaster:
                Sprite_Icon.spriteName = "Icon_Deadly";
                if(BuffTime > 0)
                {
                    Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, BuffTime);
                    StopCoroutine("BuffTimer");
                    StartCoroutine("BuffTimer");
                }
                else
                {
                    StopCoroutine("BuffTimer");
                    Label_ADTime.text = string.Empty;
                }
                break;
        }
    }

    public void OnClickButton_AD()
    {
        // Opens the same popup as the tap path but without the eligibility checks; it reads
        // TmpAlarmData directly and relies on the button being visible only after SetUI found that
        // data non-null.
        Button_AD.SetActive(false);
        MonoSingleton<StageManager>.Instance.isAlarm = true;
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_AD_Reward);
        if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.costume)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, ADRewardType.Costume);
        }
        else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.tapmaster)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, ADRewardType.Deadly);
        }
        else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.doublepills)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, ADRewardType.DoubleFill);
        }
        else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.freepills)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, ADRewardType.FreeFill);
        }
    }

    IEnumerator BuffTimer()
    {
        // Runs while BuffTime is above 0; Unity also stops the coroutine if the object is
        // deactivated.
        while(BuffTime > 0)
        {
            yield return new WaitForSeconds(1.0f);
            // Rechecked after the wait because SetUI can set BuffTime to 0 meanwhile, ending the
            // loop without a decrement. E.g. 20 becomes 19 and shows "00:19".
            if(BuffTime > 0)
            {
                BuffTime--;
                Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, BuffTime);
            }
        }
        // However the countdown ends, including an outside reset to 0, the label clears, the
        // button hides and the ad reward resets.
        Label_ADTime.text = string.Empty;
        Button_AD.SetActive(false);
        DataManager.GetData.commonInfo.ResetAdReward();
    }
}
