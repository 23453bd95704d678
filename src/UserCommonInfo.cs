using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's progress: cities, happy points, gold, rounds, interiors, mission, wardrobe, ad
/// timers and purchases. Per-city lists are indexed by the city table's city_index.
/// </summary>
public class UserCommonInfo
{
    // Ad alarm and drone counters run by ADBuff and Dron.
    public int AlarmTime;
    public int AlarmCity;
    public int AlarmIndex;
    public TableContext_Alarm.Alarm_Node TmpAlarmData;
    public int DronTime;

    public int LastRewardType;
    public bool isLastReward;
    public bool isVictory;
    public bool isInGameTutorial;
    public bool isLobbyTutorial;
    public bool isLobby2Tutorial;
    public SystemLanguage m_LangType = Application.systemLanguage;
    public InteriorType m_InteriorType = InteriorType.NONE;
    public DateTime GameEndTime = NJUtil.GetTime();

    public bool isSubscription;
    public bool isNoAds;

    // Cities
    public int curcityIndex;
    public List<int> haveCityList = new List<int>();
    public List<int> citiesHappyPoint = new List<int>();
    public List<int> citiesColon = new List<int>();
    public List<int> citiesFood = new List<int>();
    public List<int> citiesCostume = new List<int>();
    public List<int> citiesDeadly = new List<int>();

    public int curHappyPoint;
    public int CurPositionIndex;
    public double coin;

    // Rounds
    public int GamePlayNum;
    public int InGamePlayStartNum;
    public int InGamePlayEndNum;
    public int InGamePlaySuccNum;
    public int highScore;
    public int lastScore;

    // Interiors and mission
    public List<TableContext_Mission.Reward_Node> haveInteriorList = new List<TableContext_Mission.Reward_Node>();
    public List<TableContext_Mission.Reward_Node> applyInteriorList = new List<TableContext_Mission.Reward_Node>();
    public TableContext_Mission.Reward_Node missionRewardItem;
    public int missionIndex;
    public int curMissionValue;
    public int clearMissionValue;

    // Wardrobe: ApplyDress / ApplyEtc are "" when nothing is worn.
    public List<TableContext_Cloth.Cloth_Node> haveClothList = new List<TableContext_Cloth.Cloth_Node>();
    public List<TableContext_Item.Item_Node> haveItemList = new List<TableContext_Item.Item_Node>();
    public string ApplyDress = string.Empty;
    public string ApplyEtc = string.Empty;
    public TableContext_Cloth.Cloth_Node m_newCloth;
    public TableContext_Item.Item_Node m_newSkin;
    public TableContext_Item.Item_Node GiveSkinInfo;
    public int usedItemIndex;

    // Set by UserData; not saved.
    internal UserAchievementInfo achievement;

    static TableManager Tables { get { return TableManager.Instance; } }

    /// <summary>
    /// New player values from the NB_Datas constants. Before the tables load (no data or no city
    /// table) the plain defaults stay.
    /// </summary>
    public void NewPlayer(TableContext_Data data)
    {
        if (data == null || Tables.city_table == null || Tables.city_table.indexCity == null)
            return;

        int gold = 0, food = 0, colon = CommonInfo.MIN_COLON_NUM, happy = 0;
        Tables.GetConstraints("start_gold", ref gold, gold);
        Tables.GetConstraints("start_food", ref food, food);
        Tables.GetConstraints("start_colon", ref colon, colon);
        Tables.GetConstraints("start_happypoint", ref happy, happy);
        coin = gold;

        int n = Tables.city_table.city.Max(c => c.city_index) + 1;
        citiesHappyPoint = Enumerable.Repeat(0, n).ToList();
        citiesColon = Enumerable.Repeat(colon, n).ToList();
        citiesFood = Enumerable.Repeat(food, n).ToList();
        citiesCostume = Enumerable.Repeat(0, n).ToList();
        citiesDeadly = Enumerable.Repeat(0, n).ToList();
        curcityIndex = Tables.city_table.city[0].city_index;
        isInGameTutorial = isLobbyTutorial = isLobby2Tutorial = true;
        haveCityList.Add(curcityIndex);
        UpdatePlayerHappyPoint(happy);

        foreach (var type in new[] { InteriorType.Background, InteriorType.Desk, InteriorType.Pc })
            UpdateInterior(type, Tables.mission_table.reward_list.Find(item => item.type == type));

        missionIndex = -1;
        SettingNewMission(false);
    }

    #region City
    public TableContext_City.City_Node GetCityTable(int cityIndex)
    {
        return Tables.city_table.indexCity[cityIndex];
    }

    public TableContext_City.City_Node GetCurrCityTable()
    {
        return GetCityTable(curcityIndex);
    }

    public bool CheckOwnerCity(int cityIndex)
    {
        return haveCityList.Contains(cityIndex);
    }

    public int GET_AllUnlockCityNum()
    {
        return haveCityList.Count;
    }

    public void GET_ALLCIty()
    {
        foreach (var city in Tables.city_table.city)
            if (!CheckOwnerCity(city.city_index))
                haveCityList.Add(city.city_index);
    }

