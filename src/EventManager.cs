/*
 * Sorts the reward table into three pools by reward_index when the object starts. It forwards UI
 * and animation callbacks as game events: hit and door sounds, game end, resume, touch, random
 * screenshots and delayed events. When the reward box is clicked on the result screen, it clears
 * the pending last-reward flag. It then either offers a skin, or picks a table reward by rotating
 * through the three pools via LastRewardType, and tells the important-call popup which content to
 * show.
 */
using UnityEngine;
using System.Collections;


public class EventManager : MonoSingleton<EventManager> {

    public TableContext_Reward.Reward_Node tmpRewardData;

    /// <summary>
    /// Rows with reward_index 1 go here, 2 into Second_List, 3 into Third_List; rows with any other
    /// index land in no pool. Filled once in Start; SettingReward indexes a random row, so each
    /// pool needs at least one row before it is drawn from.
    /// </summary>
    private System.Collections.Generic.List<TableContext_Reward.Reward_Node> First_List = new System.Collections.Generic.List<TableContext_Reward.Reward_Node>();
    private System.Collections.Generic.List<TableContext_Reward.Reward_Node> Second_List = new System.Collections.Generic.List<TableContext_Reward.Reward_Node>();
    private System.Collections.Generic.List<TableContext_Reward.Reward_Node> Third_List = new System.Collections.Generic.List<TableContext_Reward.Reward_Node>();

    void Start(){

        for (int i = 0; i < MonoSingleton<TableManager>.Instance.reward_table.reward_list.Count; i++)
        {
            if (MonoSingleton<TableManager>.Instance.reward_table.reward_list[i].reward_index == 1)
            {
                First_List.Add(MonoSingleton<TableManager>.Instance.reward_table.reward_list[i]);
            }
            else if (MonoSingleton<TableManager>.Instance.reward_table.reward_list[i].reward_index == 2)
            {
                Second_List.Add(MonoSingleton<TableManager>.Instance.reward_table.reward_list[i]);
            }
            else if (MonoSingleton<TableManager>.Instance.reward_table.reward_list[i].reward_index == 3)
            {
                Third_List.Add(MonoSingleton<TableManager>.Instance.reward_table.reward_list[i]);
            }
        }
    }

    public void SendEvent_Hitsound()
    {
        // The int overload of Random.Range excludes the max, so rnd is 0 to 3, giving each of the
        // four hit clips an equal chance; default handles 3.
        int rnd = UnityEngine.Random.Range(0, 4);

        switch (rnd)
        {
            case 0:
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_001");
                break;
            
            case 1:
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_002");
                break;
            
            case 2:
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_003");
                break;
            
            default:
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_004");
                break;
        }
    }

    public void SendEvent_Sound()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "close_the_door");
    }
    
    public void SendEvent_GameEnd()
    {
        NJUtil.SendGameEvent(GameEventType.GameEnd, null);
    }    
    public void SendEvent_GameEndAfter()
    {
        NJUtil.SendGameEvent(GameEventType.GameEndAfter, null);
    }

    public void SendEvent_Touch()
    {
        TouchController.Instance.Touch_All();
    }

    public void SendEvent_ScreenShot() {

        // rnd is 0 or 1, so a screenshot is captured on roughly half of the calls.
        int rnd = UnityEngine.Random.Range(0, 2);

        if (rnd == 0)
        {
            StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png", null));
        }
    }

    public void OnTouch_Tutorial()
    {
        if (TutorialManager2.Use() == true)
        {
            return;
        }
    }
    
    /// <summary>
    /// WaitForSeconds counts scaled time, so the event is held back while Time.timeScale is 0.
    /// </summary>
    public void SendEvent_DelayEvent(float _time , GameEventType _event)
    {
        StartCoroutine(DelayEvent(_time, _event));
    }
    
    private IEnumerator DelayEvent(float _time, GameEventType _event)
    {
        yield return new WaitForSeconds(_time);

        NJUtil.SendGameEvent(_event, null);
    }

    /// <summary>
    /// The extra arguments are forwarded unchanged as the event payload once the delay has passed.
    /// </summary>
    public void SendEvent_DelayEvent(float _time, GameEventType _event, params object[] in_objectArray)
    {
        StartCoroutine(DelayEvent(_time, _event, in_objectArray));
    }

    private IEnumerator DelayEvent(float _time, GameEventType _event, params object[] in_objectArray)
    {
        yield return new WaitForSeconds(_time);

        NJUtil.SendGameEvent(_event, null, in_objectArray);
    }

    public void OnClickButton_SkinBox()
    {
        // Only acts while the result screen exists and is active; otherwise the click is ignored.
        if (InGame_Result.inst == null || InGame_Result.inst.gameObject.activeSelf == false)
        {
            return;
        }

        if (TutorialManager2.Use() == true)
        {
            TutorialManager2.Instance.RELEASE_Result();
        }

        // The flag is cleared first, so a second click before the next result does nothing.
        if (DataManager.GetData.commonInfo.isLastReward == true)
        {
            DataManager.GetData.commonInfo.isLastReward = false;

            // GiveSkinInfo is cleared so that only GET_BuySkinindex in the branches below can set
            // it; if neither branch runs it stays null and a table reward is chosen instead.
            DataManager.GetData.commonInfo.GiveSkinInfo = null;

            // With a city costume pending, the costume count is reset to 0 and a skin is picked;
            // otherwise a skin is picked only when InGamePlaySuccNum is exactly 1.
            if (DataManager.GetData.commonInfo.Get_CityCostume() > 0)
            {
                DataManager.GetData.commonInfo.Update_CityCostume(0);
                DataManager.GetData.commonInfo.GET_BuySkinindex();
            }
            else if (DataManager.GetData.commonInfo.InGamePlaySuccNum == 1)
            {
                DataManager.GetData.commonInfo.GET_BuySkinindex();
            }

            InGame_Popup_ImportCall.UseOK = false;
            if (DataManager.GetData.commonInfo.GiveSkinInfo != null)
            {
                string icon = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                // UseOK is true only when the skin icon name contains one of the four part names;
                // for example "Hat_03" gives true and "Body_03" gives false.
                InGame_Popup_ImportCall.UseOK = (icon.Contains("Hair") || icon.Contains("Hat") || icon.Contains("Mustache") || icon.Contains("Glass"));
            }



            // The reward box and popup are opened before ChangePOPUP tells the popup which content
            // to display.
            NJUtil.SendGameEvent(GameEventType.Open_RewardBox, null);
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Popup_ImportCall);

            if (DataManager.GetData.commonInfo.GiveSkinInfo != null)
            {
                NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.BUY_SKIN);
            }
            else
            {
                this.SettingReward();
                // Reward names other than doublereward and income open the popup without sending
                // any ChangePOPUP.
                if (this.tmpRewardData.reward_name == RewardAdsName.doublereward)
                {
                    NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.DOUBLE_REWARD);
                }
                else if (this.tmpRewardData.reward_name == RewardAdsName.income)
                {
                    NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.INCOME5);
                }
            }
        }
    }

    /// <summary>
    /// Rotates LastRewardType 0→1→2→0 and draws from the pool for the value it found; for example a
    /// stored 1 becomes 2 and a random Second_List row is taken. A stored value outside 0–2 leaves
    /// tmpRewardData unchanged.
    /// </summary>
    void SettingReward()
    {
        if (DataManager.GetData.commonInfo.LastRewardType == 0)
        {
            DataManager.GetData.commonInfo.LastRewardType = 1;

            int rnd = UnityEngine.Random.Range(0, First_List.Count);
            tmpRewardData = First_List[rnd];
        }
        else if (DataManager.GetData.commonInfo.LastRewardType == 1)
        {
            DataManager.GetData.commonInfo.LastRewardType = 2;

            int rnd = UnityEngine.Random.Range(0, Second_List.Count);
            tmpRewardData = Second_List[rnd];
        }
        else if (DataManager.GetData.commonInfo.LastRewardType == 2)
        {
            DataManager.GetData.commonInfo.LastRewardType = 0;

            int rnd = UnityEngine.Random.Range(0, Third_List.Count);
            tmpRewardData = Third_List[rnd];
        }

    }

    public void OnClick_GameResume()
    {
        NJUtil.SendGameEvent(GameEventType.InGameResume, null);
    }

}