    public string GET_CityName()
    {
        return Tables.GetCaption(GetCurrCityTable().city_name);
    }

    /// <summary>
    /// move_cost of the first city in table order not yet owned; 0 when all are owned.
    /// </summary>
    public double GET_NextCityMoveGold()
    {
        var next = Tables.city_table.city.Find(c => !CheckOwnerCity(c.city_index));
        return next == null ? 0 : next.move_cost;
    }

    public int GetMinScoreCurrentCityTable()
    {
        return (int)GetCurrCityTable().min_score;
    }

    public int GET_CityColon() { return citiesColon[curcityIndex]; }
    public int GET_curCityFood() { return citiesFood[curcityIndex]; }
    public void UpdateCityFood(int food) { citiesFood[curcityIndex] = food; }
    public int Get_CityCostume() { return citiesCostume[curcityIndex]; }
    public void Update_CityCostume(int value) { citiesCostume[curcityIndex] = value; }
    public int Get_CityDeadly() { return citiesDeadly[curcityIndex]; }

    public int Get_cityHappyPoint(int cityIndex) { return citiesHappyPoint[cityIndex]; }
    public int GET_cityHappyPoint_MAX(int cityIndex) { return GetCityTable(cityIndex).max_happypoint; }
    public int GET_AllCityHappyPoint() { return citiesHappyPoint.Sum(); }
    #endregion

    #region Position
    /// <summary>
    /// Sets the player's happy points and moves CurPositionIndex to the highest position reached.
    /// </summary>
    public void UpdatePlayerHappyPoint(int point)
    {
        curHappyPoint = point;
        var list = Tables.position_table.position;
        CurPositionIndex = Math.Max(0, list.FindLastIndex(p => p.happypoint <= point));
    }

    public string GET_PlayerLevel()
    {
        return Tables.GetCaption(Tables.position_table.position[CurPositionIndex].popsition_name);
    }

    public string Get_CityPlayerLevel(int cityIndex)
    {
        return Tables.GetCaption(Tables.position_table.position.Find(p => p.category_index == cityIndex).popsition_name);
    }

    /// <summary>
    /// Happy points of the next position; of the last one at the top.
    /// </summary>
    public int Get_PlayerHappPointMax()
    {
        var list = Tables.position_table.position;
        return list[Math.Min(CurPositionIndex + 1, list.Count - 1)].happypoint;
    }
    #endregion

    #region Gold
    public void UpdateCoin(double gold) { coin += gold; }
    public void InGameAddCoin(int gold) { coin += gold; }

    public double GET_CityGold(int cityIndex) { return GetCityTable(cityIndex).get_gold; }
    public double GET_PlusGoldValue() { return isSubscription ? 2 : 1; }

    /// <summary>
    /// Gold earned since GameEndTime: the hours away (fractional) up to the position's max_time, at the hourly
    /// gold of every owned city, capped by the position's max_gold; rounded down.
    /// </summary>
    public double CheckWelcomeGold()
    {
        var pos = Tables.position_table.position[CurPositionIndex];
        double hours = Math.Min((NJUtil.GetTime() - GameEndTime).TotalHours, pos.max_time);
        double perHour = haveCityList.Sum(i => GET_CityGold(i)) * GET_PlusGoldValue();
        return Math.Floor(Math.Min(hours * perHour, pos.max_gold));
    }
    #endregion

    #region Round
    /// <summary>
    /// Ends a round: last and high score, play counts, and a success (the score with the interior
    /// bonus reaches the city's min_score) adds a happy point to the city and the player.
    /// flag is false for a normal round, which is all the callers send.
    /// </summary>
    public void InGameAddScore(int score, bool flag)
    {
        lastScore = score;
        highScore = Math.Max(highScore, score);
        InGamePlayEndNum++;
        isLastReward = true;

        if ((int)(score * (1 + GetInteriorBonus() / 100f)) >= GetMinScoreCurrentCityTable())
        {
            InGamePlaySuccNum++;
            citiesHappyPoint[curcityIndex] = Math.Min(citiesHappyPoint[curcityIndex] + 1, GET_cityHappyPoint_MAX(curcityIndex));
            UpdatePlayerHappyPoint(curHappyPoint + 1);
        }
        else
        {
            achievement.failCount++;
        }
    }

    public int GetLastScore() { return lastScore; }

    /// <summary>
    /// Keeps the skin_index of the dress worn at the start of a run (0 when none).
    /// </summary>
    public void UsedItemIndex()
    {
        var dress = haveClothList.Find(c => c.icon_name == ApplyDress);
        usedItemIndex = dress == null ? 0 : dress.skin_index;
    }
    #endregion

    #region Interior
    public TableContext_Mission.Reward_Node Get_InteriorInfo(InteriorType type)
    {
        return applyInteriorList.Find(item => item.type == type);
    }

    /// <summary>
    /// Applies the node for its type and owns it.
    /// </summary>
    public void UpdateInterior(InteriorType type, TableContext_Mission.Reward_Node node)
    {
        applyInteriorList.RemoveAll(item => item.type == type);
        applyInteriorList.Add(node);
        if (!CheckGetInterior(node))
            haveInteriorList.Add(node);
    }

    public float GetInteriorBonus()
    {
        return applyInteriorList.Sum(item => item.bonus_score);
    }

    public string GetInteriorImageName(TableContext_Mission.Reward_Node node)
    {
        return node.image;
    }

    public bool CheckGetInterior(TableContext_Mission.Reward_Node node)
    {
        return haveInteriorList.Exists(item => item.image == node.image);
    }
    #endregion

    #region Mission
    /// <summary>
    /// Counts toward the current mission when it has this type: watchads adds, combo keeps the
    /// best. On reaching the goal the next unowned interior becomes the reward and ClearMission
    /// is sent.
    /// </summary>
    public void UpdateMission(TableContext_Mission.Mission_Node.MissionType type, int value)
    {
        if (Tables.mission_table.mission_list[missionIndex].type != type)
            return;

        int before = curMissionValue;
        curMissionValue = type == TableContext_Mission.Mission_Node.MissionType.watchads ? curMissionValue + value : Math.Max(curMissionValue, value);
        if (before < clearMissionValue && curMissionValue >= clearMissionValue)
        {
            missionRewardItem = Tables.mission_table.reward_list.Find(item => !CheckGetInterior(item));
            NJUtil.SendGameEvent(GameEventType.ClearMission, null);
        }
    }

    /// <summary>
    /// Moves to the next mission (after the last, back to the first) and resets its count.
    /// </summary>
    public void SettingNewMission(bool flag)
    {
        var list = Tables.mission_table.mission_list;
        missionIndex = (missionIndex + 1) % list.Count;
        clearMissionValue = list[missionIndex].value;
        curMissionValue = 0;
    }
    #endregion

    #region Wardrobe
    /// <summary>
    /// The cloth row whose condition_city is this city category; null when none.
    /// </summary>
    public TableContext_Cloth.Cloth_Node GET_ClothData(int categoryIndex)
    {
        return Tables.cloth_table.cloth_list.Find(c => c.condition_city == categoryIndex);
    }

    /// <summary>
    /// True when the category has a cloth, it is not owned, and a city of that category is owned.
    /// </summary>
    public bool CHECK_GET_Cloth(int categoryIndex)
    {
        var cloth = GET_ClothData(categoryIndex);
        return cloth != null && !haveClothList.Exists(c => c.skin_index == cloth.skin_index)
            && haveCityList.Exists(i => GetCityTable(i).category_index == categoryIndex);
    }

    public void Take_Cloth(TableContext_Cloth.Cloth_Node cloth)
    {
        if (!haveClothList.Exists(c => c.skin_index == cloth.skin_index))
            haveClothList.Add(cloth);
        m_newCloth = cloth;
    }

    bool HaveItem(int skinIndex)
    {
        return haveItemList.Exists(i => i.skin_index == skinIndex);
    }

    /// <summary>
    /// Gives the first unowned item whose conditions hold (owned city, high score, owned previous
    /// skin) and marks it new; GiveSkinInfo stays as it was when none qualifies.
    /// </summary>
    public void GET_BuySkinindex()
    {
        var item = Tables.item_table.item_list.Find(i => !HaveItem(i.skin_index) && CheckOwnerCity(i.condition_city)
            && i.condition_score <= highScore && (i.condition_preskin == 0 || HaveItem(i.condition_preskin)));
        if (item == null)
            return;

        GiveSkinInfo = m_newSkin = item;
        haveItemList.Add(item);
    }

    public void GET_ALLSKIN()
    {
        foreach (var cloth in Tables.cloth_table.cloth_list)
            if (!haveClothList.Exists(c => c.skin_index == cloth.skin_index))
                haveClothList.Add(cloth);
        foreach (var item in Tables.item_table.item_list)
            if (!HaveItem(item.skin_index))
                haveItemList.Add(item);
    }

    /// <summary>
    /// Puts the worn dress on the player, and the worn accessory when it is an owned item.
    /// </summary>
    public void ApplyEquipSkin()
    {
        NJUtil.SendGameEvent(GameEventType.Change_Player, null, ApplyDress);
        var etc = haveItemList.Find(i => i.icon_name == ApplyEtc);
        if (etc != null)
            NJUtil.SendGameEvent(GameEventType.Change_Skin, null, (PlayerSkinType)etc.type, etc.atlas_name, etc.icon_name);
    }
    #endregion

    #region Ads and purchases
    /// <summary>
    /// Picks a random alarm row (AlarmIndex is its 1-based position) and a random owned city.
    /// </summary>
    public void SettingAdReward()
    {
        var list = Tables.alarm_table.alarm_list;
        AlarmIndex = UnityEngine.Random.Range(0, list.Count) + 1;
        TmpAlarmData = list[AlarmIndex - 1];
        AlarmCity = haveCityList[UnityEngine.Random.Range(0, haveCityList.Count)];
    }

    public void ResetAdReward()
    {
        TmpAlarmData = null;
        AlarmIndex = 0;
        AlarmCity = 0;
    }

    public bool GetPurchasedNoAds() { return isNoAds; }
    public bool GetPurcahsedSubscript() { return isSubscription; }
    #endregion
}
